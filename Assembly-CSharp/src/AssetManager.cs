/*
 * Loads game assets from a remote server, a local file cache, the StreamingAssets folder or an
 * in-memory cache, using Unity WWW requests that a per-frame loop polls. Initialize reads the
 * saved file list and its "_diff" companion from the local cache. CheckVersion downloads the
 * remote list, diffs it against the local one and stores the result, which CheckNeedUpdate then
 * uses to judge which local files are stale. LoadAsset chooses between the memory cache, the local
 * file and a download, queues an AssetToken and enables the component. Update then walks the queue
 * each frame, handling cancellation, progress, timeouts, retries, size checks, saving and
 * conversion through ParseResult, and disables the component once the queue is empty. The diff
 * list is written back on pause, quit and destroy, so files still awaiting download are remembered
 * on the next run.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 資產管理員
/// </summary>
public class AssetManager : Singleton<AssetManager>
{
    


    /// <summary>
    /// Inserted before the extension of the file-list name to form the diff list's name, e.g.
    /// "files.txt" becomes "files_diff.txt" in Initialize.
    /// </summary>
    const string SUFFIX_DIFF = "_diff";

    /// <summary>
    /// Static so that IsAvaiable can be read without the instance; Initialize sets it to true and
    /// OnApplicationQuit sets it to false.
    /// </summary>
    static bool isAvaiable;
    /// <summary>
    /// Number of timeout retries allowed before a download fails. With -1, the test `retryTimes
    /// &gt;= 0` in Update is never true, so a stalled download is restarted without limit.
    /// </summary>
    int retryTimes = -1;
    /// <summary>
    /// Seconds a download may go without any change in progress before Update treats it as timed
    /// out.
    /// </summary>
    int timeoutSeconds = 10;
    /// <summary>
    /// Base server URI that ConvertToURL combines with relative asset paths; ChangeUrl replaces it.
    /// </summary>
    Uri assetUri;

    FileCache localCache;
    MemoryCache memoryCache;
    /// <summary>
    /// Files still known to need downloading. Update removes each entry once its file is saved
    /// locally, and CheckNeedUpdate treats any path listed here as stale. It is null when
    /// Initialize found no saved diff list.
    /// </summary>
    AssetVersionInfo diffAssetsInfo;
    /// <summary>
    /// The latest file list. It supplies the expected sizes used by the size check and the entries
    /// walked by the List* methods.
    /// </summary>
    AssetVersionInfo currentAssetsInfo;

    string diffFileListPath;
    string fileListPath;
    bool isRunning = false;
    IAssetVersionParser versionParser;

    /// <summary>
    /// Tokens with an outstanding load. Update walks this list backwards and removes finished
    /// tokens, and FindTokenByPath searches it so that loads already in flight can be reused.
    /// </summary>
    List<AssetToken> tokenList = new List<AssetToken>();
    /// <summary>
    /// Extension-to-type overrides added by RegisterType and consulted before GuessType; it is
    /// created on first registration.
    /// </summary>
    Dictionary<string, AssetType> typeMap;
    /// <summary>
    /// Callback for the pending CheckVersion call; both handlers clear it after invoking it, so it
    /// fires at most once.
    /// </summary>
    Action<bool> updateVersionCallback;

    bool isInitialized = false;
    /// <summary>
    /// Incremented by the expected size of each cancelled token in Update.
    /// </summary>
    int loadedBytes = 0;
    /// <summary>
    /// When true, Update fails a download whose byte count differs from the size in the file list,
    /// but only when that size is above zero.
    /// </summary>
    bool isCheckSize = true;

    Dictionary<string, string> editorFileMap;

    #region 靜態屬性
    /// <summary>
    /// 資產管理員是否可使用
    /// </summary>
    /// <returns>可使用回傳true，反之false</returns>
    public static bool IsAvaiable
    {
        get
        {
            return isAvaiable;
        }
    }
    #endregion
    /// <summary>
    /// 目前的資產資訊
    /// </summary>
    /// <value>目前的資產資訊</value>
    public AssetVersionInfo CurAssetsInfo
    {
        get
        {
            return currentAssetsInfo;
        }
    }

    /// <summary>
    /// 目前的資產Lookup表
    /// </summary>
    public Dictionary<string, AssetFileInfo> CurAssetsInfoFileMap
    {
        get
        {
            // Guards calls made before Initialize, when no file list has been assigned yet.
            if (currentAssetsInfo == null)
            {
                return null;
            }
            return currentAssetsInfo.FileMap;
        }
    }

    /// <summary>
    /// 快速存取快取
    /// </summary>
    /// <value>快快存取快取</value>
    public MemoryCache Cache
    {
        get
        {
            return memoryCache;
        }
    }

    /// <summary>
    /// 目前已快取的數量
    /// </summary>
    /// <value>目前已快取的數量</value>
    public int CachedNum
    {
        get
        {
            // Requires Initialize to have run, since memoryCache is only assigned there.
            return memoryCache.Count;
        }
    }

    /// <summary>
    /// 執行中
    /// </summary>
    /// <value>執行中</value>
    public bool IsRunning
    {
        get
        {
            // Returns the component's enabled flag. CheckDownload sets it whenever a load is
            // queued, and Update clears it once tokenList is empty.
            return enabled;
        }
    }

    /// <summary>
    /// 載入中的資產數
    /// </summary>
    public int LoadingNum
    {
        get
        {
            return tokenList.Count;
        }
    }

    /// <summary>
    /// 是否要做檔案大小檢查
    /// </summary>
    public bool IsCheckSize
    {
        get
        {
            return isCheckSize;
        }
        set
        {
            isCheckSize = value;
        }
    }

    /// <summary>
    /// 指向StreamingAsset資料夾位置的連結
    /// </summary>
    /// <value>指向StreamingAsset資料夾位置的連結</value>
    public static string StreamingFolderURL
    {
        get
        {
            string url = Application.streamingAssetsPath;
            if (!url.Contains("://"))
            {
                url = new Uri(url).AbsoluteUri;
            }
            // The trailing slash lets ConvertToStreamingURL append a relative path directly.
            if (!url.EndsWith("/"))
            {
                url += "/";
            }
            return url;
        }
    }

    /// <summary>
    /// 指向DataFolder資料夾位置的連結
    /// </summary>
    /// <value>指向DataFolder資料夾位置的連結</value>
    public static string DataFolderURL
    {
        get
        {
            string url = Application.persistentDataPath;
            // The slash is appended before the Uri conversion so that the absolute URI also ends
            // in "/".
            if (!url.EndsWith("/"))
            {
                url += "/";
            }
            return new Uri(url).AbsoluteUri;
        }
    }

    /// <summary>
    /// 版本解析器
    /// </summary>
    /// <value>版本解析器</value>
    public IAssetVersionParser VersionParser
    {
        get
        {
            return versionParser;
        }
    }

    /// <summary>
    /// 目前版本號
    /// </summary>
    public int NowVersion
    {
        get
        {
            return currentAssetsInfo != null ? currentAssetsInfo.Version : 0;
        }
    }

    #region Mono實作
    void OnApplicationQuit()
    {
        // Persists the diff list so that downloads still pending are known at the next start.
        SaveDiff();
        isAvaiable = false;
    }

    void OnApplicationPause(bool isPause)
    {
        // Only entering pause writes the diff list; resuming returns without saving.
        if (!isPause)
        {
            return;
        }
        SaveDiff();
    }

    protected override void OnDestroy()
    {
        SaveDiff();
        base.OnDestroy();
    }
    #endregion

    #region 操作API

    /// <summary>
    /// 强刷，将没有更新迹象的本地文件比对后进行更新
    /// 
    /// 跟远端对比会产生差异文件，SaveDiff会判断版本更新时已下载的部份，差异文件就只剩未更新的，
    /// 在要替代文件时将差异档内没更新迹象的替换
    /// </summary>
    public void SaveDiff()
    {
        if (diffAssetsInfo != null)
        {
            // Nothing is written while diffAssetsInfo is null, which happens when no diff file
            // existed at Initialize and no CheckVersion has completed.
            SaveToLocal(diffFileListPath, versionParser.ToBytes(diffAssetsInfo));
        }
    }

    /// <summary>
    /// 初始化資產管理器
    /// </summary>
    /// <param name="assetUri">資產URI</param>
    /// <param name="parser">版本解析器</param>
    /// <param name="localCache">本地快取</param>
    /// <param name="memoryCache">記憶體快取</param>
    /// <code>具體參考 AssetManagerTestV5 </code>
    public void Initialize(string serverURL, string fileListPath, IAssetVersionParser parser, FileCache localCache = null, MemoryCache memoryCache = null)
    {
        // Only the first call has any effect; later calls return at once even when they pass
        // different arguments.
        if (isInitialized)
        {
            return;
        }
        isInitialized = true;

        // When omitted, a FileCache constructed with "download" and a new MemoryCache are used.
        if (localCache == null)
        {
            localCache = new FileCache("download");
        }
        if (memoryCache == null)
        {
            memoryCache = new MemoryCache();
        }


        this.memoryCache = memoryCache;
        this.localCache = localCache;
        assetUri = new Uri(serverURL);
        versionParser = parser;
        this.fileListPath = fileListPath;


        // 從本機解出，檔案列表清單
        if (LocalContains(fileListPath))
        {
            // A file list saved by an earlier run supplies the current version; otherwise a
            // version-0 list is used, so NowVersion reads 0 until CheckVersion succeeds.
            currentAssetsInfo = versionParser.Parse(GetBytesFromLocal(fileListPath));
        }
        else
        {
            currentAssetsInfo = new AssetVersionInfo(0);
        }

        string fileName = System.IO.Path.GetFileName(fileListPath);
        // Built from the file name alone, so any directory in fileListPath is dropped:
        // "data/files.txt" gives "files_diff.txt".
        diffFileListPath = System.IO.Path.GetFileNameWithoutExtension(fileName) + SUFFIX_DIFF + System.IO.Path.GetExtension(fileName);

        if (LocalContains(diffFileListPath))
        {
            diffAssetsInfo = versionParser.Parse(GetBytesFromLocal(diffFileListPath));
        }
        else
        {
            diffAssetsInfo = null;
        }

        isAvaiable = true;
    }

    /// <summary>
    /// 檢查遠端的伺服器，取回版本資訊與目前版本比較
    /// </summary>
    /// <param name="callback">成功回傳true，反之回傳false</param>
    public void CheckVersion(Action<bool> callback)
    {
        // Replaces any callback from an earlier call that is still pending, so only the latest
        // caller is notified.
        updateVersionCallback = callback;

        // 以Bytes的方式載入檔案列表
        AssetToken token = new AssetToken(fileListPath, AssetType.BYTES, 0);
        // The file list is neither saved nor cached here. AssetVersionCompleteHandler must first
        // read the old local copy for the diff and writes the new one itself afterwards.
        LoadAssetWithWWW(ConvertToURL(token.Path, true), token, false, false);
        // Attaching the handlers after queuing still works, because completion is only processed
        // in a later Update call and never inside LoadAssetWithWWW.
        token.OnError += AssetVersionErrorHandler;
        token.OnComplete += AssetVersionCompleteHandler;
    }

    /// <summary>
    /// 檔案清單載入完成時進行處理
    /// </summary>
    /// <param name="token">資產令牌</param>
    void AssetVersionCompleteHandler(IAssetToken token)
    {
        // ParseResult sets Content; for a BYTES token it is the raw response bytes.
        byte[] bytes = token.Content as byte[];
        AssetVersionInfo fileAssetsVersionInfo = versionParser.Parse(bytes);
        if (fileAssetsVersionInfo == null)
        {
            // A parse failure is reported like a download failure, so the callback receives false
            // and neither list is changed.
            AssetVersionErrorHandler(token, "解析失敗");
            return;
        }

        AssetVersionInfo diffAssets;

        // 使用者本機檔案不為空，比較本機檔案以找出需要差異的檔案清單
        byte[] localAssetsBytes = GetBytesFromLocal(token.Path);
        if (localAssetsBytes != null)
        {
            // 本機差異檔案清單
            AssetVersionInfo localAssetsVersionInfo = versionParser.Parse(localAssetsBytes);
            // 本機檔案清單和遠端檔案清單檔案做差異找出需要下載的檔案清單
            diffAssets = AssetVersionInfo.Diff(localAssetsVersionInfo, fileAssetsVersionInfo);
            if (diffAssetsInfo != null)
            {
                // 本機檔案清單和遠端檔案清單差異出來檔案清單再去比對差異檔案看是否還有差異
                diffAssets = AssetVersionInfo.Merge(diffAssetsInfo, diffAssets);
            }
        }
        else
        {
            //差異出來找不到本機檔案，直接把遠端檔案給差異清單
            diffAssets = versionParser.Parse(bytes);
        }

        // 將BYTE陣列格式的檔案清單資訊寫入本機差異檔案清單位置
        SaveToLocal(diffFileListPath, versionParser.ToBytes(diffAssets));

        // 將BYTE陣列格式的檔案清單資訊寫入本機
        SaveToLocal(token.Path, bytes);

        // Takes effect only after a successful parse, so a failed check leaves the previous lists
        // in place.
        currentAssetsInfo = fileAssetsVersionInfo;//目前的檔案清單
        diffAssetsInfo = diffAssets;//差異檔案清單

        // 解析伺服器資訊成功
        if (updateVersionCallback != null)
        {
            updateVersionCallback(true);
            // Cleared so that no later completion or error invokes the same callback again.
            updateVersionCallback = null;
        }
    }

    /// <summary>
    /// 檔案清單載入失敗進行處理
    /// </summary>
    /// <param name="token">資產令牌</param>
    void AssetVersionErrorHandler(IAssetToken token, string message)
    {
        // Also reached from AssetVersionCompleteHandler when parsing fails, with a parse-failure
        // message.
        Debug.LogWarning("Update version fail, message=" + message);

        // 解析伺服器資訊失敗
        if (updateVersionCallback != null)
        {
            updateVersionCallback(false);
            updateVersionCallback = null;
        }
    }

    /// <summary>
    /// 從指定URL載入資料，透過網路直接載入
    /// </summary>
    /// <param name="url">檔案位置或URL</param>
    /// <param name="avoidBrowserCache">是否避免瀏覽器快取</param>
    public IAssetToken LoadURL(string url, bool avoidBrowserCache = true)
    {
        // Both the type and the cache choice come from the extension, as in LoadAsset(path).
        AssetType type = GetPathType(url);
        bool useAssetCache = CheckNeedCache(type);
        return LoadURL(url, type, useAssetCache, avoidBrowserCache);
    }

    /// <summary>
    /// 從指定URL和檔案類型載入資料，透過網路直接載入
    /// </summary>
    /// <param name="url">檔案位置或URL</param>
    /// <param name="type">檔案類型</param>
    /// <param name="useAssetCache">是否使用資產快取</param>
    /// <param name="avoidBrowserCache">是否避免瀏覽器快取</param>
    /// <param name="unityAssetType">資產檔類型</param>
    public IAssetToken LoadURL(string url, AssetType type, bool useAssetCache = false, bool avoidBrowserCache = true, Type unityAssetType = null)
    {
        // Reuses a load of the same URL and type that is still in flight and not cancelled. Unlike
        // LoadAsset, this path does not raise the token's reference count.
        AssetToken token = FindTokenByPath(url);
        if (token != null && token.Type == type && !token.IsCancel)
        {
            return token;
        }

        // A memory-cached entry is served through a new token, which Update completes on its next
        // pass.
        if (memoryCache.Contains(url))
        {
            AssetToken cachedToken = new AssetToken(url, type, 0);
            LoadAssetFromCache(cachedToken);
            return cachedToken;
        }

        Uri uri = null;
        // Relative or malformed strings fail TryCreate, and the method returns null, so callers
        // must check for null.
        if (Uri.TryCreate(url, UriKind.Absolute, out uri))
        {
            AssetToken remoteToken = new AssetToken(url, type, 0, unityAssetType);

            String urlstr = uri.AbsoluteUri;
            // Local file URIs are left without the no-cache parameter.
            if (avoidBrowserCache && !uri.IsFile)
            {
                urlstr = WebUtil.GetNoCacheURL(uri.AbsoluteUri);
            }

            // Content fetched this way is neither written to the local cache nor saved to the
            // memory cache.
            LoadAssetWithWWW(urlstr, remoteToken, false, false);
            return remoteToken;
        }
        else
        {
            Debug.LogWarning("下載失敗, 不正確的網址, URL=" + url);
            return null;
        }
    }

    /// <summary>
    /// 取回指定檔案清單
    /// </summary>
    public AssetFileInfo[] ListPatchFiles()
    {
        // Collects file-list entries flagged as patch files whose local copy is missing or still
        // listed in the diff.
        List<AssetFileInfo> files = new List<AssetFileInfo>();
        foreach (KeyValuePair<string, AssetFileInfo> pair in currentAssetsInfo.FileMap)
        {
            if (!pair.Value.IsPatchFile)
            {
                continue;
            }
            if (!CheckNeedUpdate(pair.Key))
            {
                continue;
            }

            files.Add(pair.Value);
        }
        return files.ToArray();
    }

    /// <summary>
    /// Every entry in the current file list that CheckNeedUpdate reports as missing or stale.
    /// </summary>
    public AssetFileInfo[] ListAllNeedUpdateAssets()
    {
        List<AssetFileInfo> files = new List<AssetFileInfo>();
        foreach (KeyValuePair<string, AssetFileInfo> pair in currentAssetsInfo.FileMap)
        {
            if (CheckNeedUpdate(pair.Key))
            {
                files.Add(pair.Value);
            }
        }
        return files.ToArray();
    }

    public AssetFileInfo[] ListAssetWithFolder(string folder)
    {
        List<AssetFileInfo> files = new List<AssetFileInfo>();
        foreach (KeyValuePair<string, AssetFileInfo> pair in currentAssetsInfo.FileMap)
        {
            // Plain prefix match on the file-list key: folder "ui" matches "ui/a.png" and also
            // "uiextra/b.png", so a trailing slash is needed to restrict the match to one folder.
            if (!pair.Key.StartsWith(folder))
            {
                continue;
            }
            if (!CheckNeedUpdate(pair.Key))
            {
                continue;
            }

            files.Add(pair.Value);
        }
        return files.ToArray();
    }

    /// <summary>
    /// 依照檔案類型自動偵測功能來過載指定位置上的資源
    /// </summary>
    /// <param name="path">檔案位置</param>
    public IAssetToken LoadAsset(string path)
    {
        AssetType type = GetPathType(path);
        bool useAssetCache = CheckNeedCache(type);
        // Uses Normal thread priority and no specific Unity asset type.
        return LoadAsset(path, type, useAssetCache, null, ThreadPriority.Normal);
    }

    /// <summary>
    /// 過載指定位置和檔案類型上的資源
    /// </summary>
    /// <param name="path">檔案位置</param>
    public IAssetToken LoadAsset(string path, AssetType type)
    {
        bool useAssetCache = CheckNeedCache(type);
        return LoadAsset(path, type, useAssetCache, null, ThreadPriority.Normal);
    }

    public void ChangeUrl(string url)
    {
        assetUri = new Uri(url);
    }

    /// <summary>
    /// 過載指定位置和檔案類型上的資源，並做自訂義層的設定
    /// </summary>
    /// <param name="path">檔案位置</param>
    /// <param name="type">檔案類型</param>
    /// <param name="useCache">是否使用快取</param>
    /// <param name="unityAssetType">Unity資產型別</param>
    /// <param name="priority">執行緒優先權</param>
    public IAssetToken LoadAsset(string path, AssetType type, bool useCache, Type unityAssetType, ThreadPriority priority)
    {
        // Returns null before Initialize, since the caches and file list are not set up yet.
        if (!isInitialized)
        {
            Debug.LogWarning("尚未初始化，請先呼叫Initialize");
            return null;
        }

        AssetToken token = FindTokenByPath(path);
        if (token != null && token.Type == type && !token.IsCancel)
        {
            // A second request for a path and type already in flight shares the token and raises
            // its count. Stop from one caller then only lowers the count, e.g. 2 to 1, instead of
            // cancelling the load for the other caller.
            token.referenceCount++;
            return token;
        }

        AssetFileInfo fileInfo = currentAssetsInfo.GetFileInfo(path);
        // The expected size comes from the file list; 0 for unknown paths turns the size check
        // off.
        int size = fileInfo != null ? fileInfo.Size : 0;
        AssetToken thisToken = new AssetToken(path, type, size, unityAssetType);
        thisToken.Priority = priority;
        thisToken.referenceCount = 1;

        //檔案快取
        if (memoryCache.Contains(path))
        {
            LoadAssetFromCache(thisToken);
        }
        //本地有檔案
        else if (!CheckNeedUpdate(thisToken.Path))
        {
            // UNITY_ASSET files are read without being written back to local storage, whereas
            // other types go through LoadAssetWithWWW with isSaveToLocal true.
            if (thisToken.Type == AssetType.UNITY_ASSET)
            {
                LoadAssetFromLocal(thisToken.Path, thisToken, useCache);
            }
            else
            {
                LoadAssetWithWWW(localCache.ConvertToFilePath(thisToken.Path, true), thisToken, true, useCache);
            }
        }
        //都沒有找到檔案，透過網路下載
        else
        {
            // Downloads from the server with the no-cache URL. On success Update saves the file
            // locally and drops it from the diff list.
            LoadAssetWithWWW(ConvertToURL(path, true), thisToken, true, useCache);
        }

        return thisToken;
    }

    /// <summary>
    /// 從StreamingAsset的指定位置載入指定類型的資產
    /// </summary>
    /// <param name="path">指定位置</param>
    /// <param name="type">資產類型</param>
    public IAssetToken LoadStreamingAsset(string path, AssetType type)
    {
        // Goes through LoadURL, so it skips the file list and diff checks and nothing it loads is
        // stored; the no-cache flag is off.
        return LoadURL(ConvertToStreamingURL(path), type, false, false);
    }

    /// <summary>
    /// 從可能遠端的URL載入Unity專屬資產
    /// </summary>
    /// <param name="path">遠端URL</param>
    public IAssetToken LoadUnityAsset(string path)
    {
        return LoadUnityAsset<UnityEngine.Object>(path);
    }

    /// <summary>
    /// 從可能遠端的URL載入Unity專屬資產
    /// </summary>
    /// <typeparam name="T">資產類型</typeparam>
    /// <param name="path">遠端URL</param>
    public IAssetToken LoadUnityAsset<T>(string path)
    {
        Type type = typeof(T);
        // typeof(T) reaches ParseResult, which uses it to load the asset named after the file from
        // the bundle. CheckNeedCache always returns true for UNITY_ASSET.
        return LoadAsset(path, AssetType.UNITY_ASSET, CheckNeedCache(AssetType.UNITY_ASSET, type), type, ThreadPriority.Normal);
    }

    /// <summary>
    /// 取回檔案於管理員中所對應的類型
    /// </summary>
    /// <param name="path">檔案的路徑</param>
    /// <returns></returns>
    /// <code>
    /// // 檔案載入前，自動偵測
    /// List<IAssetToken> tokens = new List<IAssetToken>();
    /// foreach (string path in paths)
    /// {
    ///     token = AssetManager.Instance.LoadAsset(path);
    ///     tokens.Add(token);
    /// }
    ///
    /// // 檔案載入後，取得資訊
    /// string information = "";
    /// foreach (var token in tokens)
    /// {
    ///     information += string.Format("路徑={0} 類型={1}", token.Path, token.Type);
    /// }
    /// </code>
    public AssetType GetPathType(string path)
    {
        // Path.GetExtension keeps the dot, so keys passed to RegisterType must include it, e.g.
        // ".bin". GuessType applies GetExtension again, and ".png" yields ".png".
        string extension = Path.GetExtension(path);
    
        if (typeMap != null && typeMap.ContainsKey(extension))
        {
            return typeMap[extension];
        }
        return GuessType(extension);
    }


    /// <summary>
    /// 註冊副檔名對應於資產類型的列表，將有助於檔案的過載
    /// </summary>
    /// <param name="fileExtension">副檔名</param>
    /// <param name="type">資產類型</param>
    public void RegisterType(string fileExtension, AssetType type)
    {
        if (typeMap == null)
        {
            // Ordinal comparison makes ".PNG" and ".png" separate keys, unlike GuessType, which
            // lowercases.
            typeMap = new Dictionary<string, AssetType>(StringComparer.Ordinal);
        }

        // Registering an extension again replaces its earlier type.
        if (typeMap.ContainsKey(fileExtension))
        {
            typeMap[fileExtension] = type;
        }
        else
        {
            typeMap.Add(fileExtension, type);
        }
    }

    /// <summary>
    /// 取消註冊指定副檔名
    /// </summary>
    /// <param name="fileExtension">副檔名</param>
    public void UnregisterType(string fileExtension)
    {
        // Unregistering an extension that was never registered does nothing.
        if (typeMap == null || !typeMap.ContainsKey(fileExtension))
        {
            return;
        }

        typeMap.Remove(fileExtension);
    }

    /// <summary>
    /// 停止該令牌的工作
    /// </summary>
    /// <param name="token">資產令牌</param>
    /// <param name="isForce">是否強制取消令牌載入</param>
    public void Stop(string path, bool isForce = false)
    {
        // When no token is in flight for the path, null is passed on and the overload returns.
        AssetToken token = FindTokenByPath(path);
        Stop(token, isForce);
    }

    /// <summary>
    /// 停止該令牌的工作
    /// </summary>
    /// <param name="token">資產令牌</param>
    /// <param name="isForce">是否強制取消令牌載入</param>
    public void Stop(IAssetToken token, bool isForce = false)
    {
        AssetToken assetToken = token as AssetToken;
        if (assetToken == null)
        {
            return;
        }

        //強制取消或有使用參考為1時 採取取消載入動作 
        if (isForce || assetToken.referenceCount <= 1)
        {
            assetToken.Stop();
        }
        else
        {
            assetToken.referenceCount--;
        }
    }

    /// <summary>
    /// 停止所有正在工作的令牌
    /// </summary>
    public void Stop()
    {
        // Stops every queued token whatever its reference count.
        foreach (AssetToken token in tokenList)
        {
            token.Stop();
        }
    }

    /// <summary>
    /// 清除資產管理員的快取
    /// </summary>
    /// <param name="isIncludeLocal">是否包含本地快取</param>
    public void Clean(string[] excludeAssetPaths, bool isIncludeLocal = false)
    {
        // Memory-cache entries whose paths appear in excludeAssetPaths are kept.
        memoryCache.CleanWithoutPath(excludeAssetPaths);

        if (isIncludeLocal)
        {
            localCache.Clean();
            // Clearing local files also resets both lists to version 0, so NowVersion reads 0
            // until the next successful CheckVersion.
            currentAssetsInfo = new AssetVersionInfo(0);
            diffAssetsInfo = new AssetVersionInfo(0);
        }

        Debug.Log("清除AssetManager快取");
    }

    public void Clean(bool isIncludeLocal = false)
    {
        Clean(null, isIncludeLocal);
    }


    public bool UnloadUnusedAssets()
    {
        return memoryCache.CleanUnusedAssets();
    }

    public void UnloadAsset(string path, bool isForce = false)
    {
        // Ignores empty paths and calls made before Initialize, when memoryCache is still null.
        if (string.IsNullOrEmpty(path) || memoryCache == null)
        {
            return;
        }

        // A normal unload only lowers the cache entry's reference count, while a forced unload
        // removes the entry.
        if (!isForce)
        {
            memoryCache.DecreaseReferenceCount(path);
        }
        else
        {
            memoryCache.Clean(path);
        }

    }

    /// <summary>
    /// 刪除本地快取中的檔案，僅允許刪除版本資訊和版本資訊差異檔
    /// </summary>
    /// <param name="path">檔案位置</param>
    public void DeleteLocalFile(string path)
    {
        // Only the file list or the diff list may be deleted one at a time. diffFileListPath is a
        // bare file name, so the comparison uses that form.
        if (path != fileListPath && path != diffFileListPath)
        {
            Debug.LogWarning("單一刪除不能刪除檔案清單");
            return;
        }

        localCache.Clean(path);
    }

    /// <summary>
    /// 儲存BYTE陣列格式的資料至本機
    /// </summary>
    /// <param name="path">路徑</param>
    /// <param name="data">檔案內容</param>
    public bool SaveToLocal(string path, object data)
    {
        return localCache.Save(path, data);
    }

    public bool CheckNeedCache(AssetType type, Type unityType = null)
    {
        // Textures, non-streamed audio clips, Unity assets and bundles go to the memory cache;
        // TEXT, BYTES and streamed audio do not.
        if (type == AssetType.AUDIO_CLIP ||
            type == AssetType.TEXTURE)
            return true;

        if (type == AssetType.UNITY_ASSET ||
            type == AssetType.ASSET_BUNDLE)
            return true;
        return false;
    }
    #endregion

    #region 私有/保護方法層
    /// <summary>
    /// 依照副檔名來猜測檔案類型
    /// </summary>
    /// <param name="path">檔案位置</param>
    AssetType GuessType(string path)
    {
        // Receives either an extension or a path. Matching is done on the lowercased extension, so
        // ".PNG" maps to TEXTURE, and a missing or unknown extension gives BYTES.
        string extension = Path.GetExtension(path);
        AssetType type = AssetType.BYTES;
        if (string.IsNullOrEmpty(extension))
        {
            return type;
        }

        switch (extension.ToLower())
        {
            case ".unity3d":
                type = AssetType.UNITY_ASSET;
                break;
            case ".png":
            case ".jpg":
                type = AssetType.TEXTURE;
                break;
            case ".xml":
            case ".txt":
                type = AssetType.TEXT;
                break;
            case ".wav":
                type = AssetType.AUDIO_CLIP;
                break;
            case ".mp3":
            case ".ogg":
                type = AssetType.AUDIO_CLIP_STREAM;
                break;
        }
        return type;
    }

    DateTime prevTime;
    /// <summary>
    /// Enabling the component makes Unity call Update each frame. prevTime is reset on every queued
    /// load, so time spent idle is not counted as download time.
    /// </summary>
    void CheckDownload()
    {
        enabled = true;
        prevTime = DateTime.Now;
    }
    /// <summary>
    /// 逐幀向Unity WWW提出檢查需求，是否需要下載
    /// </summary>
    void Update()
    {
        // 沒有網路連線就返回
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return;

        // The offline early return skips the prevTime update, so the first frame back online
        // measures the whole offline gap and can push a stalled token straight past the timeout.
        DateTime now = DateTime.Now;
        // Wall-clock seconds since the last processed frame; DateTime is unaffected by
        // Time.timeScale.
        float deltaTime = (float)(now - prevTime).TotalSeconds;
        int cnt = tokenList.Count;
        try
        {
            // Walking backwards lets RemoveAt(i) drop the current item without shifting items not
            // yet visited.
            for (int i = cnt - 1; i >= 0; i--)
            {
                AssetToken token = tokenList[i];
                // A cancelled token is removed, given an error, has its request disposed and still
                // raises completion, so listeners always hear back.
                if (token.IsCancel)
                {
                    tokenList.RemoveAt(i);
                    token.Error = "使用者取消";

                    if (token.www != null)
                    {
                        token.www.Dispose();
                    }

                    loadedBytes += token.Size;
                    token.CompleteHandler();
                    continue;
                }

                // A token without a request already holds its content, as cache hits from
                // LoadAssetFromCache do.
                WWW www = token.www;
                if (www != null)
                {
                    string errorMessage = www.error;
                    // errorMessage也有可能是空白的字串，表示成功下載檔案
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        // 表示資料尚未下載完成
                        if (!www.isDone)
                        {
                            // Any change in progress resets the stall timer. For example, at 0.5 s
                            // per frame with no progress, timeLeft reaches 10 after 20 frames and
                            // a retry starts.
                            if (token.Progress != www.progress)
                            {
                                token.ProgressHandler(www.progress);
                                token.timeLeft = 0;
                            }
                            else
                            {
                                token.timeLeft += deltaTime;
                            }

                            if (token.timeLeft >= timeoutSeconds)
                            {
                                token.retryCount++;
                                // With retryTimes 2, the third timeout (retryCount 3) fails the
                                // token.
                                if (retryTimes >= 0 && token.retryCount > retryTimes)
                                {
                                    Debug.LogWarning(string.Format("Download fail, url={0}, error={1}", www.url, "time out"));

                                    tokenList.RemoveAt(i);
                                    token.Error = "time out";
                                    token.CompleteHandler();
                                }
                                else
                                {
                                    //重讀
                                    Debug.LogWarning(string.Format("下載逾時，重讀第{0}次, url={1}", token.retryCount, www.url));
                                    // Restarts with the same URL, including any no-cache query
                                    // from the first request.
                                    WWW wwwNew = new WWW(www.url);
                                    wwwNew.threadPriority = token.Priority;

                                    token.timeLeft = 0;
                                    token.www = wwwNew;
                                }
                            }
                        }
                        else
                        {
                            // 資料已經下載完成
                            tokenList.RemoveAt(i);

                            // 取出Http回應代碼，如果由304回應代碼則不需要做儲存
                            if (www.responseHeaders != null)
                            {
                                string status = null;

                                // On platforms that report a STATUS header it holds the status
                                // line; otherwise the first header value containing "HTTP/1.1" is
                                // used.
                                if (www.responseHeaders.ContainsKey("STATUS"))
                                {
                                    www.responseHeaders.TryGetValue("STATUS", out status);
                                }
                                else
                                {
                                    //Android在非STATUS Key是底下方法
                                    foreach (KeyValuePair<string, string> header in www.responseHeaders)
                                    {
                                        if (header.Value.Contains("HTTP/1.1"))
                                        {
                                            status = header.Value;
                                            Debug.LogWarning(string.Format("ContainsKey(HTTP/1.1) status={0} url={1}", status, www.url));
                                            break;
                                        }
                                    }
                                }
                                // 表示伺服器重新導向，無法解析檔案
                                if (status != null)
                                {
                                    // Substring matching means any status line that contains "301"
                                    // or "302" anywhere is treated as a redirect failure.
                                    if (status.Contains("301") || status.Contains("302"))
                                    {
                                        errorMessage = "Load asset fail, redirected";
                                    }
                                }

                                // A 304 response is still parsed, but it is neither saved to disk
                                // nor cached.
                                if (status != null && status.Contains("304"))
                                {
                                    // 更新資訊指出未曾下載檔案，不重新儲存
                                    token.isSaveToLocal = false;
                                    token.isSaveToCache = false;
                                }
                            }
                            else
                            {
                                Debug.LogWarning("=========www.isDone=========");
                                Debug.LogWarning("www.isDone = true, www.responseHeaders == null");
                                Debug.LogWarning("=============================");
                            }

							// The bytes are read once and reused for both the size check and the
							// save.
							byte[] bv = www.bytes;

                            // 進行大小檢查，檔案大小與檔案清單記錄的不一致時視為下載失敗
                            if (isCheckSize && string.IsNullOrEmpty(errorMessage) && token.Size > 0 && token.Size != bv.Length)
                            {
                                // For example, if the file list says 2048 bytes and 2000 arrive,
                                // the load fails.
                                errorMessage = "Load asset fail, size not match";
                            }

                            if (string.IsNullOrEmpty(errorMessage))
                            {
                                // 將下載下來的檔案儲存至本機
                                if (token.isSaveToLocal)
                                {
                                    // Saved under the token's relative path. Removing the path
                                    // from the diff list then makes CheckNeedUpdate treat the file
                                    // as current.
                                    SaveToLocal(token.Path, bv);
                                    if (diffAssetsInfo != null)
                                    {
                                        diffAssetsInfo.RemoveFileInfo(token.Path);
                                    }
                                }

                                // 將檔案轉換成Unity的資產
                                ParseResult(token);
                            }
                            else
                            {
                                Debug.LogWarning("======================");
                                Debug.LogWarning("www.isDone = true, errorMessage is not null = " + errorMessage);
                                Debug.LogWarning("======================");

                                // A 304 in the error text is handled like success, without saving.
                                if (errorMessage.Contains("304"))
                                {
                                    // 更新資訊指出未曾下載檔案，不重新儲存
                                    token.isSaveToLocal = false;
                                    token.isSaveToCache = false;
                                    Debug.LogWarning("==errorMessage.Contains 304 ParseResult()==");

                                    ParseResult(token);
                                }
                                else
                                {
                                    token.Error = errorMessage;
                                    token.CompleteHandler();
                                }
                            }
                        }
                    }
                    else
                    {
                        // 判斷是否為伺服器網路無法連線，則重新下載
                        bool isDownloadAgain = (Application.internetReachability == NetworkReachability.NotReachable)
                                                || errorMessage.Contains("Cannot connect to server")//Android連線有時錯就會跑這
                                                || errorMessage.Contains("Host not found");
                        // Connection errors restart the request at once without increasing
                        // retryCount, so retryTimes never limits them.
                        if (isDownloadAgain)
                        {
                            // WWW連線異常，重新下載，無網路處理
                            Debug.LogWarning("連線異常，重新下載, url=" + www.url);
                            WWW wwwNew = new WWW(www.url);
                            wwwNew.threadPriority = token.Priority;

                            token.timeLeft = 0;
                            token.www = wwwNew;
                        }
                        else
                        {
                            Debug.LogWarning("======================");
                            Debug.LogWarning("errorMessage is not null = " + errorMessage);
                            Debug.LogWarning("======================");
                            if (errorMessage.Contains("304"))
                            {
                                // 更新資訊指出未曾下載檔案，不重新儲存
                                token.isSaveToLocal = false;
                                token.isSaveToCache = false;
                                Debug.LogWarning("==Find errorMessage = 304 To ParseResult()==");

                                ParseResult(token);
                            }
                            else
                            {
                                // 下載失敗
                                tokenList.RemoveAt(i);

                                // Any other error removes the token and completes it with that
                                // message.
                                token.Error = errorMessage;
                                token.CompleteHandler();
                            }
                        }
                    }
                }
                else
                {
                    // 已取回本機端的資料
                    tokenList.RemoveAt(i);

                    // Cache-hit tokens are always marked for caching by LoadAssetFromCache, so
                    // each cache hit adds the token's reference count to the cache entry.
                    if (token.isSaveToCache)
                    {
                        Debug.LogWarning("Save to cache, "+ token.Path);
                        memoryCache.Save(token.Path, token.Content);
                        memoryCache.IncreaseReferenceCount(token.Path, token.referenceCount);
                    }
                    token.CompleteHandler();
                }
            }
        }
        catch (Exception e)
        {
            // The catch sits outside the loop, so an exception skips the remaining tokens for this
            // frame; they stay queued for the next frame.
            Debug.LogException(e);
        }

        prevTime = now;

        if (tokenList.Count == 0)
        {
            // Turning the component off stops per-frame polling until CheckDownload runs again.
            enabled = false;
        }
    }

    /// <summary>
    /// 檢查下載結果，進行轉型與記錄等處理
    /// </summary>
    void ParseResult(AssetToken token)
    {
        object content = null;
        // Null when conversion throws or the type has no case in ConvertAssetFromWWW.
        content = ConvertAssetFromWWW(token.Type, token.www);
        
        if (content != null)
        {
            if (token.Type == AssetType.UNITY_ASSET && content is AssetBundle)
            {
                AssetBundle ab = content as AssetBundle;
                UnityEngine.Object asset;
                string fileName = Path.GetFileNameWithoutExtension(token.Path);
                // The asset name is the file name without its extension, e.g. "ui/icon.unity3d"
                // gives "icon". Without a requested type, or without a match in the bundle,
                // mainAsset is used.
                if (ab.Contains(fileName) && token.UnityAssetType != null)
                {
                    asset = ab.Load(fileName, token.UnityAssetType);
                }
                else
                {
                    asset = ab.mainAsset;
                }
                content = asset;
                // Unload(false) releases the bundle while the loaded asset stays alive, so only
                // the extracted asset is cached and returned.
                ab.Unload(false);
            }

            if (token.isSaveToCache)
            {
                memoryCache.Save(token.Path, content);
                memoryCache.IncreaseReferenceCount(token.Path, token.referenceCount);
            }

            // Progress is reported as 1 before the content is set and completion is raised.
            token.ProgressHandler(1);
            token.Content = content;
        }
        else
        {
            Debug.Log("ParseResult.無法解析資料");
            // A failure still calls CompleteHandler, with Error set and no content.
            token.Error = "無法解析資料";
        }
        token.CompleteHandler();
    }

    /// <summary>
    /// 取檔案資訊(遠端的)
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public AssetFileInfo GetFileInfo(string path)
    {
        // Returns null for empty paths and when no file list is present.
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        return currentAssetsInfo == null ? null : currentAssetsInfo.GetFileInfo(path);
    }

    /// <summary>
    /// 使用WWW下載資料，並做自訂義層的設定
    /// token.www下載資料
    /// </summary>
    /// <param name="url">網址</param>
    /// <param name="token">令牌</param>
    /// <param name="isSaveToLocal">將下載的資料存放在本機</param>
    /// <param name="isSaveToCache">將下載的資料存放在快取中</param>
    /// <param name="headers">要額外帶入header的設定</param>
    public void LoadAssetWithWWW(string url, AssetToken token, bool isSaveToLocal, bool isSaveToCache , Dictionary<string, string> headers = null)
    {
        Debug.Log("Load asset with www, path=" + url);

        // Overwrites both flags, since Update reads them later to decide whether to save and
        // cache.
        token.isSaveToLocal = isSaveToLocal;
        token.isSaveToCache = isSaveToCache;
        if (headers != null)
        {
            token.www = new WWW(url, null, headers);
        }
        else
        {
            token.www = new WWW(url);
        }

        // The token's priority is copied so that retries in Update can apply it again.
        token.www.threadPriority = token.Priority;
        tokenList.Add(token);

        CheckDownload();
    }


    /// <summary>
    /// 從電腦的實體檔案中開啟本機檔案，其實就是本機開啟某檔案
    /// </summary>
    /// <param name="path">路徑</param>
    /// <param name="token">令牌</param>
    /// <param name="isSaveToCache">將下載的資料存放在快取中</param>
    public void LoadAssetFromLocal(string path, AssetToken token, bool isSaveToCache)
    {
        Debug.Log("Load asset from local, path=" + path);

        token.isSaveToLocal = false;
        token.isSaveToCache = isSaveToCache;
        token.www = new WWW(localCache.ConvertToFilePath(path, true));
        tokenList.Add(token);

        CheckDownload();
    }

    /// <summary>
    /// 檢查本機資料是否為最新資訊，並非100%正確
    /// </summary>
    /// <param name="path">路徑</param>
    public virtual bool CheckNeedUpdate(string path)
    {
        //本機沒有此檔案
        if (!localCache.Contains(path))
        {
            return true;
        }
        //diffAssetsInfo檔案清單有此檔名
        if (diffAssetsInfo != null && diffAssetsInfo.Contains(path))
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// 使用記憶體快取中來當做下載內容
    /// </summary>
    void LoadAssetFromCache(AssetToken token)
    {
        Debug.Log("Load asset from memory, path=" + token.Path);

        tokenList.Add(token);
        // Passing false leaves the cache reference count alone here; Update raises it when it
        // completes the token.
        token.Content = memoryCache.GetContent<object>(token.Path, false);
        // No request is assigned, so Update completes this token through its branch for tokens
        // without one.
        token.isSaveToCache = true;
        CheckDownload();
    }

    /// <summary>
    /// 將WWW類型轉換為指定資產類型
    /// </summary>
    /// <returns>轉換後的資料，否則傳回null</returns>
    /// <param name="type">資產類型</param>
    /// <param name="www">WWW物件</param>
    object ConvertAssetFromWWW(AssetType type, WWW www)
    {
        object asset = null;
        try
        {
            switch (type)
            {
                case AssetType.TEXT:
                    asset = www.text;
                    break;
                case AssetType.ASSET_BUNDLE:
                case AssetType.UNITY_ASSET:
                    // For both bundle types the raw AssetBundle is returned; ParseResult extracts
                    // an asset only for UNITY_ASSET.
                    asset = www.assetBundle;
                    break;
                case AssetType.TEXTURE:
                    asset = www.texture;
                    break;
                case AssetType.AUDIO_CLIP:
                {
                    // The two audio cases differ only in the stream flag passed to GetAudioClip,
                    // which is true for AUDIO_CLIP_STREAM.
                    asset = www.GetAudioClip(false, false, GuessAudioType(www.url));
                    break;
                }
                case AssetType.AUDIO_CLIP_STREAM:
                    {
                        asset = www.GetAudioClip(false, true, GuessAudioType(www.url));
                        break;
                    }
                case AssetType.BYTES:
                    asset = www.bytes;
                    break;
            }
        }
        catch (Exception e)
        {
            // Exceptions are logged and null is returned, which ParseResult reports as unparsable
            // data.
            Debug.LogWarning(string.Format("Convert result fail, message={0}", e.Message));
        }
        return asset;
    }

    /// <summary>
    /// 依照路徑來猜音效檔的類型
    /// </summary>
    /// <returns>音效類型</returns>
    /// <param name="url">遠端位置</param>
    AudioType GuessAudioType(string url)
    {
        // Strips the query string that no-cache URLs carry, so "bgm.ogg?x" yields ".ogg" and
        // OGGVORBIS.
        int index = url.LastIndexOf("?");
        if (index != -1)
        {
            url = url.Remove(index);
        }

        AudioType type = AudioType.UNKNOWN;
        var extension = Path.GetExtension(url);
        // The comparison is case-sensitive, unlike GuessType: ".MP3" gives UNKNOWN.
        switch (extension)
        {
            case ".wav":
                type = AudioType.WAV;
                break;
            case ".mp3":
                type = AudioType.MPEG;
                break;
            case ".ogg":
                type = AudioType.OGGVORBIS;
                break;
        }
        return type;
    }

    /// <summary>
    /// 依照指定路徑尋找資產令牌是否存在
    /// </summary>
    /// <returns>找到的令牌，否則傳回null</returns>
    /// <param name="path">路徑</param>
    AssetToken FindTokenByPath(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        // Linear search that returns the first path match; type and cancellation are checked by
        // the callers.
        foreach (AssetToken token in tokenList)
        {
            if (token.Path == path)
                return token;
        }
        return null;
    }
    #endregion

    #region Utility
    /// <summary>
    /// 轉換實體路徑或副檔名網址
    /// </summary>
    /// <param name="path">實體路徑或副檔名</param>
    public string ConvertToURL(string path, bool isAvoidCache = false)
    {
        string url = WebUtil.CombineURL(assetUri, path);
        // File-based server URIs skip the no-cache parameter.
        if (isAvoidCache && !assetUri.IsFile)
        {
            url = WebUtil.GetNoCacheURL(url);
        }
        return url;
    }

    /// <summary>
    /// 轉換實體路徑或網址為檔案路徑
    /// </summary>
    /// <param name="path">實體路徑或網址</param>
    public string ConvertToFilePath(string path, bool isURL = false)
    {
        return localCache.ConvertToFilePath(path, isURL);
    }

    /// <summary>
    /// 轉換實體路徑或副檔名網址為StreamingAsset的網址
    /// </summary>
    /// <param name="path">實體路徑或副檔名</param>
    public string ConvertToStreamingURL(string path)
    {
        // Plain concatenation onto a URL ending in "/", so path must be relative, e.g. "a/b.txt".
        return StreamingFolderURL + path;
    }

    /// <summary>
    /// 從本機端取回文字類型的檔案內容
    /// </summary>
    /// <returns>檔案內容</returns>
    /// <param name="path">實體路徑或副檔名</param>
    public string GetTextFromLocal(string path)
    {
        return localCache.GetContent<string>(path);
    }

    /// <summary>
    /// 從本機端取回BYTE陣列格式的檔案內容
    /// </summary>
    /// <returns>檔案內容</returns>
    /// <param name="path">實體路徑或副檔名</param>
    public byte[] GetBytesFromLocal(string path)
    {
        return localCache.GetContent<byte[]>(path);
    }

    /// <summary>
    /// 從快取中取回指定檔案內容
    /// </summary>
    /// <param name="path">實體路徑或副檔名</param>
    public object GetAssetFromCache(string path)
    {
        // Passes true, as GetAssetFromLocal does for increaseReference, so each read raises the
        // cache entry's reference count.
        return memoryCache.GetContent<object>(path, true);
    }

    /// <summary>
    /// 取出本機資料
    /// 主要下載與保存資料
    /// </summary>
    public T GetAssetFromLocal<T>(string path, bool checkVersion = true, bool increaseReference = false)
    {
        //本機差異檔案的檢查開關
        //diffAssetsInfo.RemoveFileInfo(token.Path); 更新完移除該檔案的路徑，差異檔清單只剩下更新沒成功的檔案
        if (checkVersion && CheckNeedUpdate(path))
        {
            return default(T);
        }
        
        // The memory cache is consulted before the disk, and reference counting applies only when
        // increaseReference is set.
        if (memoryCache.Contains(path))
        {
            return memoryCache.GetContent<T>(path, increaseReference);
        }
        
        AssetType type = GetPathType(path);
        T content = default(T);
        
        content = localCache.GetContent <T>(path);
        
        // Content read from disk enters the memory cache with a count of 1 when its type is
        // cacheable.
        if (content != null && CheckNeedCache(type))
        {
            memoryCache.Save(path, content);
            memoryCache.IncreaseReferenceCount(path, 1);
        }
        return content;
    }

    /// <summary>
    /// 從快取中取出指定檔案內容
    /// memoryCache.GetContent下載至記憶體的資料
    /// </summary>
    public T GetAssetFromCache<T>(string path)
    {
        // Each call raises the cache entry's reference count, in the same way as the non-generic
        // overload.
        T content = memoryCache.GetContent<T>(path, true);
        return content;
    }

    /// <summary>
    /// 檢查本機端是否有指定保存檔
    /// </summary>
    /// <param name="path">實體路徑或副檔名</param>
    public bool LocalContains(string path)
    {
        return localCache.Contains(path);
    }

    /// <summary>
    /// 本機檔案的LastWriteTimeUtc (最後更新時間)
    /// </summary>
    /// <param name="path"></param>
    /// <param name="GetDateTime"></param>
    /// <returns></returns>
    public bool GetLastWriteTimeUtc(string path, out DateTime GetDateTime)
    {
        return localCache.GetLastWriteTimeUtc(path, out GetDateTime);
    }

    /// <summary>
    /// 更改本機上某檔案的 最後更新時間
    /// </summary>
    /// <param name="path"></param>
    /// <param name="SetDateTime"></param>
    public void SetLastWriteTime(string path,DateTime SetDateTime)
    {
        localCache.SetLastWriteTime(path, SetDateTime);
    }

    /// <summary>
    /// 檢查快取中是否有記錄
    /// </summary>
    /// <param name="path">實體路徑或副檔名</param>
    public bool CacheContains(string path)
    {
        return memoryCache.Contains(path);
    }

    /// <summary>
    /// 移除指定物件在令牌上的事件
    /// </summary>
    /// <param name="path">資產路徑</param>
    /// <param name="target">要移除的物件</param>
    public void RemoveTokenCallback(string path, object target)
    {
        // Only tokens still in flight can have callbacks removed; once a token finishes, the path
        // is no longer found.
        AssetToken token = FindTokenByPath(path);
        if (token != null)
        {
            token.RemoveCallback(target);
        }
    }
    #endregion
}
