/*
 * Runs the startup steps in a fixed order from a queue of actions: font setup, default text,
 * region list and splash image. Each step, or its asynchronous callback, calls Next to run the
 * following step, and an empty queue loads the next scene by build index. Next records the running
 * step so the retry dialog can run it again after a region download error. The region step
 * downloads a gzip-compressed XML file and rebuilds the login server list from matching entries.
 * It then picks the current region from the saved address or a fallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class PreloadController : UIView 
{
	[SerializeField]
	private ImagePlayer imagePlayer;

	private IVersion appVersion;
	private Queue<Action> queue;
	private Action currentMethod;
	private MultiLoader loader;
	public UIAtlas mainAtlas;
	
	//<---- 初始化部份 ---->

	protected override void Start()
	{
		base.Start();
		
		// ShowImage is the last queued step, so the end of image playback is what lets Next reach
		// CompleteHandler.
		imagePlayer.FinishEvent += ImagePlayEndHandler;
		
		queue = new Queue<Action>();
		queue.Enqueue(AppSetup);
		queue.Enqueue(UpdateDefaultText);
		queue.Enqueue( UpdateRegionInformation );
		queue.Enqueue(ShowImage);
		// Steps never start themselves; this first Next call begins the chain.
		Next();
	}

	private void UpdateRegionInformation()
	{
		// The Loading view opened here is closed by LoadRegionError before the retry dialog
		// appears.
		Singleton<UIManager>.Instance.Open( UIName.Loading, null );
		// 載入Login 伺服器列表
		string requestUrl = string.Format("https://{0}/Region/{1}", Config.PATCH_IP , "DistributionSetting.bin");
		IAssetToken token = Singleton<AssetManager>.Instance.LoadURL(requestUrl, AssetType.BYTES, false, true);
		token.OnComplete += LoadRegionComplete;
		token.OnError += LoadRegionError;
	}
	
	// Update Region Data.
	private void LoadRegionComplete(IAssetToken token)
	{
		byte[] bytes = null;
		bytes = token.Content as byte[];
		// When the content is not a byte array, parsing is skipped and UpdateDefaultRegion works
		// on whatever LoginServerService already holds.
		if (bytes != null) {
				// we need to first decompress it with Gzip.
				string content  = Galnevia.Common.StringCompressor.GZipDecompress (bytes);			
				// convert string to xmldoc.
				byte[] sourceBytes = System.Text.Encoding.UTF8.GetBytes(content);
				MemoryStream  stream = new MemoryStream(sourceBytes);
				// A null XmlResolver keeps Load from fetching external DTDs or entities that the
				// document refers to.
				Config.regionSettingDoc.XmlResolver = null;
				Config.regionSettingDoc.Load (stream);
				this.ReloadRegionXMLSetting (Config.regionSettingDoc);
		}
			
		// On failure the relogin dialog is shown and Next is not called, so the startup chain
		// stops here.
		if (!UpdateDefaultRegion()) 
		{
			// 無法選定目標區域網站。
			DNMTools.ShowReloginDialog(ConstDataUtil.GetMessage(7));
        }
		else
		{
			Next ();
		}	
	}

	private void LoadRegionError(IAssetToken token , string error)
	{
		Debug.LogWarning (error);
		Singleton<UIManager>.Instance.Close(UIName.Loading, false);
        // The retry handler reruns currentMethod, which is UpdateRegionInformation, so the
        // download starts over.
        DNMTools.ShowRetryDialog(RetryHandler);
	}

	// 這裡需要刷新ＩＰ設定檔
	private void ReloadRegionXMLSetting( XmlDocument xmlDoc )
	{
		// 先清除原先的伺服器列表
		Singleton<LoginServerService>.Instance.ClearRegionSetting();
		// 剖析並且更新伺服器設定。
		List<RegionSetting> settingList = ParseRegionSettingFromXML(xmlDoc);
		
		// 再塞入指定設定檔
		string clientBuild = DNMTools.GetDeviceVersion();
		foreach (RegionSetting setting in settingList)
		{
			// Semi debug mode registers every parsed world; public mode needs a matching
			// AccessVersion and the client build number inside AccessBuild.
			if (Config.IsSemiDebugMode) // Semi Debug mode.
				Singleton<LoginServerService>.Instance.RegistNewRegion(setting);
			else if (setting != null 
			         && setting.Ver == DivinaMProtocol.Common.CommonData.AppVersion 
				     && setting.AccessBuild.Contains(Convert.ToInt32( DNMTools.GetClientBuild()))) // Public mode.
				Singleton<LoginServerService>.Instance.RegistNewRegion(setting);
		}
	}
	
	/// <summary>
	/// 由Xml檔剖析伺服器列表。
	/// </summary>
	/// <returns>The region setting from XM.</returns>
	/// <param name="xmlDoc">Xml檔。</param>
	public List<RegionSetting> ParseRegionSettingFromXML( XmlDocument xmlDoc)
	{
		List<RegionSetting> settingList = new List<RegionSetting>();				
		// Only RegionWorld children of RegionRoot whose trimmed RegionName equals
		// CommonData.Region_Name contribute their WorldSetting entries.
		foreach (XmlNode node in xmlDoc["RegionRoot"])
		{
			if (node.Name != "RegionWorld")
				continue;
			// 省會判別。
			if (node["RegionName"] != null && node["RegionName"].InnerText.Trim() == DivinaMProtocol.Common.CommonData.Region_Name)  
			{
				foreach (XmlNode regionWorld in node.ChildNodes)
				{
					if (regionWorld.Name != "WorldSetting")
						continue;
					
					RegionSetting setting = this.ParseRegionSetting(regionWorld);
					
					if (setting != null)
						settingList.Add(setting);
				}
			}
				
		}
		return settingList;
	}
	
	/// <summary>
	/// 剖析郵服設定資料。
	/// </summary>
	/// <returns>The region setting.</returns>
	/// <param name="node">從Xml剖析出的節點。</param>
	public RegionSetting ParseRegionSetting(XmlNode node)
	{
		// Child elements with other names are ignored, and fields with no element keep the
		// defaults of a new RegionSetting; Convert.ToByte throws on a non-numeric Status or
		// DownloadPCZ.
		RegionSetting setting = new RegionSetting();
		
		foreach (XmlNode regionKey in node.ChildNodes)
		{
			if (regionKey.Name == "WorldName")
			{
				setting.Name = regionKey.InnerText.Trim();
			}
			else if (regionKey.Name == "WorldID")
			{
				setting.ServerID = regionKey.InnerText.Trim();
			}
			else if (regionKey.Name == "LoginServerUrl")
			{
				setting.Url = regionKey.InnerText.Trim();
			}
			else if (regionKey.Name == "Status")
			{
				setting.Status = Convert.ToByte(regionKey.InnerText.Trim());
			}
			else if (regionKey.Name == "AccessVersion")
			{
				setting.Ver = regionKey.InnerText.Trim();
			}
			else if (regionKey.Name == "AccessClientBuild")			
			{            
				// Example: "101, 102" gives builds 101 and 102, because int.TryParse accepts the
				// leading space.
				string[] sValues = regionKey.InnerText.Trim().Split(',');
				foreach (string s in sValues)
				{							
					// An empty or non-numeric entry, such as a trailing comma, is skipped.
					int build;
					if (int.TryParse(s, out build))
						setting.AccessBuild.Add(build);
				}
			}
			else if (regionKey.Name == "DownloadPCZ")
			{
				setting.DownloadPCZ = Convert.ToByte(regionKey.InnerText.Trim());
			}
		}
		
		return setting;
	}
	
	private bool UpdateDefaultRegion()
	{
		// When nothing has been saved under "IP", a built-in default string is looked up instead.
		string ip = PlayerPrefs.GetString("IP", "203.0.113.22");
		RegionSetting setting = Singleton<LoginServerService>.Instance.isCurrentIPCorrect(ip);
		
		if (setting != null)
		{
			Singleton<LoginServerService>.Instance.CurrentRegion = setting;
			Config.DownloadPCZ_ON = setting.DownloadPCZ;
			Debug.LogWarning(string.Format("setting is not null, mIP = {0}, ", ip));
			return true;
		}
		else
		{
			// In semi debug mode this returns true without choosing a CurrentRegion.
			if (!Config.IsSemiDebugMode)
			{
				RegionSetting defaultUrl = Singleton<LoginServerService>.Instance.GetValidRegion();
				
				if (defaultUrl != null)
				{
					// Saving the fallback URL lets the next launch match it directly through
					// isCurrentIPCorrect.
					PlayerPrefs.SetString("IP", defaultUrl.Url);
					Singleton<LoginServerService>.Instance.ServerUrl = Config.LoginServerURL;
					Singleton<LoginServerService>.Instance.CurrentRegion = defaultUrl;
					Config.DownloadPCZ_ON = defaultUrl.DownloadPCZ;
					Debug.LogWarning(string.Format("IsSemiDebugMode is false , region.Url = {0}", defaultUrl.Url));
					return true;
				}
			}
			else
			{
				Debug.LogWarning(string.Format("IsSemiDebugMode is true"));
				return true;
			}
		}
		
		// Reached only in public mode when no valid region was found.
		return false; 
	}
	
	
	private void AppSetup()
	{
		Font font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
		if (null != font && font.dynamic)
		{
			Debug.LogWarning("========================================================");
			Debug.LogWarning(string.Format("Get fontName = {0}", font.fontNames));
			
			// set media font to solve the problem that some andorid device fall back to Arial unknown reason 
			// droind based on linux which Arial is not support.
			font.fontNames = new string[] { "Droid Sans Fallback", "Droid Sans" };
			
			Debug.LogWarning(string.Format("New fontName = {0}", font.fontNames));
			Debug.LogWarning("========================================================");
		}
		// AppSetup is synchronous, so it advances the queue itself.
		Next();
	}
	
	private void RetryHandler(GameObject go)
	{
		// currentMethod is null only before the first step has run.
		if(currentMethod != null)
			currentMethod();
	}
	
	private void ImagePlayEndHandler()
	{
		// Unsubscribing keeps a later FinishEvent from calling Next again after the scene change
		// has started.
		imagePlayer.FinishEvent -= ImagePlayEndHandler;
		Next();
	}
	
	private void UpdateDefaultText()
	{
		string path = string.Format("pcz/{0}.pcz", "DEFAULT_TEXT");
		
		// Both success and failure continue to Next, so missing default text does not stop
		// startup.
		IAssetToken token = Singleton<AssetManager>.Instance.LoadStreamingAsset(path, AssetType.BYTES);
		token.OnComplete += DefaultTextCompleteHandler;
		token.OnError += TextDataErrorHandler;
	}
	
	private void DefaultTextCompleteHandler(IAssetToken token)
	{
		try
		{
			Galnevia.Common.ConstDataReader.Instance.Clear();
			// Clearing before ReadData keeps entries from an earlier load from mixing with the new
			// data.
			Galnevia.Common.ConstDataReader.Instance.isLazyMode = true;
			Galnevia.Common.ConstDataReader.Instance.ReadData(token.Content as byte[]);
			Next();
		}
		catch(Exception ex)
		{
			// A parse failure is only logged, and startup proceeds without the default text.
			Debug.LogException(ex);
			Next();
		}
	}
	
	private void TextDataErrorHandler(IAssetToken token, string error)
	{
		Debug.LogWarning(error);
		Next();
	}
	
	private void ShowImage()
	{
		Texture2D spriteTexture = Resources.Load<Texture2D>("Localization/U_LOGIN_002_2");
		if (spriteTexture != null)
		{
			imagePlayer.AddImage(spriteTexture, 512, 256);
			imagePlayer.Play();
		}
	}
	
	private void Next()
	{
		// Once every step has been dequeued, the next call loads the following scene.
		if (queue.Count > 0)
		{
			currentMethod = queue.Dequeue();
			currentMethod();
		}
		else
		{
            CompleteHandler();	
		}
	}
	
	//<---- 結束部份 ---->
	
	private void CompleteHandler()
	{
		// The following scene must be the next entry in the build order.
		Application.LoadLevel( Application.loadedLevel + 1 );	
	}
}
