/*
 * Load cancels any earlier load, then subscribes to the AssetManager token's completion and error.
 * Both handlers remove the loading mark, and only completion sets the texture. UnloadAndStop
 * unsubscribes before releasing the token, so a replaced load can no longer write the texture.
 */
using System;
using UnityEngine;

/// <summary>
/// Loads a texture (an asset path, or a URL) through the AssetManager onto the UITexture of its
/// object; a clone of loadingPrefab shows while it loads.
/// </summary>
public class UITextureLoader : MonoBehaviour
{
	private IAssetToken token;
	private GameObject loadingMark;

	public GameObject loadingPrefab { get; set; }

	public bool IsRunning
	{
		get { return token != null && !token.IsDone; }
	}

	private UITexture Texture
	{
		get { return GetComponent<UITexture>() ?? gameObject.AddComponent<UITexture>(); }
	}

	public void Load(string path)
	{
		UnloadAndStop();
		if (string.IsNullOrEmpty(path))
			return;
		Uri uri;
		AssetManager manager = Singleton<AssetManager>.Instance;
		// A string that parses as an absolute URI goes to LoadURL; anything else is taken as an
		// asset path.
		token = Uri.TryCreate(path, UriKind.Absolute, out uri) ? manager.LoadURL(path, AssetType.TEXTURE) : manager.LoadAsset(path, AssetType.TEXTURE);
		if (token == null)
			return;
		if (loadingPrefab != null)
			loadingMark = NGUITools.AddChild(gameObject, loadingPrefab);
		token.OnComplete += LoadCompleteHandler;
		token.OnError += LoadErrorHandler;
	}

	public void UnloadAndStop()
	{
		if (token != null)
		{
			token.OnComplete -= LoadCompleteHandler;
			token.OnError -= LoadErrorHandler;
			// Only a load still running is stopped, but the texture is cleared even when no token
			// was held.
			if (!token.IsDone)
				Singleton<AssetManager>.Instance.Stop(token);
			token = null;
		}
		Texture.mainTexture = null;
		RemoveLoadingMark();
	}

	private void LoadCompleteHandler(IAssetToken loaded)
	{
		Texture.mainTexture = loaded.Content as Texture;
		RemoveLoadingMark();
	}

	private void LoadErrorHandler(IAssetToken loaded, string error)
	{
		Debug.LogWarning(error);
		RemoveLoadingMark();
	}

	private void RemoveLoadingMark()
	{
		if (loadingMark != null)
			NGUITools.Destroy(loadingMark);
		loadingMark = null;
	}
}
