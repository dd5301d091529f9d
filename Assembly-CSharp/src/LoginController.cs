/*
 * Runs the login screen: it plays an intro effect, lets the player pick a region or account, and
 * on a tap works through a fixed sequence of server and data steps held as a queue of actions.
 * Each step starts an asynchronous request, and its success callback calls Next to run the
 * following step; currentMethod remembers the running step so retry dialogs can start it again.
 * The last queued step logs in to the login server and then enters the game server, whose result
 * leads either to a tutorial for creating a character or to a first-data load with a progress bar
 * and a scene change. Text and constant tables are either loaded through the asset manager or
 * fetched as gzip files with an If-Modified-Since header, falling back to the cached local bytes
 * when the server sends no new body.
 */
using System;
using System.Collections.Generic;
using DivinaMProtocol.Common;
using DivinaMProtocol.Login;
using Galnevia.Common;
using Galnevia.Tutorial;
using UnityEngine;
using System.Collections;
using DivinaMProtocol.Player;
using DivinaMProtocol;
using System.Globalization;

public class LoginController : UIView
{
    /// <summary>
    /// Resources path of the intro effect prefab; Awake instantiates it under releaseLoginGroup and
    /// keeps its TweenEffect as openningMovie.
    /// </summary>
    private const string LOGIN_EFFECT_PATH = "FX/U_MAIN_048_FX_01";
    /// <summary>
    /// PlayerPrefs key for the terms-of-use flag: Login writes 1 to it, and RetrievePatchUrlHandler
    /// reads it with a default of 0 to decide whether the terms popup must be shown first.
    /// </summary>
    public const string TERMS_OF_USE_CHECKED_NAME = "TermsOfUseCheckedNameLoginController";

    [SerializeField] private GameObject progressPanel;
    [SerializeField]
    private UIProgressBar progressBar;
    /// <summary>
    /// Created anew by each StartLoadFirstData call; OnNextStep reads its request counters to drive
    /// the progress bar.
    /// </summary>
    private LoadFirstDataStep loadFirstDataStep;

    public UILabel labelInviteCode;

    #region Inspector
    public UILabel labelVersion;
    public GameObject editorLoginGroup;
    public GameObject releaseLoginGroup;
    public GameObject LoginButton;
    public GameObject LocalLoginButton;
    public UILabel StatusLabel;
    public GameObject touchScreenButton;
    public UIButton accountBtn;
    public UIButton guestLoginBtn;
    public UILabel nowAccountField;
    public RegionListController regionListPanel;
    public AccountPanelController accountPanel;
    public TweenEffect touchScreenEffect;
    /// <summary>
    /// Set in Awake from the effect prefab and left null when the prefab is missing;
    /// PlayOpeningMovie, SkipOpeningMovie and OnClick each check for null before using it.
    /// </summary>
    private TweenEffect openningMovie;
    public GameObject accountGroup;
    public UIButton btnInheritance;
    public UIButton btnSelectRegion;
    public UILabel labelSelectedRegion;
    public GameObject accountLoginGroup;
    public UILabel labelLastLoginServer;
    public UILabel labelSelectedRegion2;
    public UILabel labelSelectedRegion2Status;
    public UILabel labelSelectedRegionStatus;
    #endregion

    #region  Field
    private bool mIsLocal;
    /// <summary>
    /// Stays false unless it is assigned; Awake uses it only to set the visibility of
    /// accountLoginGroup.
    /// </summary>
    private bool defaultAccountLogin;
    /// <summary>
    /// Turned on in Awake only when Config.IsSemiDebugMode is set; it decides whether the region
    /// selector is wired up and shown.
    /// </summary>
    private bool defaultSelectRegion;
    /// <summary>
    /// Holds the login steps in the order they run; Next removes one at a time, and
    /// OnEnterGameServerRes puts Login back after a failed entry so the next tap tries again.
    /// </summary>
    private System.Collections.Generic.Queue<System.Action> queue;
    /// <summary>
    /// The step most recently taken from the queue; RetryHandler runs it again, which works because
    /// a dequeued step is not put back.
    /// </summary>
    private System.Action currentMethod;
    /// <summary>
    /// Stored by OnEnterGameServerRes and read by CompleteHandler once the queue is empty; only
    /// CREATE_PLAYER and GAME_SERVER_CHECK_SUCCESS are ever stored here.
    /// </summary>
    private Response_Result loginResult;
    #endregion

    private void StartLoadFirstData()
    {
        // The progress panel is shown before Start so step callbacks update a visible bar;
        // OnNextStep fires per request and OnCompleteStep once at the end.
        loadFirstDataStep = new LoadFirstDataStep(OnNextStep, OnCompleteStep);
        NGUITools.SetActive(progressPanel, true);
        loadFirstDataStep.Start();
    }

    private void OnNextStep()
    {
        // The casts keep the division in floating point; for example, 3 of 12 requests gives 0.25,
        // whereas integer division would stay at 0 until the last request. A totalRequest of 0
        // would give NaN or infinity.
        progressBar.value = (float)loadFirstDataStep.nowRequestIndex / (float)loadFirstDataStep.totalRequest;        
    }

    private void OnCompleteStep()
    {           
        // Pending patch files take priority and send the player to the patch scene; otherwise a
        // running party tutorial opens the main scene on the map, and any other case opens it on
        // the main UI.
        if (Singleton<AssetManager>.Instance.ListPatchFiles().Length > 0)
        {
            DNMTools.LoadLevel("3Patch");
        }
        else if (TutorialManager.Instance.IsRunning && TutorialManager.Instance.CurrentScript is PartyTutorialScript)
        {
            DNMTools.LoadLevel("4Main", UIName.Map, null);
        }
        else
        {
            DNMTools.LoadLevel("4Main", UIName.Main, null);
        }
    }

    protected override void Awake()
    {

        // Semi-debug mode enables the region selector and moves its button to y = 170, keeping its
        // x and z.
        if (Config.IsSemiDebugMode)
        {
            defaultSelectRegion = true;
            var position = new Vector3(btnSelectRegion.transform.localPosition.x, 170f, btnSelectRegion.transform.localPosition.z);
            btnSelectRegion.transform.localPosition = position;
        }

        

        base.Awake();

        // Builds the version text; for example, AppVersion "1.0", asset version 5 and build 12
        // give "1.0.5(Build.12)".
        labelVersion.text = string.Format("{0}.{1}(Build.{2})", CommonData.AppVersion, Singleton<AssetManager>.Instance.NowVersion, DNMTools.GetClientBuild() );

        UIEventListener.Get(btnInheritance.gameObject).onClick += OnInheritanceClick;
        if (defaultSelectRegion)
        {
            UIEventListener.Get(btnSelectRegion.gameObject).onClick += OnSelectRegion;
            NGUITools.SetActive(btnSelectRegion.gameObject, true);
            // If a region is already chosen, both region labels and their status labels show it.
            if (Singleton<LoginServerService>.Instance.CurrentRegion != null)
            {
                labelSelectedRegion.text = Singleton<LoginServerService>.Instance.CurrentRegion.Name;
                ChangeServerRegionStatusLabelColor(labelSelectedRegionStatus, Singleton<LoginServerService>.Instance.CurrentRegion.Status);

                labelSelectedRegion2.text = Singleton<LoginServerService>.Instance.CurrentRegion.Name;
                ChangeServerRegionStatusLabelColor(labelSelectedRegion2Status, Singleton<LoginServerService>.Instance.CurrentRegion.Status);
            }
            else
            {
                // With no current region, the first listed region becomes the default, its Url is
                // saved under the "IP" key, and the login server URL is reset from Config; the
                // second label pair is cleared even when the list is empty.
                if (Singleton<LoginServerService>.Instance.ListRegion != null && Singleton<LoginServerService>.Instance.ListRegion.Count > 0)
                {
                    var region = new RegionSetting();
                    region = Singleton<LoginServerService>.Instance.ListRegion[0] as RegionSetting;
                    PlayerPrefs.SetString("IP", region.Url);
                    Singleton<LoginServerService>.Instance.ServerUrl = Config.LoginServerURL;
                    Singleton<LoginServerService>.Instance.CurrentRegion = region;
                    labelSelectedRegion.text = region.Name;
                    ChangeServerRegionStatusLabelColor(labelSelectedRegionStatus, region.Status);
                   
                }
                labelSelectedRegion2.text = string.Empty;
                labelSelectedRegion2Status.text = string.Empty;
            }
        }
        else
        {
            NGUITools.SetActive(btnSelectRegion.gameObject, false);
        }

        if (labelInviteCode != null)
        {
            var inviteCode = LocalDataUtil.Load<int>(PlayerLocalData.inviteCode);
            // An invite code of 0 means none and shows as empty; other codes get invariant
            // grouping, so 1234567 shows as "1,234,567".
            labelInviteCode.text = inviteCode == 0 ? string.Empty : inviteCode.ToString("N0", CultureInfo.InvariantCulture);

            Debug.Log("InviteCode=" + inviteCode);
        }

        NGUITools.SetActive(btnInheritance.gameObject, true);

        // If the prefab has no TweenEffect, one is added and given a single parallel setting made
        // from the child tweeners, inactive ones included.
        if (openningMovie == null)
        {
            var fxPrefab = Resources.Load<GameObject>(LOGIN_EFFECT_PATH);
            if (fxPrefab != null)
            {
                var go = NGUITools.AddChild(releaseLoginGroup, fxPrefab);
                openningMovie = go.GetComponent<TweenEffect>();
                if (openningMovie == null)
                {
                    openningMovie = go.AddComponent<TweenEffect>();
                    var allEffects = go.GetComponentsInChildren<UITweener>(true);
                    if (allEffects != null)
                    {
                        var settings = new TweenEffect.TweenSetting();
                        settings.Type = TweenEffect.TweenType.Parallel;
                        settings.TweenerList = new List<UITweener>();
                        foreach (var fx in allEffects)
                        {
                            // Only Once-style tweeners are collected; Loop and PingPong tweeners
                            // are left out of the setting.
                            if (fx.style == UITweener.Style.Once)
                            {
                                settings.TweenerList.Add(fx);
                            }
                        }
                        openningMovie.AddTweenSetting(settings);
                    }
                }
                // This first run happens in Awake; Start later calls PlayOpeningMovie, which
                // rewinds the effect and runs it again with an end callback.
                openningMovie.Execute();
            }
        }

        editorLoginGroup.SetActive(false);
        releaseLoginGroup.SetActive(true);

        // The order matters: the patch URL must be known before the version and data downloads,
        // and both tables must be loaded before Login. Nothing runs until StartLogin calls Next.
        queue = new System.Collections.Generic.Queue<System.Action>();
        queue.Enqueue(this.RetreivePatchUrl);
        queue.Enqueue(this.RetrieveDeviceToken);
        queue.Enqueue(this.CheckClientVersion);
        queue.Enqueue(this.CheckAssetVersion);
        queue.Enqueue(this.LoadTextData);
        queue.Enqueue(this.LoadConstData);
        queue.Enqueue(this.Login);

        // EventDelegate.Set replaces any delegates already on the button rather than adding to
        // them.
        EventDelegate.Set(this.accountBtn.onClick, new EventDelegate.Callback(this.AccountBtnClickHandler));
        this.accountPanel.CloseEvent += this.AccountPanelCloseHandler;

        // Starting visibility; accountGroup stays hidden until the opening movie ends and
        // OpenningMovieEndHandler fades it in.
        this.regionListPanel.gameObject.SetActive(false);
        accountLoginGroup.SetActive(defaultAccountLogin);
        this.labelSelectedRegion.gameObject.SetActive(true);
        this.accountPanel.gameObject.SetActive(false);
        this.accountGroup.SetActive(false);

        NGUITools.SetActive(nowAccountField.gameObject, false);
        NGUITools.SetActive(accountBtn.gameObject, false);
    }

    private void UpdateGuestLoginButton()
    {
    }

    /// <summary>
    /// NGUI sends OnClick to the object whose collider was hit. A tap while the intro runs only
    /// skips it; a tap after the touch button is visible starts the login chain.
    /// </summary>
    private void OnClick()
    {
        if (openningMovie != null && openningMovie.IsRunning)
        {
            this.SkipOpeningMovie();
        }
        else if (touchScreenButton.activeSelf)
        {
            OnLoginClick(null);
        }
    }

    /// <summary>
    /// Toggles the region list; it refreshes the list only when opening, so closing does not
    /// trigger a reload.
    /// </summary>
    private void OnSelectRegion(GameObject go)
    {
        var isActive = NGUITools.GetActive(regionListPanel.gameObject);
        regionListPanel.gameObject.SetActive(!isActive);
        if (!isActive)
        {
            regionListPanel.UpdateInfo();
        }
    }

    /// <summary>
    /// Receives the chosen region from the list; data that is not a RegionSetting is ignored. It
    /// applies the same steps as Awake's default-region branch, then calls OnSelectRegion, which
    /// closes the open panel.
    /// </summary>
    public void SetRegion(object data)
    {
        var setting = data as RegionSetting;
        if (setting != null)
        {
            PlayerPrefs.SetString("IP", setting.Url);
            Singleton<LoginServerService>.Instance.ServerUrl = Config.LoginServerURL;
            Singleton<LoginServerService>.Instance.CurrentRegion = setting;
            labelSelectedRegion.text = setting.Name;
            ChangeServerRegionStatusLabelColor(labelSelectedRegionStatus, setting.Status);

            if (labelInviteCode != null)
            {
            }

            OnSelectRegion(null);
        }
    }

    private void PlayOpeningMovie()
    {
        // Hides the touch prompt so OpenningMovieEndHandler can show it and start its effect once;
        // without an effect, the end handler runs at once.
        this.touchScreenButton.SetActive(false);
        if (this.openningMovie != null)
        {
            this.openningMovie.MoveToFirst();
            this.openningMovie.Execute(OpenningMovieEndHandler);
        }
        else
        {
            OpenningMovieEndHandler();
        }
    }

    private void SkipOpeningMovie()
    {
        if (openningMovie == null)
        {
            return;
        }
        // Jumps every tween to its end state before stopping it, then calls the end handler
        // directly so the screen ends up the same as after a full playback.
        this.openningMovie.MoveToEnd();

        this.openningMovie.Stop();

        OpenningMovieEndHandler();
    }

    /// <summary>
    /// The optional parameter lets this method serve both as the Execute callback and as a direct
    /// call from SkipOpeningMovie or PlayOpeningMovie.
    /// </summary>
    private void OpenningMovieEndHandler(IOperation op = null)
    {
        // The check keeps a second call, for example a skip after playback ends, from restarting
        // the touch effect.
        if (!this.touchScreenButton.activeSelf)
        {
            this.touchScreenButton.SetActive(true);
            this.touchScreenEffect.Execute();
        }

        this.accountGroup.SetActive(true);
        // Fades the account group to full alpha over 0.2 s; Sample at factor 0 applies the from
        // alpha of 0 at once, so the group does not flash fully visible for a frame.
        var ta = TweenAlpha.Begin(accountGroup, 0.2f, 1f);
        ta.from = 0f;
        ta.Sample(0, false);

        this.UpdateInfo();
    }

    protected override void Start()
    {
        base.Start();

        // The BGM clip is optional; when it is missing, no music starts and the screen still
        // works.
        var bgm = Resources.Load<AudioClip>("LOGIN");
        if (bgm != null)
        {
            Singleton<AudioManager>.Instance.Play((int)AudioChannelEnum.BGM, bgm);
        }

        PlayOpeningMovie();

        NGUITools.SetActive(guestLoginBtn.gameObject, false);
    }

    /// <summary>
    /// Picks the login type from the stored user name: a non-empty name means account login and
    /// shows text 286 followed by the name, while an empty one means guest login with text 287.
    /// Login later reads Config.LoginType.
    /// </summary>
    private void UpdateInfo()
    {
        var text = PlayerPrefs.GetString("USER_NAME", string.Empty);
        if (!string.IsNullOrEmpty(text))
        {
            Config.LoginType = ConnectToLoginServerReq.Login_Type._ACCOUNT;
            text = ConstDataUtil.GetUIText(286) + text;
        }
        else
        {
            Config.LoginType = ConnectToLoginServerReq.Login_Type._GUEST;
            text = ConstDataUtil.GetUIText(287);
        }
        this.nowAccountField.text = text;
    }

    private void AccountBtnClickHandler()
    {
        accountPanel.gameObject.SetActive(true);
        Singleton<UIManager>.Instance.Popup(this.accountPanel);
    }

    private void AccountPanelCloseHandler()
    {
        Singleton<UIManager>.Instance.Close(this.accountPanel);
        this.UpdateInfo();
    }

    /// <summary>
    /// Advances the chain by one step; when the queue is empty, control passes to CompleteHandler,
    /// which acts on loginResult.
    /// </summary>
    private void Next()
    {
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

    #region Complete Login

    private void CompleteHandler()
    {
        // Values other than these two cases do nothing here.
        switch (loginResult)
        {
            case Response_Result.CREATE_PLAYER:
                CreatePlayer();
                break;
            case Response_Result.GAME_SERVER_CHECK_SUCCESS:
                StartLoadFirstData();
                break;
        }
    }

    private void RetryBtnClickHandler(GameObject go)
    {
        if (currentMethod != null)
        {
            currentMethod();
        }
    }

    private void ErrorHandler(IAssetToken token, string message)
    {
        DNMTools.ShowRetryDialog(RetryBtnClickHandler);
    }

    #endregion

    private void CheckClientVersion()
    {
        Debug.Log("Check client version, now=" + DNMTools.GetDeviceVersion());
        Debug.Log(Singleton<LoginServerService>.Instance.ServerUrl);

        // The reply comes back on CheckClientVersionHandler, which either stops the chain or calls
        // Next.
        Singleton<LoginServerService>.Instance.SendCommand(new ApplicationVersionCheckReq { m_sDeviceVersion = DNMTools.GetDeviceVersion() }, CheckClientVersionHandler);
    }
    private void CheckClientVersionHandler(ServerServiceEvent evt)
    {
        var res = (ApplicationVersionCheckRes)evt.data;
        Debug.Log("Check client version response, result=" + res.iResultValue);
        // A version mismatch halts the chain behind a popup whose button opens the store page and
        // reloads the startup scene; any other result continues.
        if(res.iResultValue == Response_Result.VERSION_IS_NOT_MATCH)
         {
            var okParam = new ButtonParam()
            {
                buttonText = ConstDataUtil.GetUIText(146),
                buttonCallback = delegate(GameObject go)
                {
                    Application.OpenURL(Config.StorePage);
                    Singleton<UIManager>.Instance.LoadScene("1AppStartup");
                }
            };
            Singleton<UIManager>.Instance.Popup(UIName.CheckBox, new MessageBoxShower(ConstDataUtil.GetMessage((int)res.iResultValue), okParam));
        }
        else
        {
            Next();
        }
    }

    private void RetrieveDeviceToken()
    {
        // The loading panel stays open until RegisterTokenHandler runs; if no registration result
        // ever arrives, the chain waits here.
        Singleton<UIManager>.Instance.Open(UIName.Loading);
        var evt = new NotificationEvent
        {
            type = NotificationEvent.NotificationEventType.RegisterRemoteNotification,
            onRegisterResult = RegisterTokenHandler
        };
        GameEventManager.DispatchEvent(evt);
    }
    private void RegisterTokenHandler(string token)
    {
        Singleton<UIManager>.Instance.Close(UIName.Loading);

        // The token is stored whatever its value, and the chain continues.
        Config.DeviceToken = token;

        Next();
    }

    private void LoadTextData()
    {
        #region  Download_PCZ

        // When DownloadPCZ_ON is 0 or less, the gzip file is fetched from the patch server and the
        // method returns; otherwise it falls through to the asset-manager load.
        if (Config.DownloadPCZ_ON > 0)//Download_PCZ
        {

        }
        else
        {
            Download_TextData_PCZ_File("DN_TEXTDATA_JP.gpc_");
            return;
        }

        #endregion

        LoadTextDataFromServer();

    }

    private void LoadTextDataFromServer()
    {
        Singleton<UIManager>.Instance.Open(UIName.Loading);

        // Errors go to ConstDataErrorHandler, which offers a retry of the current step.
        var token = Singleton<AssetManager>.Instance.LoadAsset(AssetHelper.GetConstDataPath("DN_TEXTDATA_JP"));
        token.OnComplete += this.TextDataCompleteHandler;
        token.OnError += this.ConstDataErrorHandler;
    }

    private void LoadConstData()
    {
        #region  Download_GPCZ

        if (Config.DownloadPCZ_ON > 0)//Download_PCZ
        {

        }
        else
        {
            Download_ConstData_PCZ_File("DN_CONSTDATA_JP.gpc_");
            return;
        }

        #endregion



        LoadConstDataFromServer();
    }

    private void LoadConstDataFromServer()
    {
        Singleton<UIManager>.Instance.Open(UIName.Loading);

        var token = Singleton<AssetManager>.Instance.LoadAsset(AssetHelper.GetConstDataPath("DN_CONSTDATA_JP"));
        token.OnComplete += this.ConstDataCompleteHandler;
        token.OnError += this.ConstDataErrorHandler;
    }

    #region  下載/處理 .gpcz_ file


    private void Download_TextData_PCZ_File(string FullFilePath)//從Patch_Web下載PCZ_Data
    {
        Singleton<UIManager>.Instance.Open(UIName.Loading);

        // Builds a BYTES token directly instead of going through LoadAsset, so the download can
        // carry a conditional header; handlers are attached after the request is started.
        var token = new AssetToken(FullFilePath, AssetType.BYTES);
        LoadAssetByFileTime(token, FullFilePath);

        token.OnComplete += this.TextData_GPC_CompleteHandler;
        token.OnError += this.ConstDataErrorHandler;
    }


    private void Download_ConstData_PCZ_File(string FullFilePath)
    {
        Singleton<UIManager>.Instance.Open(UIName.Loading);

        var token = new AssetToken(FullFilePath, AssetType.BYTES);
        LoadAssetByFileTime(token, FullFilePath);

        token.OnComplete += this.ConstData_GPC_CompleteHandler;
        token.OnError += this.ConstDataErrorHandler;
    }



    /// <summary>
    /// If a local copy has a recorded write time, the request sends If-Modified-Since so the server
    /// can skip an unchanged body; otherwise a plain download is made. A null token does nothing.
    /// </summary>
    public void LoadAssetByFileTime(AssetToken NewAssetToken, string FullFilePath)
    {
        if (NewAssetToken == null)
            return;

        DateTime lastWriteTime = new DateTime(1601, 1, 1);
        bool isExisted = Singleton<AssetManager>.Instance.GetLastWriteTimeUtc(FullFilePath, out lastWriteTime);

        if (isExisted)
        {
            var dict = new Dictionary<string, string>();
            // The "r" format gives the RFC 1123 date pattern that HTTP headers use, after
            // converting the time to UTC.
            dict.Add("If-Modified-Since", lastWriteTime.ToUniversalTime().ToString("r"));
            Singleton<AssetManager>.Instance.LoadAssetWithWWW(Singleton<AssetManager>.Instance.ConvertToURL(NewAssetToken.Path),
                NewAssetToken,
                true,
                true,
                dict);
            Debug.LogWarning(" ConstData 'EXIST' then download data from patch server !!!");
        }
        else
        {
            Singleton<AssetManager>.Instance.LoadAssetWithWWW(Singleton<AssetManager>.Instance.ConvertToURL(NewAssetToken.Path),
                NewAssetToken,
                true,
                true);
            Debug.LogWarning(" ConstData 'NOT EXIST' then download data from patch server !!!");
        }
    }


    /// <summary>
    /// The parser runs only when CheckVersion_WWW_Handler returns true; on false, that method has
    /// already shown the retry dialog.
    /// </summary>
    private void TextData_GPC_CompleteHandler(IAssetToken token)
    {
        var current_AssetToken = token as AssetToken;

        Debug.Log("======================================================");
        Debug.Log("TextData_GPC_CompleteHandler--CheckVersion_WWW_Handler");
        Debug.Log("======================================================");
        var isNewConstData = CheckVersion_WWW_Handler(current_AssetToken);
        if (isNewConstData)
        {
            TextDataCompleteHandler(current_AssetToken);
        }
        Debug.Log("======================================================");
    }

    private void ConstData_GPC_CompleteHandler(IAssetToken token)
    {
        var current_AssetToken = token as AssetToken;

        Debug.Log("======================================================");
        Debug.Log("ConstData_GPC_CompleteHandler--CheckVersion_WWW_Handler");
        Debug.Log("======================================================");
        var isNewConstData = CheckVersion_WWW_Handler(current_AssetToken);
        if (isNewConstData)
        {
            ConstDataCompleteHandler(current_AssetToken);
        }
        Debug.Log("======================================================");
    }

    public bool CheckVersion_WWW_Handler(AssetToken GetAssetToken)
    {
        // Each missing piece (token, request, or response headers) is reported through
        // ConstDataErrorHandler and stops the parse.
        if (GetAssetToken == null)
        {
            ConstDataErrorHandler(GetAssetToken, "GetAssetToken = null");
            return false;
        }
        else if (GetAssetToken.www == null)
        {
            ConstDataErrorHandler(GetAssetToken, "GetAssetToken.www = null");
            return false;
        }
        else if (GetAssetToken.www.responseHeaders == null)
        {
            ConstDataErrorHandler(GetAssetToken, "GetAssetToken.www.responseHeaders = null");
            return false;
        }

        // The server's Last-Modified time is recorded only for tokens saved to cache or local
        // storage; this is the value the next LoadAssetByFileTime sends back.
        if (GetAssetToken.isSaveToCache || GetAssetToken.isSaveToLocal)
        {
            if (GetAssetToken.www.responseHeaders.ContainsKey("LAST-MODIFIED"))
            {
                string getWritetime = string.Empty;
                getWritetime = GetAssetToken.www.responseHeaders["LAST-MODIFIED"];
                var lastWriteTime = new DateTime(1601, 1, 1);
                // If the header cannot be parsed, no time is stored, and the next download is sent
                // without a matching stored time.
                if (DateTime.TryParse(getWritetime, out lastWriteTime))
                {

                    Singleton<AssetManager>.Instance.SetLastWriteTime(GetAssetToken.Path, lastWriteTime);
                }
            }
        }
        // An empty body, such as a not-modified reply, falls back to the bytes already stored
        // locally, so parsing gets data either way.
        if (GetAssetToken.Content == null || GetAssetToken.www.bytesDownloaded <= 0)
        {
            GetAssetToken.Content = Singleton<AssetManager>.Instance.GetBytesFromLocal(GetAssetToken.Path);
        
        }
        return true;
    }


    #endregion

    /// <summary>
    /// Content can be a TextAsset from the asset manager or raw bytes from a direct download; both
    /// are turned into a byte array.
    /// </summary>
    private void TextDataCompleteHandler(IAssetToken token)
    {
        Singleton<UIManager>.Instance.Close(UIName.Loading);
        byte[] bytes = null;

        if (token.Content is TextAsset)
        {
            var tx = (TextAsset)token.Content;
            bytes = tx.bytes;
        }
        else
        {
            bytes = (byte[])token.Content;
        }

        // The reader is cleared only here; because text data is queued before constant data, the
        // constant tables are read afterwards into the same reader without another Clear.
        ConstDataReader.Instance.Clear();
        Singleton<UIManager>.Instance.Open(UIName.Loading);

        ConstDataReader.Instance.isLazyMode = false;
        // Only the gzip download path (DownloadPCZ_ON of 0 or less) decompresses; the
        // asset-manager path passes its bytes to the reader unchanged.
        if (Config.DownloadPCZ_ON > 0)//Download_PCZ
        {
            Debug.LogWarning("Config.DownloadPCZ_ON = " + Config.DownloadPCZ_ON);
            StartCoroutine(ConstDataReader.Instance.ReadDataAsync(bytes, LoadTextDataHandler));
        }
        else
        {
            var unzipBytes = DNMTools.GZipDecompressByte(bytes);
            StartCoroutine(ConstDataReader.Instance.ReadDataAsync(unzipBytes, LoadTextDataHandler));
        }
    }

    private void LoadTextDataHandler()
    {
        Singleton<UIManager>.Instance.Close(UIName.Loading);
        Next();
    }

    private void ConstDataCompleteHandler(IAssetToken token)
    {
        Debug.LogWarning("DownLoad ConstData Success");
        Singleton<UIManager>.Instance.Close(UIName.Loading);
        byte[] bytes = null;

        if (token.Content is TextAsset)
        {
            var tx = (TextAsset)token.Content;
            bytes = tx.bytes;
        }
        else
        {
            bytes = (byte[])token.Content;
        }
        Singleton<UIManager>.Instance.Open(UIName.Loading);

        // Same split as for text data: bytes are decompressed only when they came from the gzip
        // download.
        if (Config.DownloadPCZ_ON > 0)//Download_PCZ
        {
            Debug.LogWarning("Config.DownloadPCZ_ON = " + Config.DownloadPCZ_ON);
            StartCoroutine(ConstDataReader.Instance.ReadDataAsync(bytes, LoadConstDataHandler));
        }
        else
        {
            Debug.LogWarning("Start Unzip ConstData.gpcz_ Success");
            var unzipBytes = DNMTools.GZipDecompressByte(bytes);
            StartCoroutine(ConstDataReader.Instance.ReadDataAsync(unzipBytes, LoadConstDataHandler));
        }


    }

    private void LoadConstDataHandler()
    {
        Debug.LogWarning("Unzip and Load ConstData into memory Success");
        Singleton<UIManager>.Instance.Close(UIName.Loading);
        Next();
    }

    /// <summary>
    /// Shared error path for every table download; the retry dialog reruns currentMethod, which is
    /// the LoadTextData or LoadConstData step.
    /// </summary>
    private void ConstDataErrorHandler(IAssetToken token, string message)
    {
        Debug.LogWarning(message);

        Singleton<UIManager>.Instance.Close(UIName.Loading);

        DNMTools.ShowRetryDialog(RetryHandler);
    }

    /// <summary>
    /// Reruns the step that failed; the queue itself is left unchanged, so a successful retry
    /// continues where the chain stopped.
    /// </summary>
    private void RetryHandler(GameObject go)
    {
        if (currentMethod != null)
        {
            currentMethod();
        }
    }

    private void CheckAssetVersion()
    {
        Singleton<UIManager>.Instance.Open(UIName.Loading);

        // Clean runs before the version check; NowVersion is logged here and again in
        // CheckAssetVersionHandler, so the two lines show its value before and after the check.
        Singleton<AssetManager>.Instance.Clean(false);
        Singleton<AssetManager>.Instance.CheckVersion(CheckAssetVersionHandler);

        Debug.Log("目前Patch版號=" + Singleton<AssetManager>.Instance.NowVersion);
    }

    private void CheckAssetVersionHandler(bool isSuccess)
    {
        Singleton<UIManager>.Instance.Close(UIName.Loading);

        // A failed check offers a retry of this step rather than moving on.
        if (isSuccess)
        {
            Debug.Log("網路Patch版號=" + Singleton<AssetManager>.Instance.NowVersion);
            Next();
        }
        else
        {
            DNMTools.ShowRetryDialog(RetryHandler);
        }
    }

    private void OnLoginClick(GameObject button)
    {
        SwitchTouchScreenEnable(false);
        StartLogin();

    }

    private void StartLogin()
    {
        // The collider is disabled so more taps cannot start the chain twice;
        // OnConnectToLoginServerRes turns it back on.
        SwitchTouchScreenEnable(false);

        StatusLabel.text = ConstDataUtil.GetUIText(818);

        this.Next();
    }

    /// <summary>
    /// One switch for tap input, the account controls and the touch prompt; RetrievePatchUrlHandler
    /// and a failed game-server entry turn them back on.
    /// </summary>
    private void SwitchTouchScreenEnable(bool isEnabled)
    {
        this.collider.enabled = isEnabled;
        this.accountGroup.SetActive(isEnabled);
        this.touchScreenButton.SetActive(isEnabled);
    }

    #region login server

    //請求登入
    private void Login()
    {
        // The terms flag is stored as soon as login is attempted, so later runs skip the terms
        // popup.
        PlayerPrefs.SetInt(LoginController.TERMS_OF_USE_CHECKED_NAME, 1);

        var deviceId = SystemInfo.deviceUniqueIdentifier;
        switch (Config.LoginType)
        {
            case ConnectToLoginServerReq.Login_Type._GUEST:
                Singleton<LoginServerService>.Instance.Login(ConnectToLoginServerReq.Login_Type._GUEST, deviceId, deviceId, OnConnectToLoginServerRes);
                break;
            case ConnectToLoginServerReq.Login_Type._ACCOUNT:
                // Missing stored credentials fall back to the device id, which matches what guest
                // login sends for both fields.
                var userName = PlayerPrefs.GetString("USER_NAME", deviceId);
                var password = PlayerPrefs.GetString("PASSWORD", deviceId);
                Singleton<LoginServerService>.Instance.Login(ConnectToLoginServerReq.Login_Type._ACCOUNT, userName, password, OnConnectToLoginServerRes);
                break;
            default:
                // With any other login type, no request is sent and the chain stops here.
                Debug.LogWarning("不支援的登入方式");
                break;
        }
    }

    private void OnConnectToLoginServerRes(ServerServiceEvent evt)
    {
        // Input comes back on with every reply; for SUCCESS, EnterGameServer turns it off again at
        // once.
        this.collider.enabled = true;
        if (evt.data != null && evt.data is ConnectToLoginServerRes)
        {
            var res = evt.data as ConnectToLoginServerRes;
            // The token is copied to the game server service before the result is checked,
            // whatever the result.
            Singleton<GameServerService>.Instance.Token = res.Token;
            Debug.Log(res.iResultValue.ToString());
            switch (res.iResultValue)
            {
                // _FAIL sends the same login request again at once, with no delay and no retry
                // limit.
                case Response_Result._FAIL:
                    Login();
                    break;
                case Response_Result.SUCCESS:
                    Singleton<GameServerService>.Instance.ServerUrl = res.m_strUri;
                    Debug.Log("GameServer Url=" + Singleton<GameServerService>.Instance.ServerUrl);
                    EnterGameServer();
                    break;
                // These results leave the chain and offer only a restart from the startup scene.
                case Response_Result._ACCOUNT_PASSWORD_WRONG:
                case Response_Result._GAME_VISION_NOT_MATCH:
                    ShowReloginDialog(ConstDataUtil.GetMessage((int)res.iResultValue));
                    break;
            }
        }
        else
        {
            Debug.Log("Error");
        }
    }

    private void ShowReloginDialog(string message)
    {
        var okParam = new ButtonParam
        {
            buttonText = ConstDataUtil.GetUIText(183),
            buttonCallback = ReloginBtnClickHandler
        };
        DNMTools.ShowMessage(new MessageBoxShower(message, okParam));
    }

    private void ReloginBtnClickHandler(GameObject go)
    {
        Singleton<UIManager>.Instance.LoadScene("1AppStartup");
    }

    #endregion

    #region game server

    private void EnterGameServer()
    {
        this.collider.enabled = false;
        var req = new EnterGameServerReq();
        // Login has already emptied the queue, so the Next call in the success reply goes straight
        // to CompleteHandler.
        ModuleBase<PlayerDataModule>.Instance.SendCommand(req, OnEnterGameServerRes);
        StatusLabel.text = ConstDataUtil.GetUIText(818);
    }

    private void OnEnterGameServerRes(ServerServiceEvent evt)
    {
        var res = evt.data as EnterGameServerRes;
        if (res != null)
        {
            // Only these two results continue; any other shows its message, puts Login back in the
            // queue and re-enables the touch screen so the player can tap to try again.
            if ((int)res.iResultValue == (int)Response_Result.GAME_SERVER_CHECK_SUCCESS
                || (int)res.iResultValue == (int)Response_Result.CREATE_PLAYER)
            {
                loginResult = res.iResultValue;
                Next();
            }
            else
            {
                DNMTools.ShowMessage((int)res.iResultValue);
                queue.Enqueue(this.Login);
                SwitchTouchScreenEnable(true);
            }
        }
        else
        {
            Debug.Log("Error");
            // A reply of the wrong type only restores input; the touch prompt stays hidden.
            this.collider.enabled = true;
        }
    }

    #endregion

    private void OnInheritanceClick(GameObject go)
    {
        Singleton<UIManager>.Instance.Popup(UIName.InheritAccount);
    }

    private void CreatePlayer()
    {
        // Looks up the tutorial row whose n_CONDITION_TYPE is 1 and n_VALUE_1 is 0 and starts its
        // teach board; with no such row, the flow only logs and ends here.
        var TEACH_ROW = ConstDataUtil.DataReader.GetRow<TEACH>((int)DN_EXPTABLE_ID.TEACH, new string[] { "n_CONDITION_TYPE", "n_VALUE_1" }, new object[] { 1, 0 });
        if (TEACH_ROW != null)
        {
            TutorialManager.Instance.StartTutorial(TEACH_ROW.s_TEACHBOARD, TutorialItem.Create(TEACH_ROW.n_ID));
        }
        else
        {
            Debug.Log("無法執行創角流程");
        }
    }

    private void RetreivePatchUrl()
    {
        Singleton<LoginServerService>.Instance.SendCommand(new RetreivePatchUrlReq(), RetrievePatchUrlHandler);
    }

    private void RetrievePatchUrlHandler(ServerServiceEvent evt)
    {
        // The reply is cast without a check; each URL is copied into Config before the asset
        // manager is pointed at Config.PatchURL.
        var res = (RetreivePatchUrlRes)evt.data;
        Config.BulletinURL = res.AnnounceUrl;
        Config.PATCH_IP = res.Url.Replace("https://", string.Empty);
        Config.TermsOfUseUrl = res.TermsOfUseUrl;
        Config.TermsOfStoreUrl = res.TermsOfStoreUrl;
        Config.ContanctUsUrl = res.ContanctUsUrl;
        Config.APP_STORE_URL = res.AppStoreUrl;
        Config.ANDROID_STORE_URL = res.AndroidStoreUrl;

        Debug.Log("Retrieve patch url=" + Config.PatchURL);

        Singleton<AssetManager>.Instance.ChangeUrl(Config.PatchURL);

        var termsOfUse = PlayerPrefs.GetInt(TERMS_OF_USE_CHECKED_NAME, 0) == 1;
        Debug.Log("TermsOfUse=" + termsOfUse);
        // Without the stored flag, the touch screen is re-enabled and the terms popup is given
        // Next as its argument; otherwise the chain moves on at once.
        if (!termsOfUse)
        {
            this.SwitchTouchScreenEnable(true);
            Singleton<UIManager>.Instance.Popup(UIName.TermsOfUse, new System.Action(this.Next), true);
        }
        else
        {
            this.Next();
        }
    }




    /// <summary>
    /// Region status codes compared with the status byte below; any other value gets the fallback
    /// text.
    /// </summary>
    enum ServerStatus
    {
        New = 1,
        Smooth = 2
    }
    /// <summary>
    /// Despite its name, it sets the label's text from the status (1, 2 or other) and leaves its
    /// color unchanged; a null label is skipped.
    /// </summary>
    private void ChangeServerRegionStatusLabelColor(UILabel label, byte status)
    {

        if (label == null)
        {
            return;
        }

        if (status == (byte)ServerStatus.New)
        {
            label.text = string.Format(ConstDataUtil.GetUIText(929));
        }
        else if (status == (byte)ServerStatus.Smooth)
        {
            label.text = ConstDataUtil.GetUIText(302);
        }
        else
        {
            label.text = ConstDataUtil.GetUIText(930);
        }
    }
}
