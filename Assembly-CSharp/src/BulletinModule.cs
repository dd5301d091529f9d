/*
 * Module holding a list of bulletin entries for display; Initialize creates the empty list and
 * Startup calls the server fetch.
 */
using UnityEngine;
using DivinaMProtocol;
using System;
using Galnevia.Common;
using DivinaMProtocol.Agent;
using DivinaMProtocol.Common;
using DivinaMProtocol.AgentBattle;
using System.Collections.Generic;
using DivinaMProtocol.Shop;
using DivinaMProtocol.Chat;
using DivinaMProtocol.Stage;
using DivinaMProtocol.Notice;

public class BulletinModule :ModuleBase<BulletinModule>
{
	private List<BulletinItem> bulletinDataList;
	#region Initialize
	
	public override void Initialize ()
	{
		bulletinDataList= new List<BulletinItem>();
	}
	
	public bool IsInitialized
	{
		get
		{
			return this.bulletinDataList != null;
		}
	}
	
	public override void Startup ()
	{
		GetBulletinDataFromServer();
	}
	#endregion
	#region Send Ant Receive
	public  void GetBulletinDataFromServer(Action OnBulletinDataUpdated = null)
	{

	}


	/// <summary>
	/// Returns the module's own list rather than a copy, so the caller's changes show up here; it
	/// is null before Initialize.
	/// </summary>
	public  List<BulletinItem> GetBulletinItemList()
	{
		return bulletinDataList;
	}
	#endregion
}

public class BulletinItem
{
	public int Order;
	public string TitleInfo;
	public string ImageUrl;
	public string TimeInfo;
	public string ContentInfo;
}
