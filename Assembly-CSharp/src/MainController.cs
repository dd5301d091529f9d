/*
 * Runs the main lobby screen. OnShow builds the 3D lobby scene once, starts the banner carousel
 * and warns when the server's resource version differs from the local one. Show places the
 * selected party on the actor plate and hooks up the activity-quest button; CheckCreated stays
 * false until the actor has loaded. OnShowLater runs only after the tutorial is finished. On the
 * first show of each server day it chains a server sync, then the bulletin popup, then possibly
 * the attendance book. The banner can be folded aside, and its fold state is static, so it carries
 * over between shows.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using DivinaMProtocol;
using DivinaMProtocol.Achievement;
using DivinaMProtocol.Common;
using DivinaMProtocol.Gacha;
using DivinaMProtocol.Territory;

public class MainController : UIViewContainer
{
#region 上方Banner
    [SerializeField]
    private UIView bannerPanel;
    [SerializeField]
    private GameObject bannerOffsetPanel;
    [SerializeField]
    private UIImageBanner banner;
    [SerializeField]
    private GameObject switchFoldBtn;
    [SerializeField]
    private GameObject bannerEventListener;

    /// <summary>
    /// Cached banner list from the server; null means it has never been fetched, and an empty list
    /// means nothing is shown.
    /// </summary>
    private List<BannerInfo> bannerInfos;
    private DateTime lastGetDataTime;
    private bool switchingFold = false;
    /// <summary>
    /// Horizontal drag accumulated since the last press or page flip; it is compared against ±100
    /// in OnDragBanner.
    /// </summary>
    private float totalDragX = 0;
    private static Quaternion SwitchBtnRotation_Unfold = Quaternion.Euler(new Vector3(0, 0, 180));
    private static Quaternion SwitchBtnRotation_Fold = Quaternion.Euler(new Vector3(0, 0, 0));

    /// <summary>
    /// Static, so the fold choice persists across hides and shows and is reapplied by
    /// setFold(Folded) each time the banner is shown.
    /// </summary>
    private static bool Folded = false;
    /// <summary>
    /// Folded target is originOffsetX + 292; for example, an origin of -300 slides to -8.
    /// </summary>
    private static float FoldDx = 292f;

    /// <summary>
    /// -1 marks "not captured yet"; the panel's starting x is read once, on the first show, and
    /// reused as the unfolded position.
    /// </summary>
    private float originOffsetX = -1f;

    /// <summary>
    /// Checked by the asynchronous server callback so a late reply does not show the banner after
    /// OnHide.
    /// </summary>
    private bool bannerShowing = false;

    private void OnShow__Banner()
    {
        bannerShowing = true;
        // Kept invisible until BannerLoadedHandler fades it in after the images load.
        bannerPanel.IsVisible = false;

        if (originOffsetX == -1f)
        {
            originOffsetX = bannerOffsetPanel.transform.localPosition.x;
        }

        GetDataThenShow();
    }

    private void OnHide__Banner()
    {
        bannerShowing = false;
        // Removes exactly the handlers that showBanner adds, so showing again does not stack
        // duplicate subscriptions.
        UIEventListener.Get(bannerEventListener).onDrag -= OnDragBanner;
        UIEventListener.Get(bannerEventListener).onPress -= OnPressBanner;
        UIEventListener.Get(bannerEventListener).onClick -= OnClickBanner;
        UIEventListener.Get(switchFoldBtn).onClick -= OnClickSwitch;

        banner.Hide(true, null);
    } 

    /// <summary>
    /// 如果資料有有效時間, 排成時間到期的話, 要可以重新拿新的banner來使用
    /// </summary>
    private void GetDataThenShow()
    {
        // Refetch when nothing is cached or the cache is an hour old or more; for example, data
        // fetched 59 minutes ago is reused, and at 60 minutes it is requested again.
        bool needGetData = false;
        if (bannerInfos == null)
        {
            needGetData = true;
        }
        if (!needGetData)
        {
            if (DateTime.Now.Subtract(lastGetDataTime).TotalHours >= 1)
            {
                needGetData = true;
            }
        }

        // Subscribes the input handlers only when there is something to show, then reapplies the
        // stored fold state.
        Action showBanner = delegate()
        {
            UIEventListener.Get(bannerEventListener).onDrag += OnDragBanner;
            UIEventListener.Get(bannerEventListener).onPress += OnPressBanner;
            UIEventListener.Get(bannerEventListener).onClick += OnClickBanner;
            UIEventListener.Get(switchFoldBtn).onClick += OnClickSwitch;

            banner.Show(bannerInfos, BannerLoadedHandler, true);
            setFold(Folded);
        };

        if (needGetData)
        {
            Action<ServerServiceEvent> MyCallback = delegate(ServerServiceEvent evt) {
                // On a server error, the cache and its timestamp are left unchanged and nothing is
                // shown.
                if (evt.errorMessage != null)
                {
                    return;
                }
                var response = evt.data as GetBannerInfoRes;
                bannerInfos = response.bannerInfoList;
                lastGetDataTime = DateTime.Now;

                // The reply can arrive after this object is destroyed or hidden, so the cache is
                // updated but nothing is shown.
                if (!this.gameObject || !bannerShowing)
                {
                    return;
                }

                // An empty list is cached as a valid result, so no new request is sent for an hour
                // and no banner appears.
                if (this.bannerInfos.Count == 0)
                {
                    return;
                }
                showBanner();
            };
            Singleton<GameServerService>.Instance.SendCommand(new GetBannerInfoReq(), MyCallback, false);
        }
        else
        {
            if (bannerInfos.Count > 0)
            {
                showBanner();
            }
        }
    }

    private void BannerLoadedHandler(UIView target)
    {
        this.bannerPanel.IsVisible = true;
        // Fades alpha from 0 to 1 over 0.2 s; Sample(0) applies the starting alpha at once, so the
        // panel does not appear fully opaque for a frame.
        TweenAlpha ta = TweenAlpha.Begin(this.bannerPanel.gameObject, 0.2f, 1f);
        ta.from = 0f;
        ta.method = UITweener.Method.EaseIn;
        ta.Sample(0f, false);
    }

    private void OnPressBanner(GameObject go, bool press)
    {
        // Fires on both press and release, so each gesture starts counting from zero.
        totalDragX = 0f;
    }

    private void OnDragBanner(GameObject go, Vector2 delta)
    {
        // Input made while the carousel is still animating is discarded instead of queued.
        if (banner.IsMoving)
        {
            totalDragX = 0f;
            return;
        }

        totalDragX += delta.x;
        // For example, drag deltas of 40, 40 and 30 give 110, so the carousel goes back one image
        // and the count restarts.
        if (totalDragX > 100)
        {
            banner.Last();
            totalDragX = 0f;
        }
        else if (totalDragX < -100)
        {
            banner.Next();
            totalDragX = 0f;
        }
    }

    private void OnClickBanner(GameObject go)
    {
        int idx = banner.getImageIdx();
        UIImageBannerRenderer render = banner.getImageObj(idx);
        BannerInfo info = render.bannerInfo;
        Debug.Log("click banner : " + idx);
        // For OPENURL banners Val holds the link; for every other type Val must be an integer page
        // id.
        if (info.Type == (int)BannerUtility.BannerType.OPENURL)
        {
            // 開啟外部網頁
            Application.OpenURL(info.Val);
        }
        else
        {
            // RSV 是轉換NO
            int number = -1;
            if (int.TryParse(info.Val, out number))
            {
                // The integer is cast straight to a UIName and opened as a page.
                UIName next = (UIName)Enum.ToObject(typeof(UIName), number);
                if (next == UIName.Transaction)
                {
                    //不進交易之前先戳server檢查是否可進交易
                    GetTransactableListReq req = new GetTransactableListReq();
                    // The transaction page opens only from the reply handler, after the server has
                    // refreshed the transactable list.
                    Singleton<GameServerService>.Instance.SendCommand(req, OnGetTransactableListHandler, false);
                }
                else
                {
                    Singleton<UIManager>.Instance.OpenNextPage(next, null);
                }
            }
            else
            {
                Debug.LogWarning("banner 點擊資料填錯：" + info.Val);
            }
        }
    }

    private void OnGetTransactableListHandler(ServerServiceEvent evt)
    {
        // Relies on TerritoryModule state updated by the reply; when the check fails, the player
        // gets UI text 911 and no page opens.
        if (!ModuleBase<TerritoryModule>.Instance.CheckTransactableList())
        {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(911));
            return;
        }

        Singleton<UIManager>.Instance.OpenNextPage(UIName.Transaction, null);
    }

    private void OnClickSwitch(GameObject go)
    {
        setFold(!Folded);
    }

    private void setFold(bool fold)
    {
        // Calls made during a 0.3 s fold tween are ignored, so Folded changes only when no tween
        // is running.
        if (switchingFold) { return; }
        switchingFold = true;
        Folded = fold;

        // Auto-scrolling is paused for the slide in both directions; only the unfold end callback
        // resumes it.
        banner.PauseBanner();
        if (Folded)
        {
            EventDelegate.Callback CallEnd = delegate { 
                switchingFold = false;
                banner.PauseBanner();
            };

            switchFoldBtn.transform.localRotation = SwitchBtnRotation_Fold;
            // Ease-in slide to the folded offset; when it ends, the banner is paused again and the
            // guard is cleared.
            TweenX tx = TweenX.Begin(this.bannerOffsetPanel, 0.3f, originOffsetX + FoldDx);
            tx.RemoveOnFinished();
            tx.method = UITweener.Method.EaseIn;
            EventDelegate.Add(tx.onFinished, CallEnd, true);
        }
        else
        {
            EventDelegate.Callback CallEnd = delegate { 
                switchingFold = false;
                banner.PlayBanner();
            };

            // On unfold the carousel resets to the first image before sliding back to the original
            // offset and resuming play.
            banner.MoveToFirst();
            switchFoldBtn.transform.localRotation = SwitchBtnRotation_Unfold;
            TweenX tx = TweenX.Begin(this.bannerOffsetPanel, 0.3f, originOffsetX);
            tx.RemoveOnFinished();
            tx.method = UITweener.Method.EaseOut;
            EventDelegate.Add(tx.onFinished, CallEnd, true);
        }
    }

#endregion


#region 角色秀出來的地方

    
    public UICarouselController Menu;
    public ActorPlateController ActorPlate;
    public GameObject Group;
    private const string SCENE_UI_NAME = "MainScene";
    private const string PLATE_NAME = "DS_LOBBY_001_I";
	public GameObject ButtonActivityQuest;
	private bool isActorLoaded;

	private GameObject scene3D;

#endregion

    /// <summary>
    /// Closes the actor plate if it is open; the plate is shown again by Show.
    /// </summary>
    protected override void OnReset()
    {
        if (ActorPlate.IsOpened)
        {
            ActorPlate.Hide(true, null);
        }
    }

    public override string Title
    {
        get
        {
            return this.gameObject.name;
        }
    }

    public override bool CheckCreated()
    {
        // The view counts as created only after ShowActorEndHandler reports that the party actors
        // have finished loading.
        return base.CheckCreated() && isActorLoaded;
    }

    public override void Show(object data = null, Action<UIView> callback = null, bool useTransition = true)
    {
        // Reset before base.Show so CheckCreated reports false until this show's actors are
        // loaded.
        isActorLoaded = false;
        base.Show(data, callback, useTransition);

        this.ActorPlate.Show(ModuleBase<PartyModule>.Instance.SelectedParty, ShowActorEndHandler, true);

        // 每次回到Main，都更新助戰資料
        ModuleBase<AssistModule>.Instance.UpdateAssistBattleList();

        NGUITools.SetActive(ButtonActivityQuest.gameObject, true);		
		// This subscription and the module event below are paired with removals in OnHide, so each
		// show adds one handler.
		UIEventListener.Get(ButtonActivityQuest.gameObject).onClick += OnActivityQuestClick;

        //訂閱活動任务列表更新状态
        ModuleBase<ActivityQuestModule>.Instance.OnActivityQuestListChange += UpdateActivityQuestListNotifyMark;
    }

    public ModuleNotifyMark ActivityQuestNotifyMark;

    //更新活动任务数量
    public void UpdateActivityQuestListNotifyMark()
    {
        if (ActivityQuestNotifyMark != null)
        {
            ActivityQuestNotifyMark.UpdateCount();
        }
    }

    protected override void OnShowLater()
    {
        // Skipped while a tutorial is running or until tutorial 13 is complete, so none of these
        // popups interrupt it.
        if (ModuleBase<Galnevia.Tutorial.TutorialModule>.Instance.IsRunning || 
        	!ModuleBase<Galnevia.Tutorial.TutorialModule>.Instance.CheckTutorialIsComplete(13))
        {
            return;
        }

        if (ModuleBase<BranchModule>.Instance.NewBranchOpen)
        {
            Singleton<UIManager>.Instance.Popup(UIName.BranchMessage, null, true, false, false);
            // Subscribes for the popup's hide; HideBranchMessageEndHandler filters for the
            // BranchMessage view.
            Singleton<UIManager>.Instance.HideEndEvent += HideBranchMessageEndHandler;
        }


        var now = ServerTime.Date;
        var last = ModuleBase<PlayerDataModule>.Instance.LocalData.LastShowMainTime;

        // Compares calendar day only, so the sync and bulletin chain runs once per server day; the
        // stored time is updated before the coroutine starts, so later shows that day skip it.
        if (now.Year != last.Year || now.Month != last.Month || now.Day != last.Day )
        {
            ModuleBase<PlayerDataModule>.Instance.LocalData.LastShowMainTime = now;
            StartCoroutine(SyncServerRequest());
        }
    }

    private System.Collections.IEnumerator SyncServerRequest()
    {
        // 暫時不要開放點擊畫面
        UIHelper.UseClick = false;

        // These two requests are queued and sent together as one batch, while the achievement list
        // goes as a separate command.
        Singleton<GameServerService>.Instance.AddTemparoryCommand(new ServerTimeSyncReq(), null, true);
        Singleton<GameServerService>.Instance.AddTemparoryCommand(new UpdateMyLastLoginTimeReq(), null, true);
        Singleton<GameServerService>.Instance.SendAllTemparoryRequest();

        Singleton<GameServerService>.Instance.SendCommand(new AchievementListReq(), null, false);

        // 等待Server要求完成
        while (Singleton<GameServerService>.Instance.IsRunning)
        {
            yield return 1;
        }

        // 代表把所有necessary的command都做完了
        UIHelper.UseClick = true;

        // 開啟首頁布告欄
        Singleton<UIManager>.Instance.Popup(UIName.Bulletin, null, false, false, false);
        Singleton<UIManager>.Instance.HideEndEvent += HideEndHandler;
    }

    private void HideEndHandler(UIView view)
    {
        // HideEndEvent fires for every hidden view, so only the bulletin's hide continues the
        // chain, and the handler then unsubscribes so it runs once.
        UIManager.UIViewInfo info = Singleton<UIManager>.Instance.FindViewInfo(view);
        if (info == null || info.Name != UIName.Bulletin)
        {
            return;
        }
        Singleton<UIManager>.Instance.HideEndEvent -= HideEndHandler;

        CheckAttendanceBook();
    }

    private void CheckAttendanceBook()
    {
        bool isNewComer = false;

        // A player counts as a newcomer if either newcomer reward was already achieved, or if any
        // new-comer reward below is still Available or CanGet.
        if (ModuleBase<AchievementModule>.Instance.HasAchievedReward(
                new AchievementType[] { AchievementType.NEWCOMER_1, AchievementType.FESTIVAL_NEWCOMER_1 }))
        {
            isNewComer = true;
        }

        List<ACHIEVEMENT> achieveData = ModuleBase<AchievementModule>.Instance.GetAchievemetByDisplayType(DisplayType.NewComeReward);

        if(achieveData == null || achieveData.Count <= 0){
            Debug.LogWarning("achieveData is Empty!!");
        }

        // 如果第一個任務為進行中則代表前面全部領完
        foreach (ACHIEVEMENT data in achieveData) {
            AchievementUtility.AchievementStatus status = ModuleBase<AchievementModule>.Instance.GetAchievementStatus(data);
            if (status == AchievementUtility.AchievementStatus.Available || status == AchievementUtility.AchievementStatus.CanGet)
            {
                // Records that an unfinished new-comer attendance book is in progress; the loop
                // stops at the first such entry.
                ModuleBase<PlayerDataModule>.Instance.LocalData.nowNewComerAttendBook = true;
                isNewComer = true;
                break;
            }
        }

        if (isNewComer){
            Singleton<UIManager>.Instance.Popup(UIName.AttendanceBook, true, false, false, false);
        }
    }

    protected override void OnHide()
    {
        DNMTools.StopVoice();
        base.OnHide();

        // Unsubscribes the banner input handlers and hides the carousel.
        OnHide__Banner();

		UIEventListener.Get(ButtonActivityQuest.gameObject).onClick -= OnActivityQuestClick;

        //关闭监听活动任务数量更新
        ModuleBase<ActivityQuestModule>.Instance.OnActivityQuestListChange -= UpdateActivityQuestListNotifyMark;
    }

    private void PatchConfirmHandler(GameObject go)
    {
        // Reloads the startup scene so that the resource update can run.
        DNMTools.LoadLevel("1AppStartup", false);
    }

    protected override void OnShow(object info)
    {
        // The 3D lobby scene is instantiated under Group only once and kept for later shows; the
        // actor plate is the child found by PLATE_NAME.
        if (scene3D == null)
        {
            var go = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(
                AssetHelper.GetUI(SCENE_UI_NAME), true, false);
            if (go != null)
            {
                scene3D = DNMTools.ClonePrefabToParent(go, Group);

                if (scene3D != null)
                {
                    ActorPlate.Plate = scene3D.FindInChild(PLATE_NAME);
                }
            }
        }

        OnShow__Banner();

        // On a version mismatch, a message offers a button (UI text 183) that restarts through
        // PatchConfirmHandler.
        if (Singleton<GameServerService>.Instance.ServerResourcesVersion != Singleton<AssetManager>.Instance.NowVersion)
        {
            ButtonParam buttonparam = new ButtonParam();
            buttonparam.buttonText = ConstDataUtil.GetUIText(183);
            buttonparam.buttonCallback = PatchConfirmHandler;

            DNMTools.ShowMessage(new MessageBoxShower(ConstDataUtil.GetUIText(357), new ButtonParam[] { buttonparam }), false, true);

            Debug.Log("Server上版號="+Singleton<GameServerService>.Instance.ServerResourcesVersion
                +", 目前版號="+Singleton<AssetManager>.Instance.NowVersion);

        }
    }

    private void ShowActorEndHandler(UIView view)
    {
        this.isActorLoaded = true;
    }

    private void OnActivityQuestClick(GameObject go)
    {        
        // Refreshes the activity list first, then chooses between a message and the page once the
        // result arrives.
        ModuleBase<ActivityQuestModule>.Instance.UpdateActivityQuestList(OnActivityQuestListResult);
    }

    private void OnActivityQuestListResult() {
        if (!ModuleBase<ActivityQuestModule>.Instance.IsAnyActiveActivity())
        {
            DNMTools.ShowMessage("No any activityQuect", "Confirm", null, false);
        }
        else {
            Singleton<UIManager>.Instance.OpenNewPage(UIName.ActivityQuest,null,true);
        }
        
    }


    private void HideBranchMessageEndHandler(UIView view)
    {
        UIManager.UIViewInfo info = Singleton<UIManager>.Instance.FindViewInfo(view);
        if (info == null || info.Name != UIName.BranchMessage)
        {
            return;
        }
        Singleton<UIManager>.Instance.HideEndEvent -= HideBranchMessageEndHandler;
        // Cleared so the new-branch popup is not shown again on later visits.
        ModuleBase<BranchModule>.Instance.NewBranchOpen = false;

        BranchMessage branchMessage = view as BranchMessage;
        // Opens the branch list only when the closed BranchMessage asked for it.
        if (branchMessage != null && branchMessage.ShowBranchList)
        {
            Singleton<UIManager>.Instance.OpenNewPage(UIName.BranchList, true, true);
        }
    }
}
