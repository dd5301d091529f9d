/*
 * Lists the available draw events in a selector and rebuilds the panel for whichever one is
 * selected. A selection runs LoadGachaData, which asks the server for the event's settings;
 * RetrieveGachaSetting then asks GachaModule for the draw record, and GetGachaRecordHandler starts
 * ResetLayout and calls UpdateInfo to fill the banner, message, buy buttons, guarantee text and
 * preview cards. The buy buttons check bag capacity and diamonds, then open a store confirmation
 * whose handler sends a GachaReq. A successful reply plays the effect, and when the effect ends
 * the result popup opens and the event is reloaded. currentInfo, currentSetting and
 * m_bUseGachaCoupon are written while loading and read by the click and request handlers.
 */
using System.Collections;
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Gacha;
using UnityEngine;

/// <summary>
/// Draw screen: loads the selected event's settings and record, sets the buy buttons from the
/// currency or coupons held, and runs the draw request, effect and result popup.
/// </summary>
public class GachaPanelController : UIViewContainer
{
    /// <summary>
    /// Sprite names for the currency icon on the buy buttons; UpdateInfo picks one per coin type.
    /// </summary>
    const string ICON_DIAMOND = "U_MAIN_025_FUN_02";
    const string ICON_FP = "U_MAIN_025_FUN_03";
    const string ICON_CP = "U_MAIN_043_01_02_02";

    /// <summary>
    /// Normal sprites for the single-draw button, one per coin type.
    /// </summary>
    const string ONE_BUTTON_DIAMOND = "U_MAIN_020_GACHA_1_1";
    const string ONE_BUTTON_FP = "U_MAIN_020_GACHA_2_1";
    const string ONE_BUTTON_CP = "U_MAIN_020_GACHA_3_1";

    /// <summary>
    /// Normal sprites for the multi-draw button, one per coin type.
    /// </summary>
    const string MULTI_BUTTON_DIAMOND = "U_MAIN_020_GACHA_1_2";
    const string MULTI_BUTTON_FP = "U_MAIN_020_GACHA_2_2";
    const string MULTI_BUTTON_CP = "U_MAIN_020_GACHA_3_2";

    /// <summary>
    /// Loaded into GachaCouponTexture when coupons take the place of the diamond icon on the
    /// single-draw button.
    /// </summary>
    const string GACHA_COUPON_ICON_NAME = "ICON_ITEM_118"; // 抽蛋券icon

    public UITable viewTable;
    public GameObject bannerView;
    public UIItemList gachaTypeSelector;
    public UIButton buyOneBtn;
    public UIButton buyMultiBtn;
    public UISprite buyOneBtnIcon;
    public UISprite buyMultiBtnIcon;
    public DNMText probabilityField;
    public GachaPreviewController previewGacha;
    public GameObject gachaPreviewGroup;
    public UIListBase gachaRecordList;
    public GameObject gachaRecordTitle;
    public GameObject MessageGroup;
    public UILabel messageField;
    public UIImageBanner banner;
    public UILabel buyOneLabel;
    public UILabel buyMultiLabel;
    public UILabel buyOneTimesLabel;
    public UILabel buyMultiTimesLabel;
    public GameObject feverPointView;
    public GachaEffectController gachaEffect;
    public GachaResultListController gachaResultList;
    public GachaResultListController gachaResultListOneItem;
    public GachaCardResultListController gachaCardResultList;
    public GachaCardResultListController gachaCardResultListOneItem;
    public UIButton nextTypeBtn;
    public UIButton prevTypeBtn;
    public UIGridList previewDataList;
    public UIButton nextPreviewBtn;
    public UIButton prevPreivewBtn;
    public UITextureLoader welcomeImage;
    public UIView gachaInfoView;
    public DNMScrollbar gachaInfoScrollBar;
    public GameObject mainView;
    public GameObject subtitle;
    public NotifyMark BuyOneNotifyMark;
    public UITexture GachaCouponTexture;

    /// <summary>
    /// Local position of gachaInfoView, captured in Awake before any scrolling; LoadGachaData puts
    /// the view back here for each event.
    /// </summary>
    private Vector3 OriginalPos;

    public override string Title
    {
        get { return ConstDataUtil.GetUIText(658); }
    }

    /// <summary>
    /// Set true by UpdateGachaInfoHandler whatever the reply holds; Show resets it to false.
    /// </summary>
    private bool isUpdated;
    /// <summary>
    /// Event currently selected in gachaTypeSelector; UpdateInfo, the buy handlers and the request
    /// builders all read it, so it must be set before any of them run.
    /// </summary>
    private GachaActivityItem currentInfo;
    /// <summary>
    /// Server settings for currentInfo, or null when the settings request failed; in that case
    /// UpdateInfo hides the banner and message.
    /// </summary>
    private GachaSetting currentSetting;

    /// <summary>
    /// Width of the single-draw icon at Awake; both icons are scaled back to it after their sprites
    /// change.
    /// </summary>
    private int defaultIconWidth;
    /// <summary>
    /// Fetched with GetComponent and so may be null; UpdateInfo checks for null before using either
    /// controller.
    /// </summary>
    private ColorController buyOneColorController;
    private ColorController buyMultiColorController;
    private bool isGalleryUpdated;
    /// <summary>
    /// Decided in UpdateInfo from the coupons held at that moment, then read at click time by
    /// BuyOneBtnClickHandler and GachaOneMessageHandler.
    /// </summary>
    bool m_bUseGachaCoupon; // 是否使用抽蛋券

    /// <summary>
    /// Wires the selector, preview list and buttons once; the selection handler that loads events
    /// is added in OnShow and removed in OnHideLater, not here.
    /// </summary>
    protected override void Awake()
    {
        // Both a scroll position change and a new data provider can move the selector's ends, so
        // the arrows are re-evaluated on each.
        gachaTypeSelector.PositionChangedEvent += UpdateButtons;
        gachaTypeSelector.OnDataProviderChaged += UpdateButtons;

        previewDataList.OnSelectionChanged += PreviewGachaChangedHandler;

        EventDelegate.Add(buyOneBtn.onClick, BuyOneBtnClickHandler);
        EventDelegate.Add(buyMultiBtn.onClick, BuyMultiBtnHandler);
        EventDelegate.Add(nextTypeBtn.onClick, NextTypeBtnClickHandler);
        EventDelegate.Add(prevTypeBtn.onClick, PrevTypeBtnClickHandler);
        EventDelegate.Add(nextPreviewBtn.onClick, NextPreviewBtnClickHandler);
        EventDelegate.Add(prevPreivewBtn.onClick, PrevPreviewBtnClickHandler);

        OriginalPos = gachaInfoView.transform.localPosition;

        defaultIconWidth = buyOneBtnIcon.width;

        buyOneColorController = buyOneBtn.GetComponent<ColorController>();
        buyMultiColorController = buyMultiBtn.GetComponent<ColorController>();

        gachaInfoScrollBar.gameObject.SetActive(true);

        base.Awake();
    }

    /// <summary>
    /// A swipe to the left moves to the next preview card, just like the next button.
    /// </summary>
    void OnSlideLeft()
    {
        NextPreviewBtnClickHandler();
    }

    void OnSlideRight()
    {
        PrevPreviewBtnClickHandler();
    }

    /// <summary>
    /// Moving the selector changes its selection, which runs GachaTypeChangedHandler while that
    /// handler is subscribed.
    /// </summary>
    void NextTypeBtnClickHandler()
    {
        gachaTypeSelector.MoveToNext();
    }

    void PrevTypeBtnClickHandler()
    {
        gachaTypeSelector.MoveToPrevious();
    }

    void NextPreviewBtnClickHandler()
    {
        // On the last card the index equals the count, so nothing happens and no load handler is
        // subscribed.
        int index = previewDataList.SelectedIndex + 1;
        if (index < previewDataList.DataProvider.Count)
        {
            // Subscribed before the selection changes so the voice plays once the new preview
            // finishes loading; the handler removes itself after one call.
            previewGacha.LoadCompleteEvent += PreviewLoadEndHandler;
            previewDataList.SelectedIndex = index;
        }
    }

    void PrevPreviewBtnClickHandler()
    {
        // On the first card the index becomes -1, so nothing happens.
        int index = previewDataList.SelectedIndex - 1;
        if (index >= 0)
        {
            previewGacha.LoadCompleteEvent += PreviewLoadEndHandler;
            previewDataList.SelectedIndex = index;
        }
    }

    /// <summary>
    /// Runs when the preview selection changes; it stops the previous card's voice before the new
    /// selected item is given to the preview.
    /// </summary>
    void PreviewGachaChangedHandler()
    {
        DNMTools.StopVoice();
        previewGacha.Data = previewDataList.SelectedItem;
    }

    /// <summary>
    /// Stops any preview voice before the next event is loaded.
    /// </summary>
    private void GachaTypeChangedHandler()
    {
        DNMTools.StopVoice();
        LoadGachaData();
    }

    /// <summary>
    /// Also called from OnGachaEffectFinished, so after a draw the whole event is fetched again.
    /// </summary>
    private void LoadGachaData()
    {
        // The loading screen stays open until RetrieveGachaSetting or GetGachaRecordHandler closes
        // it.
        Singleton<UIManager>.Instance.Open(UIName.Loading);

        // Kept hidden until ResetLayout shows it again once the layout has settled.
        gachaInfoView.Hide();

        SpringPanel sp = gachaInfoView.GetComponent<SpringPanel>();
        if (sp != null)
        {
            // Disabled so a running spring cannot pull the view off the position restored below.
            sp.enabled = false;
        }
        // Stop the spring and reset position and clip offset so each event opens scrolled to the
        // top.
        gachaInfoView.transform.localPosition = OriginalPos;
        gachaInfoView.Panel.clipOffset = Vector2.zero;

        // The cast assumes every selector item is a GachaActivityItem.
        currentInfo = (GachaActivityItem)gachaTypeSelector.SelectedItem;

        // The subtitle, banner and welcome image are cleared so the previous event's art does not
        // stay on screen while the new one loads.
        subtitle.SetActive(false);

        HideBanner();
        welcomeImage.UnloadAndStop();

        Singleton<GameServerService>.Instance.SendCommand(new GetGachaSettingReq
        {
            activityID = currentInfo.ActivityID,
        }, RetrieveGachaSetting, false);
    }

    /// <summary>
    /// Only data of type GetGachaSettingRes counts as success; null or any other data takes the
    /// fallback branch.
    /// </summary>
    private void RetrieveGachaSetting(ServerServiceEvent evt)
    {
        Singleton<UIManager>.Instance.Close(UIName.Loading);
        if (evt.data != null && evt.data is GetGachaSettingRes)
        {
            GetGachaSettingRes res = (GetGachaSettingRes)evt.data;
            currentSetting = res.gachaSetting;

            //取得抽蛋紀錄
            Singleton<UIManager>.Instance.Open(UIName.Loading);
            // On success the layout and info are built only after the record arrives; this reopens
            // the loading screen that was just closed.
            ModuleBase<GachaModule>.Instance.CommandGetGachaRecords(currentInfo.DataRef.n_GROUPID, GetGachaRecordHandler);
        }
        else
        {
            // The record from the previous event is cleared, since no record is requested on
            // failure.
            gachaRecordList.DataProvider = null;

            currentSetting = null;

            // On failure the local table data still fills the buttons and preview.
            StartCoroutine(ResetLayout());

            UpdateInfo();
        }
    }

    /// <summary>
    /// Runs until its first yield as soon as it is started and then returns; the caller's
    /// UpdateInfo runs next, so the table is repositioned only after the new content is in place.
    /// </summary>
    IEnumerator ResetLayout()
    {
        gachaInfoView.IsVisible = false;

        gachaInfoView.gameObject.SetActive(true);
        previewGacha.HideActor();

        // 下一張畫面更新時再操作layout, 避免抖動
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // Reposition measures the children as they are after UpdateInfo, two frames after the view
        // was activated.
        viewTable.Reposition();

        yield return new WaitForEndOfFrame();
        // The actor is shown again only after the layout has moved, one frame after Reposition.
        previewGacha.ShowActor();
        UpdatePreviewBtn();
        gachaInfoView.IsVisible = true;
        gachaInfoView.Show();
    }

    /// <summary>
    /// Sends two requests whose replies only set readiness flags; the panel reports itself created
    /// only once both have come back.
    /// </summary>
    public override void Show(object data = null, System.Action<UIView> callback = null, bool useTransition = true)
    {
        base.Show(data, callback, useTransition);

        // CheckCreated stays false until both the info reply and the gallery data have come back.
        isUpdated = false;
        // The reply content is not read; only its arrival is recorded.
        Singleton<GameServerService>.Instance.SendCommand(new GetGachaInfoReq
        {
            version = ModuleBase<GachaModule>.Instance.NowVersion,
        }, UpdateGachaInfoHandler, false);

        isGalleryUpdated = false;

        // 抽到新的進入圖鑑(currentPageIndex)後, 能夠跳到相對的圖鑑區域
        ModuleBase<GalleryModule>.Instance.GetGalleryDataFromServer(GetGalleryDataFromServerHandler);
    }

    void UpdateGachaInfoHandler(ServerServiceEvent evt)
    {
        isUpdated = true;
    }

    void GetGalleryDataFromServerHandler()
    {
        isGalleryUpdated = true;
    }

    /// <summary>
    /// The next arrow turns off at the last event and the previous arrow at the first.
    /// </summary>
    private void UpdateButtons()
    {
        nextTypeBtn.isEnabled = !gachaTypeSelector.IsEnd;
        prevTypeBtn.isEnabled = !gachaTypeSelector.IsTop;
    }

    /// <summary>
    /// The base check plus both reply flags from Show must all hold.
    /// </summary>
    public override bool CheckCreated()
    {
        return base.CheckCreated() && isUpdated && isGalleryUpdated;
    }

    protected override void OnShow(object info)
    {
        // Selecting index 0 here runs before the handler is added, so the first load happens once,
        // through the direct call below.
        gachaTypeSelector.DataProvider = ModuleBase<GachaModule>.Instance.AvaiableGachaList;

        // With no events the whole view table is hidden and no settings request is made.
        if (gachaTypeSelector.DataProvider != null && gachaTypeSelector.DataProvider.Count > 0)
        {
            NGUITools.SetActive(viewTable.gameObject, true, false);
            gachaTypeSelector.SelectedIndex = 0;
        }
        else
        {
            NGUITools.SetActive(viewTable.gameObject, false, false);
        }

        // The selector is invalidated and refreshed so it draws the list just assigned.
        gachaTypeSelector.Invalidate(true);
        gachaTypeSelector.Refresh(true);

        gachaTypeSelector.OnSelectionChanged += GachaTypeChangedHandler;

        // Ask for the first event's settings right away, since the selection set above raised no
        // event.
        if (gachaTypeSelector.DataProvider != null && gachaTypeSelector.DataProvider.Count > 0)
        {
            GachaTypeChangedHandler();
        }

        // The effect may be null in the scene, so it is checked before hiding.
        if (gachaEffect != null)
        {
            gachaEffect.Hide(true);
        }

        UpdateButtons();
    }

    /// <summary>
    /// Needs currentInfo set; it fills every per-event part of the panel from currentSetting, the
    /// event's table row and the player's currencies and coupons.
    /// </summary>
    private void UpdateInfo()
    {
        if (currentSetting != null) // 顯示server提供訊息
        {
            // The banner appears only when the server sent at least one image URL.
            if ((currentSetting.imageURLs != null) && (currentSetting.imageURLs.Count > 0))
            {
                ShowBanner(currentSetting.imageURLs);
            }
            else
            {
                HideBanner();
            }
            ShowMessage(currentSetting.message);
        }
        else // 使用local表單設定
        {
            ShowMessage(string.Empty);
            HideBanner();
        }

        int haveTimes = 0;
        string buyOneBtnIconSprite = null;
        string buyOneBtnNormalSprite = null;
        string buyMultiBtnNormalSprite = null;

        // Each call starts from the default look (sprite icon shown, coupon texture and badge
        // hidden); only the coupon branch below changes it.
        NGUITools.SetActive(buyOneBtnIcon.gameObject, true);
        NGUITools.SetActive(GachaCouponTexture.gameObject, false);
        NGUITools.SetActive(BuyOneNotifyMark.gameObject, false);

        // Reset on every call so coupons found for a previous event do not carry over to this one.
        m_bUseGachaCoupon = false;
        switch (currentInfo.CoinType)
        {
            case GachaCoinType.Diamond:

                // 抽單抽時,先計算是否有可抽的抽蛋券
                int gachaCouponNum = 0;
                // Coupons count only for events with n_OMELET above zero; then a single draw
                // spends one coupon instead of diamonds.
                if (currentInfo.DataRef.n_OMELET > 0)
                {
                    gachaCouponNum = ModuleBase<ItemModule>.Instance.GetItemNumByType(ItemType.GachaCoupon);
                    m_bUseGachaCoupon = (gachaCouponNum > 0);
                }

                if (m_bUseGachaCoupon)
                {
                    // The fever point view shows only when the TUM_OMELET setting is above zero.
                    NGUITools.SetActive(feverPointView, (ConstDataUtil.GetIVariable("TUM_OMELET") > 0), false);
                    // haveTimes is a coupon count in this branch, diamonds or points in the
                    // others.
                    haveTimes = gachaCouponNum;

                    // On the single-draw button the coupon texture replaces the sprite icon, while
                    // the multi-draw button keeps the diamond icon.
                    NGUITools.SetActive(buyOneBtnIcon.gameObject, false);
                    NGUITools.SetActive(GachaCouponTexture.gameObject, true);

                    UITextureLoader gachaCouponTexLoader = GachaCouponTexture.GetComponent<UITextureLoader>();
                    if (gachaCouponTexLoader)
                    {
                        gachaCouponTexLoader.Load(AssetHelper.GetIconPath(GACHA_COUPON_ICON_NAME));
                    }

                    buyMultiBtnIcon.spriteName = ICON_DIAMOND;
                    buyOneBtnNormalSprite = ONE_BUTTON_DIAMOND;
                    buyMultiBtnNormalSprite = MULTI_BUTTON_DIAMOND;

                    // The badge on the single-draw button shows how many coupons are held.
                    NGUITools.SetActive(BuyOneNotifyMark.gameObject, true);
                    BuyOneNotifyMark.Show(gachaCouponNum);
                }
                else
                {
                    // Without coupons, diamond events always show the fever point view.
                    NGUITools.SetActive(feverPointView, true, false);
                    haveTimes = ModuleBase<PlayerDataModule>.Instance.TotalDiamond;

                    buyOneBtnIcon.spriteName = ICON_DIAMOND;
                    buyMultiBtnIcon.spriteName = ICON_DIAMOND;
                    buyOneBtnNormalSprite = ONE_BUTTON_DIAMOND;
                    buyMultiBtnNormalSprite = MULTI_BUTTON_DIAMOND;
                }

                break;
            // The fever point view is hidden for FP and CP events.
            case GachaCoinType.FP:
                NGUITools.SetActive(feverPointView, false, false);
                haveTimes = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.FriendPoint;

                buyOneBtnIcon.spriteName = ICON_FP;
                buyMultiBtnIcon.spriteName = ICON_FP;
                buyOneBtnNormalSprite = ONE_BUTTON_FP;
                buyMultiBtnNormalSprite = MULTI_BUTTON_FP;
                break;
            case GachaCoinType.CP:
                NGUITools.SetActive(feverPointView, false, false);
                haveTimes = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.CoordinationPoint;

                buyOneBtnIcon.spriteName = ICON_CP;
                buyMultiBtnIcon.spriteName = ICON_CP;
                buyOneBtnNormalSprite = ONE_BUTTON_CP;
                buyMultiBtnNormalSprite = MULTI_BUTTON_CP;
                break;
        }

        // 轉蛋值設定
        int multipe_Times = ConstDataUtil.GetIVariable(161);//GACHA_TIMES (ConstData)

        // The single button always shows one draw; the multi button's count comes from the
        // constant variable table, not from the event row.
        buyOneTimesLabel.text = "1";
        buyOneLabel.text = currentInfo.DataRef.n_COIN.ToString();
        buyMultiTimesLabel.text = multipe_Times.ToString();
        if (m_bUseGachaCoupon)// 若有抽蛋券, 則發齊可抽此蛋券數量, 但按钮標題需顯示'1'
        {
            // With coupons the single button shows a price of 1, whatever n_COIN is.
            buyOneLabel.text = "1";
        }
        // The multi price shown is n_CONTINUOUS_COIN even when the single price is replaced by a
        // coupon.
        buyMultiLabel.text = currentInfo.DataRef.n_CONTINUOUS_COIN.ToString();

        // Diamond buttons stay enabled; shortages are reported on click so the player gets the not
        // enough diamonds message.
        if (currentInfo.CoinType != GachaCoinType.Diamond)
        {
            // For example, 150 friend points with an n_COIN of 200 disables the single-draw
            // button.
            buyOneBtn.isEnabled = haveTimes >= currentInfo.DataRef.n_COIN;
            // The multi button needs the event to allow multi draws as well as enough points.
            buyMultiBtn.isEnabled = currentInfo.AllowMulti ? haveTimes >= currentInfo.DataRef.n_CONTINUOUS_COIN : false;
        }
        else
        {
            buyOneBtn.isEnabled = true;

            // Diamond multi draws still depend on AllowMulti.
            buyMultiBtn.isEnabled = currentInfo.AllowMulti;
        }

        // 重設ColorController的颜色值
        if (buyOneColorController != null)
        {
            // The color controllers are set to match isEnabled, using each button's own disabled
            // color.
            if (buyOneBtn.isEnabled == false)
            {
                buyOneColorController.ChangeColor(buyOneBtn.disabledColor);
            }
            else
            {
                buyOneColorController.ResetColor();
            }
        }

        if (buyMultiColorController != null)
        {
            if (buyMultiBtn.isEnabled == false)
            {
                buyMultiColorController.ChangeColor(buyMultiBtn.disabledColor);
            }
            else
            {
                buyMultiColorController.ResetColor();
            }
        }

        // The new sprites may differ in size, so both icons are scaled back to the width recorded
        // in Awake.
        DNMTools.ScaleWithWidth(buyOneBtnIcon, defaultIconWidth);
        DNMTools.ScaleWithWidth(buyMultiBtnIcon, defaultIconWidth);

        // Each normal sprite was set by the case for the event's coin type.
        buyOneBtn.normalSprite = buyOneBtnNormalSprite;
        buyMultiBtn.normalSprite = buyMultiBtnNormalSprite;

        int fevPoint = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.FeverPoint;
        int probability = ConstDataUtil.GetIVariable("GACHA_PROBABILITY");
        // Draws left until the guarantee: with GACHA_PROBABILITY 10 and 35 fever points, times is
        // 3 and pb is 10 - 3 + 1 = 8.
        int times = fevPoint / probability;
        int pb = Mathf.CeilToInt(100 / (float)probability) - times + 1;

        probabilityField.enabled = true;
        // pb fills the placeholder of the formatted guarantee text.
        probabilityField.UpdateText(ConstDataUtil.GetVariableText(3, ConstDataUtil.GetIVariable(160)), pb);

        // The preview group is shown only for events that list display cards.
        if (currentInfo.DisplayCards != null && currentInfo.DisplayCards.Count > 0)
        {
            gachaPreviewGroup.SetActive(true);

            previewDataList.DataProvider = currentInfo.DisplayCards;
            // After the list is reset to its first card, the handler is also called directly below
            // so the preview is given that card.
            previewDataList.SelectedIndex = 0;
            previewDataList.Invalidate(true);
            previewDataList.Refresh(true);

            UpdatePreviewBtn();

            PreviewGachaChangedHandler();
        }
        else
        {
            gachaPreviewGroup.SetActive(false);
        }

        // The banner view is switched on after every update, whether or not server images were
        // shown.
        NGUITools.SetActive(bannerView, true, false);

        // 載入動畫場景的wall texture
        welcomeImage.Load(AssetHelper.GetTexture(currentInfo.DataRef.s_banner));
    }

    /// <summary>
    /// Also called from ResetLayout after the table moves, so the arrows follow the grid's final
    /// position.
    /// </summary>
    void UpdatePreviewBtn()
    {
        if (previewDataList.DataProvider != null)
        {
            prevPreivewBtn.gameObject.SetActive(true);
            nextPreviewBtn.gameObject.SetActive(true);
            // Place the arrows at the two edges of the grid, e.g. 4 cells of 120 put them 240
            // either side of its centre.
            int width = previewDataList.DataProvider.Count * (int)previewDataList.Grid.cellWidth;

            Vector3 lPos = prevPreivewBtn.transform.localPosition;
            Vector3 rPos = nextPreviewBtn.transform.localPosition;

            // The arrows sit half the grid's width to the left and right of the grid's x, so they
            // track the number of cards.
            lPos.x = previewDataList.CachedTransform.localPosition.x - width * 0.5f;
            rPos.x = previewDataList.CachedTransform.localPosition.x + width * 0.5f;

            prevPreivewBtn.transform.localPosition = lPos;
            nextPreviewBtn.transform.localPosition = rPos;
        }
        else
        {
            // With no preview data both arrows are hidden.
            prevPreivewBtn.gameObject.SetActive(false);
            nextPreviewBtn.gameObject.SetActive(false);
        }
    }

    private void HideBanner()
    {
        banner.Hide(true);
    }

    /// <summary>
    /// A null list is passed to banner.Show unchanged.
    /// </summary>
    private void ShowBanner(List<string> imageURLs = null)
    {
        if (imageURLs != null && imageURLs.Count > MAX_BANNER_IMAGE_NUM)
        {
            // Only the first MAX_BANNER_IMAGE_NUM images are kept; this trims the list held in
            // currentSetting.
            imageURLs.RemoveRange(MAX_BANNER_IMAGE_NUM, imageURLs.Count - MAX_BANNER_IMAGE_NUM);
        }

        banner.Show(imageURLs);
    }

    /// <summary>
    /// Upper limit on banner images kept by ShowBanner.
    /// </summary>
    private const int MAX_BANNER_IMAGE_NUM = 5;

    /// <summary>
    /// Null and empty text both hide the message group and its label.
    /// </summary>
    private void ShowMessage(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            NGUITools.SetActive(messageField.gameObject, false, false);
            NGUITools.SetActive(MessageGroup, false, false);
        }
        else
        {
            NGUITools.SetActive(messageField.gameObject, true, false);
            NGUITools.SetActive(MessageGroup, true, false);
            messageField.text = text;
        }
    }

    override protected void OnHideLater()
    {
        // Unhooked before clearing the list so resetting the selection fires no settings request.
        gachaTypeSelector.OnSelectionChanged -= GachaTypeChangedHandler;
        gachaTypeSelector.DataProvider = null;
        gachaTypeSelector.SelectedIndex = -1;
        // The preview is cleared and invalidated so the next show does not start from the last
        // card.
        previewGacha.Data = null;
        previewGacha.Invalidate(true);
    }

    /// <summary>
    /// Cleans the banner once the panel is hidden.
    /// </summary>
    protected override void OnHide()
    {
        banner.Clean();
    }

    /// <summary>
    /// Checks capacity and, for diamond events, the diamond balance, then opens the store
    /// confirmation; no request is sent until GachaOneMessageHandler gets a submit.
    /// </summary>
    private void BuyOneBtnClickHandler()
    {
        //先判斷容量
        if (DNMTools.CheckCapacityFull(true))
        {
            return;
        }

        //判斷鑽石夠不夠

        if (currentInfo.CoinType == GachaCoinType.Diamond)
        {
            // Coupons are counted again at click time; diamonds are checked when the panel was not
            // set to coupons, or was set to coupons but none are left now.
            if(m_bUseGachaCoupon == false || // 线上结账
                (m_bUseGachaCoupon && ModuleBase<ItemModule>.Instance.GetItemNumByType(ItemType.GachaCoupon) <= 0)) // 本地结账
            {
                if (ModuleBase<PlayerDataModule>.Instance.TotalDiamond < currentInfo.DataRef.n_COIN)
                {
                    DNMTools.ShowDiamondNotEnoughMessage();

                    return;
                }
            }
        }

        // Title and header stay empty; only the footer carries the price text.
        string title = string.Empty;
        string messageHeader = string.Empty;
        string messageFooter = string.Empty;
        CoinType type = CoinType.CoinType_DM;
        // Starts at the event's single price; only the coupon case overrides it.
        int price = currentInfo.DataRef.n_COIN;

        switch (currentInfo.CoinType)
        {
            case GachaCoinType.Diamond:

                // 抽蛋券1抽時, 另發訊息. 非抽蛋券則維持原來方式
                if (m_bUseGachaCoupon)
                {
                    type = CoinType.CoinType_GachaCoupon; // 使用抽蛋券
                    messageFooter = ConstDataUtil.GetUIText(1245, 1, 1); //{1}/{2} 抽蛋券
                    // A coupon draw always costs one coupon, whatever n_COIN is.
                    price = 1; // 固定1抽
                }
                else
                {
                    type = CoinType.CoinType_DM;
                    messageFooter = ConstDataUtil.GetUIText(681, price, 1); // {1}/{2} 鑽石，確定是否要{3} ？
                }

                break;
            case GachaCoinType.FP:
                type = CoinType.CoinType_FP;
                messageFooter = ConstDataUtil.GetUIText(682, price, 1); // {1}/{2} 朋友點數，確定是否要{3}？
                break;
            case GachaCoinType.CP:
                type = CoinType.CoinType_CP;
                messageFooter = ConstDataUtil.GetUIText(683, price, 1); // {1}/{2} 同心點數，確定是否要{3}？
                break;
        }

        // The chosen currency type and price go to the confirmation, and GachaOneMessageHandler
        // receives the player's answer.
        DNMTools.ShowStoreMessage(title, messageHeader, messageFooter, type, price, GachaOneMessageHandler);
    }

    /// <summary>
    /// Multi draws have no coupon path and are always priced at n_CONTINUOUS_COIN in the event's
    /// currency.
    /// </summary>
    private void BuyMultiBtnHandler()
    {
        //先判斷容量
        if (DNMTools.CheckCapacityFull(true))
        {
            return;
        }

        //判斷鑽石夠不夠
        if (currentInfo.CoinType == GachaCoinType.Diamond && ModuleBase<PlayerDataModule>.Instance.TotalDiamond < currentInfo.DataRef.n_CONTINUOUS_COIN)
        {
            // FP and CP events are not checked here, since UpdateInfo already turns the button off
            // when points fall short.
            DNMTools.ShowDiamondNotEnoughMessage();
            return;
        }

        string title = string.Empty;
        string messageHeader = string.Empty;
        string messageFooter = string.Empty;
        CoinType type = CoinType.CoinType_DM;

        switch (currentInfo.CoinType)
        {
            case GachaCoinType.Diamond:
                type = CoinType.CoinType_DM;
                messageFooter = ConstDataUtil.GetUIText(681, currentInfo.DataRef.n_CONTINUOUS_COIN, ConstDataUtil.GetIVariable("GACHA_CONTINUOUS")); // {1}/{2} 鑽石，確定是否要{3} ？
                break;
            case GachaCoinType.FP:
                type = CoinType.CoinType_FP;
                messageFooter = ConstDataUtil.GetUIText(682, currentInfo.DataRef.n_CONTINUOUS_COIN, ConstDataUtil.GetIVariable("GACHA_CONTINUOUS")); // {1}/{2} 朋友點數，確定是否要{3}？
                break;
            case GachaCoinType.CP:
                type = CoinType.CoinType_CP;
                messageFooter = ConstDataUtil.GetUIText(683, currentInfo.DataRef.n_CONTINUOUS_COIN, ConstDataUtil.GetIVariable("GACHA_CONTINUOUS")); // {1}/{2} 同心點數，確定是否要{3}？
                break;
        }

        // GachaMultiMessageHandler receives the player's answer.
        DNMTools.ShowStoreMessage(title, messageHeader, messageFooter, type, currentInfo.DataRef.n_CONTINUOUS_COIN, GachaMultiMessageHandler);
    }

    /// <summary>
    /// A cancel does nothing; a submit backs up the gallery fragments and sends the single-draw
    /// request.
    /// </summary>
    private void GachaOneMessageHandler(bool isSubmit)
    {
        if (isSubmit == true)
        {
            // 暫存微蛋
            gachaEffect.BackupGalleryFragment();

            // A sequence of 0 goes with a draw paid in diamonds.
            long couponSeq = m_bUseGachaCoupon ? ModuleBase<ItemModule>.Instance.GetItemSeqByType(ItemType.GachaCoupon) : 0;

            // The reply, whatever its result, goes to ServerResponseHandler.
            Singleton<GameServerService>.Instance.SendCommand(new GachaReq
            {
                activityID = currentInfo.ActivityID,
                i64GachaCouponSeq = couponSeq, 
            },
            ServerResponseHandler, false);
        }
    }

    /// <summary>
    /// Like the single draw, but with useMulit set and no coupon sequence.
    /// </summary>
    private void GachaMultiMessageHandler(bool isSubmit)
    {
        if (isSubmit == true)
        {
            // 暫存微蛋
            gachaEffect.BackupGalleryFragment();

            Singleton<GameServerService>.Instance.SendCommand(new GachaReq
            {
                activityID = currentInfo.ActivityID,
                useMulit = true,
            },
            ServerResponseHandler, false);
        }
    }

    /// <summary>
    /// Non-null data is cast straight to GachaRes.
    /// </summary>
    private void ServerResponseHandler(ServerServiceEvent evt)
    {
        if (evt.data != null)
        {
            GachaRes gachaRes = (GachaRes)evt.data;

            // Only result 2100 plays the effect or shows results; any other result is dropped
            // here.
            if (gachaRes.iResultValue == Response_Result.success_Gacha)
            {
                // With an effect present, the info view is hidden and OnGachaEffectFinished later
                // shows the result and reloads; without one the result is shown at once and the
                // event is not reloaded.
                if (gachaEffect != null)
                {
                    gachaInfoView.Hide();
                    gachaEffect.Show(gachaRes, OnGachaEffectFinished, true);
                }
                else
                {
                    ShowGachaResultMessage(gachaRes);
                }
            }
        }
    }

    /// <summary>
    /// Closes the loading screen opened in RetrieveGachaSetting, after the record, layout and info
    /// have been set.
    /// </summary>
    private void GetGachaRecordHandler(GachaActivityRecord record)
    {
        // 抽蛋紀錄
        if (record.records != null && record.records.Count > 0)
        {
            // The record title and list appear only when at least one record came back.
            gachaRecordTitle.SetActive(true);
            gachaRecordList.CachedGameObject.SetActive(true);
            gachaRecordList.DataProvider = record.records;
            gachaRecordList.Invalidate(true);
        }
        else
        {
            gachaRecordTitle.SetActive(false);
            gachaRecordList.CachedGameObject.SetActive(false);
        }

        // Started before UpdateInfo so the layout pass waits for the new content.
        StartCoroutine(ResetLayout());

        UpdateInfo();

        Singleton<UIManager>.Instance.Close(UIName.Loading);
    }

    /// <summary>
    /// Runs when the effect view closes, using the reply the effect kept.
    /// </summary>
    private void OnGachaEffectFinished(UIView view)
    {
        ShowGachaResultMessage(gachaEffect.CurrentGachaRes);
        // Reload the event so the record, points and button states reflect the draw just made.
        LoadGachaData();
    }

    /// <summary>
    /// A null list shows nothing; exactly one result uses the one-item popups, and any other count,
    /// including zero, uses the list popups.
    /// </summary>
    private void ShowGachaResultMessage(GachaRes res)
    {
        if (res.gachaResultList == null)
        {
            return;
        }

        // Picks the card or non-card popup for either count.
        GachaType type = CheckGachaResultType(res);

        if (res.gachaResultList.Count == 1)
        {
            // Card draws also go through this check on the non-card popup before using the card
            // popup.
            if (gachaResultListOneItem == null)
            {
                return;
            }

            if (type == GachaType.GachaType_Card)
            {
                Singleton<UIManager>.Instance.Popup(gachaCardResultListOneItem, res, false);
            }
            else
            {
                Singleton<UIManager>.Instance.Popup(gachaResultListOneItem, res, false);
            }
        }
        else
        {
            // As in the one-item case, the non-card popup is checked even when the card popup will
            // be used.
            if (gachaResultList == null)
            {
                return;
            }

            if (type == GachaType.GachaType_Card)
            {
                Singleton<UIManager>.Instance.Popup(gachaCardResultList, res, false);
            }
            else
            {
                Singleton<UIManager>.Instance.Popup(gachaResultList, res, false);
            }
        }
    }

    /// <summary>
    /// Subscribed by the preview arrows just before the selection changes; it removes itself first
    /// so each arrow press plays at most one voice.
    /// </summary>
    private void PreviewLoadEndHandler()
    {
        previewGacha.LoadCompleteEvent -= PreviewLoadEndHandler;

        // Data holds the card id here, as set from the preview list.
        int cardId = (int)previewGacha.Data;

        // play voice
        Singleton<GachaActorRender>.Instance.loader.CurrentAnimate = ConstDataUtil.GetActorSPAnimate(cardId);

        // With no card row for the id, the animation is still set but no voice plays.
        CARD_DATA card_DATA = ConstDataUtil.GetRowData<CARD_DATA>(ConstDataTables.CARD_DATA, cardId);

        if (card_DATA != null)
        {
            // Random.Range with integer bounds excludes the upper one, so 0 and 1 are equally
            // likely and each voice plays about half the time.
            if (Random.Range(0, 2) == 0)
            {
                DNMTools.PlayVoice(card_DATA.s_VOICE_1);
            }
            else
            {
                DNMTools.PlayVoice(card_DATA.s_VOICE_2);
            }
        }
    }

    /// <summary>
    /// The type comes from the first result with Normal bonus; bonus items are skipped, and card is
    /// the default when no normal result exists.
    /// </summary>
    private GachaType CheckGachaResultType(GachaRes res)
    {
        // Bonus results are skipped, so a list of only bonus items falls through to the card
        // default.
        foreach (GachaResult gResult in res.gachaResultList)
        {
            if (gResult.bonusType != GachaBonusType.Normal)
            {
                continue;
            }

            return gResult.type;
        }
        return GachaType.GachaType_Card;
    }
}
