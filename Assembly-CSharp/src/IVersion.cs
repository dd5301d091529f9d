using System;
using System.Collections;
using System.Security.Cryptography;

/// <summary>
/// Version 介面，實作有:
/// VersionLocal.cs 實作本地端的版本資訊
/// VersionRemote.cs 實作伺服器端的版本資訊
/// </summary>
public interface IVersion
{	
	string NowVersion{get;}
	string LastestVersion{get;}
	string WebPage{get;}
    string AppName { get; }
    
	/// <summary>
	/// Reports through the callback when the version check is done.
	/// </summary>
	IEnumerator CheckVersion(Action<bool,IVersion> callback);
}
