/*
 * Runs the guild talent page: three talent lists to switch between, a detail panel for the picked
 * talent and, for the guild leader only, buttons to enable a talent or reset all talents after a
 * confirm dialog. Data reaches the screen through two SlideClipping slides. The controller assigns
 * a list or item to a slide's data, and the SwitchDataEvent handlers added in Awake read it back
 * into the list view and labels. List type, selection, detail texts and the enable and reset
 * requests all belong to GuildTalentModule, whose events are added on show and removed in
 * OnHideLater.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DivinaMProtocol;
using UnityEngine;

public class GuildTalentController : UIViewContainer
{
    /// <summary>
    /// List view fed from talentViewSlide's data; its item clicks go to OnGuildTalentItemClick.
    /// </summary>
    public GuildTalentItemSelector guildTalentListView;

    public UIButton guildHallBtn;
    public UIButton guildPetBtn;
    public UIButton guildTalentBtn;
    public UIButton guildWarBtn;

    public UIButton pageSwitchPlayerBtn;
    public UIButton pageSwitchCharacterBtn;
    public UIButton pageSwitchPvpBtn;
    public UIButton pageSwitchTalentResetBtn;

    public UILabel  talentNameLable;
    public UILabel  talentDescriptionLable;
    public UILabel  talentPrerequsionLable;
    public UILabel  talentTypeAmountLable;
    public UILabel  talentCostLable;
    public UIButton talentEnableBtn;
    public UISprite talentEnableBackground;
    public UILabel  talentEnableLable;
    public UILabel  pointRemainLable;
    public UILabel  pointUsedLable;

    public SlideClipping talentViewSlide;
    public SlideClipping talentDetailSlide;

    public NotifyMark notifyMarkInBattleRound;

    public override string Title
    {
        get { return ConstDataUtil.GetUIText(1254); }
    }

    protected override void Awake()
    {
        base.Awake();

        // Each guild navigation button except the hall is shown only when its config variable is
        // non-zero; the hall button is not toggled here.
        NGUITools.SetActive(guildPetBtn.gameObject, ConstDataUtil.GetIVariable(363) != 0);
        NGUITools.SetActive(guildTalentBtn.gameObject, ConstDataUtil.GetIVariable(362) != 0);
        NGUITools.SetActive(guildWarBtn.gameObject, ConstDataUtil.GetIVariable(364) != 0);

        // The in-battle mark starts stopped and hidden; UpdateNotifyIsInBattle turns it on once
        // GuildWarModule reports a battle round.
        notifyMarkInBattleRound.Stop();
        NGUITools.SetActive(notifyMarkInBattleRound.gameObject, false);

        guildTalentListView.autoFit = false;
        guildTalentListView.ItemClickEvent += OnGuildTalentItemClick;

        UIEventListener.Get(guildHallBtn.gameObject).onClick += OnGuildHallClick;
        UIEventListener.Get(guildPetBtn.gameObject).onClick += OnGuildPetClick;
        UIEventListener.Get(guildTalentBtn.gameObject).onClick += OnGuildTalentClick;
        UIEventListener.Get(guildWarBtn.gameObject).onClick += OnGuildWarClick;

        UIEventListener.Get(pageSwitchPlayerBtn.gameObject).onClick += OnPageSwitchPlayerClick;
        UIEventListener.Get(pageSwitchCharacterBtn.gameObject).onClick += OnPageSwitchCharacterClick;
        UIEventListener.Get(pageSwitchPvpBtn.gameObject).onClick += OnPageSwitchPvpClick;
        UIEventListener.Get(pageSwitchTalentResetBtn.gameObject).onClick += OnPageSwitchTalentResetClick;

        UIEventListener.Get(talentEnableBtn.gameObject).onClick += OnTalentEnableClick;

        // The slides call back into these handlers, which read the slide's own data property, so
        // assigning data to a slide is how the list and the detail panel get redrawn.
        talentViewSlide.SwitchDataEvent += OnUpdateGuildTalentListUI;
        talentDetailSlide.SwitchDataEvent += OnUpdateGuildTalentDetailUI;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnShow(object a_info)
    {
        // Only the guild leader sees the reset button, so only the leader can start a reset from
        // this page.
        if (!ModuleBase<GuildModule>.Instance.IsGuildLeader)
        {
            NGUITools.SetActive(pageSwitchTalentResetBtn.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(pageSwitchTalentResetBtn.gameObject, true);
        }

        // These handlers are added without a prior removal, unlike the GuildWarModule ones in
        // OnShowLater. They depend on OnHideLater removing them before the page is shown again;
        // otherwise each event would call them more than once.
        ModuleBase<GuildTalentModule>.Instance.OnEnableTalentSuccessful += OnEnableTalentSuccessful;
        ModuleBase<GuildTalentModule>.Instance.OnEnableTalentFail += OnEnableTalentFail;

        ModuleBase<GuildTalentModule>.Instance.OnResetTalentSuccessful += OnResetGuildTalentSuccessful;
        // A successful reset calls both the list refresh and OnResetGuildPet.
        ModuleBase<GuildTalentModule>.Instance.OnResetTalentSuccessful += OnResetGuildPet;
        ModuleBase<GuildTalentModule>.Instance.OnResetTalentFail += OnResetGuildTalentFail;

        // Slide flow is off while the page opens and the view slide gets null, which also clears
        // the detail slide; the real list arrives in OnShowLater with slide flow back on.
        talentViewSlide.useSlideFlow = false;
        talentDetailSlide.useSlideFlow = false;

        UpdateGuildTalentViewSlide();
    }

    protected override void OnShowLater()
    {
        // Removing before adding keeps exactly one subscription of UpdateNotifyIsInBattle, even if
        // OnShowLater runs twice without OnHideLater in between.
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate -= UpdateNotifyIsInBattle;
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeTick -= UpdateNotifyIsInBattle;
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate += UpdateNotifyIsInBattle;
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeTick += UpdateNotifyIsInBattle;
        // Called after subscribing, so if it raises a battle time event the handler above is
        // already attached.
        ModuleBase<GuildWarModule>.Instance.UpdateBattleTimeType();

        talentViewSlide.useSlideFlow = true;
        talentDetailSlide.useSlideFlow = true;

        // The page-switch handlers set currentGuildTalentListType and then pass currentList here
        // in the same way.
        UpdateGuildTalentViewSlide(ModuleBase<GuildTalentModule>.Instance.currentList);
    }

    /// <summary>
    /// Undoes OnShow and OnShowLater: removes every handler they added and clears both slides with
    /// slide flow off, so the next OnShow starts from empty views.
    /// </summary>
    protected override void OnHideLater()
    {
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate -= UpdateNotifyIsInBattle;
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeTick -= UpdateNotifyIsInBattle;

        ModuleBase<GuildTalentModule>.Instance.OnEnableTalentSuccessful -= OnEnableTalentSuccessful;
        ModuleBase<GuildTalentModule>.Instance.OnEnableTalentFail -= OnEnableTalentFail;

        ModuleBase<GuildTalentModule>.Instance.OnResetTalentSuccessful -= OnResetGuildTalentSuccessful;
        ModuleBase<GuildTalentModule>.Instance.OnResetTalentSuccessful -= OnResetGuildPet;
        ModuleBase<GuildTalentModule>.Instance.OnResetTalentFail -= OnResetGuildTalentFail;

        talentViewSlide.useSlideFlow = false;
        talentDetailSlide.useSlideFlow = false;

        UpdateGuildTalentViewSlide();
        UpdateGuildTalentDetailSlide();
    }

    /// <summary>
    /// Redraws the detail labels directly rather than through talentDetailSlide, so the points and
    /// the enable button reflect the module's state right after the change.
    /// </summary>
    private void OnEnableTalentSuccessful()
    {
        guildTalentListView.Refresh(false);
        OnUpdateGuildTalentDetailUI();
    }

    private void OnEnableTalentFail()
    {
    }

    #region Button Events

    private void OnGuildHallClick(GameObject a_gameObject)
    {
        Singleton<UIManager>.Instance.OpenNextPage(UIName.GuildHall);
    }

    private void OnGuildPetClick(GameObject a_gameObject)
    {
        Singleton<UIManager>.Instance.OpenNextPage(UIName.GuildPet);
    }

    private void OnGuildTalentClick(GameObject a_gameObject)
    {
        Singleton<UIManager>.Instance.OpenNextPage(UIName.GuildTalent);
    }

    private void OnGuildWarClick(GameObject a_gameObject)
    {
        // The guild war page goes through the war page controller's data loading before it is
        // shown; the other three pages open directly.
        ModuleBase<GuildWarModule>.Instance.pageController.LoadingDataBeforeShow(UIName.GuildWar, false);
    }

    #endregion

    #region Page Events

    /// <summary>
    /// Each page switch is ignored while talentViewSlide does not accept data. Otherwise it changes
    /// the module's list type and pushes the module's current list into the slide.
    /// </summary>
    private void OnPageSwitchPlayerClick(GameObject a_gameObject)
    {
        if (!talentViewSlide.allowAssignData)
        {
            return;
        }
        ModuleBase<GuildTalentModule>.Instance.currentGuildTalentListType = GuildTalentListType.TYPE_PLAYER;
        UpdateGuildTalentViewSlide(ModuleBase<GuildTalentModule>.Instance.currentList);
    }

    private void OnPageSwitchCharacterClick(GameObject a_gameObject)
    {
        if (!talentViewSlide.allowAssignData)
        {
            return;
        }
        ModuleBase<GuildTalentModule>.Instance.currentGuildTalentListType = GuildTalentListType.TYPE_CHARACTER;
        UpdateGuildTalentViewSlide(ModuleBase<GuildTalentModule>.Instance.currentList);
    }

    private void OnPageSwitchPvpClick(GameObject a_gameObject)
    {
        if (!talentViewSlide.allowAssignData)
        {
            return;
        }
        ModuleBase<GuildTalentModule>.Instance.currentGuildTalentListType = GuildTalentListType.TYPE_PVP;
        UpdateGuildTalentViewSlide(ModuleBase<GuildTalentModule>.Instance.currentList);
    }

    /// <summary>
    /// If the module says a reset is not allowed yet, the remaining wait is shown. Otherwise a
    /// confirm dialog, whose text includes a duration built from config variable 336, sends the
    /// reset on confirm.
    /// </summary>
    private void OnPageSwitchTalentResetClick(GameObject a_gameObject)
    {
        if (!ModuleBase<GuildTalentModule>.Instance.resetable)
        {
            ShowGuildTalentResetCD();
        }
        else
        {
            // The config value is read as minutes and split into days, hours and minutes: 1500
            // gives 1 day, 1 hour and 0 minutes, and all three parts go into the text even when
            // zero.
            TimeSpan time = new TimeSpan(0, ConstDataUtil.GetIVariable(336), 0);
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(1252, ConstDataUtil.GetUIText(761, time.Days)+ConstDataUtil.GetUIText(762, time.Hours)+ConstDataUtil.GetUIText(763, time.Minutes)), ConstDataUtil.GetUIText(115), OnConfirmResetGuildTalent, ConstDataUtil.GetUIText(116), null, false);
        }
    }

    /// <summary>
    /// Shows only the largest non-zero unit of resetTime: 2 days 5 hours reads as 2 days, 0 days 3
    /// hours 20 minutes as 3 hours. If days, hours and minutes are all zero, for example with only
    /// seconds left, it shows 1 minute so the message never reads zero.
    /// </summary>
    private void ShowGuildTalentResetCD()
    {
        if (ModuleBase<GuildTalentModule>.Instance.resetTime.Days > 0)
        {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(1253, ConstDataUtil.GetUIText(761, ModuleBase<GuildTalentModule>.Instance.resetTime.Days)));
        }
        else if (ModuleBase<GuildTalentModule>.Instance.resetTime.Hours > 0)
        {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(1253, ConstDataUtil.GetUIText(762, ModuleBase<GuildTalentModule>.Instance.resetTime.Hours)));
        }
        else if (ModuleBase<GuildTalentModule>.Instance.resetTime.Minutes > 0)
        {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(1253, ConstDataUtil.GetUIText(763, ModuleBase<GuildTalentModule>.Instance.resetTime.Minutes)));
        }
        else
        {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(1253, ConstDataUtil.GetUIText(763, 1)));
        }
    }

    private void OnConfirmResetGuildTalent(GameObject go)
    {
        ModuleBase<GuildTalentModule>.Instance.SendResetGuildTalent();
    }

    private void OnResetGuildTalentSuccessful()
    {
        guildTalentListView.Refresh(false);
        OnUpdateGuildTalentDetailUI();
    }

    /// <summary>
    /// Runs on the same reset-success event: clears the locally stored guild pet choice and
    /// requests the guild pet again with no callback.
    /// </summary>
    private void OnResetGuildPet()
    {
        ModuleBase<PlayerDataModule>.Instance.LocalData.LastChooseGuildPet = 0;
        ModuleBase<GuildPetModule>.Instance.GetGuildPet(null);
    }

    private void OnResetGuildTalentFail()
    {
    }

    #endregion

    #region Item Operation

    /// <summary>
    /// Does nothing when no talent is selected or it is already enabled. Otherwise the checks run
    /// in the order prerequisite, type amount, cost, and only the first failing one is reported.
    /// When all pass, a confirm dialog shows the cost and confirming calls SendTalentEnable.
    /// </summary>
    private void OnTalentEnableClick(GameObject a_gameObject)
    {
        if (ModuleBase<GuildTalentModule>.Instance.currentGuildTalentItem == null)
        {
            return;
        }
        if (ModuleBase<GuildTalentModule>.Instance.currentGuildTalentItem.isEnabled)
        {
            return;
        }
        if (!ModuleBase<GuildTalentModule>.Instance.currentGuildTalentItemPrerequisiteEnabled)
        {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(1390, ModuleBase<GuildTalentModule>.Instance.currentGuildTalentItem.prerequisiteTalent.name));
        }
        else if (!ModuleBase<GuildTalentModule>.Instance.currentGuildTalentItemTypeAmountEnough)
        {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(1391, ModuleBase<GuildTalentModule>.Instance.currentGuildTalentItem.typeAmount));
        }
        else if (!ModuleBase<GuildTalentModule>.Instance.currentGuildTalentItemCostEnough)
        {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(1392, ModuleBase<GuildTalentModule>.Instance.currentGuildTalentItem.cost));
        }
        else
        {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(1356, ModuleBase<GuildTalentModule>.Instance.currentGuildTalentItem.cost), ConstDataUtil.GetUIText(115), OnConfirmTalentEnable, ConstDataUtil.GetUIText(116), null, false);
        }
    }

    private void OnConfirmTalentEnable(GameObject go)
    {
        ModuleBase<GuildTalentModule>.Instance.SendTalentEnable();
    }

    #endregion

    #region Guild Talent Item Callback

    /// <summary>
    /// Clicks are dropped while the detail slide does not accept data.
    /// </summary>
    private void OnGuildTalentItemClick(object a_data)
    {
        GuildTalentItem item = a_data as GuildTalentItem;
        if (!talentDetailSlide.allowAssignData)
        {
            return;
        }

        // Marks the clicked item and redraws the list so its renderer switches to the marked
        // background.
        item.isMarked = true;
        guildTalentListView.Refresh(false);

        // Passes the module's currentGuildTalentItem, not the clicked item, so the detail shows
        // whatever the module treats as current.
        UpdateGuildTalentDetailSlide(ModuleBase<GuildTalentModule>.Instance.currentGuildTalentItem);
    }

    #endregion

    /// <summary>
    /// A null list clears both slides. A real list also pushes the module's current item to the
    /// detail slide, and that item may itself be null.
    /// </summary>
    private void UpdateGuildTalentViewSlide(List<GuildTalentItem> a_updateList = null)
    {
        talentViewSlide.data = a_updateList;
        if (a_updateList==null)
        {
            UpdateGuildTalentDetailSlide();
        }
        else
        {
            UpdateGuildTalentDetailSlide(ModuleBase<GuildTalentModule>.Instance.currentGuildTalentItem);
        }
    }

    private void OnUpdateGuildTalentListUI()
    {
        // A slide value that is not a GuildTalentItem list becomes null through the cast, leaving
        // the list view with no data.
        guildTalentListView.DataProvider = talentViewSlide.data as List<GuildTalentItem>;
    }

    private void UpdateGuildTalentDetailSlide(GuildTalentItem a_item = null)
    {
        talentDetailSlide.data = a_item;
    }

    private void OnUpdateGuildTalentDetailUI()
    {
        pointUsedLable.text = ModuleBase<GuildTalentModule>.Instance.currentDetailTextPointUsed;
        pointRemainLable.text = ModuleBase<GuildTalentModule>.Instance.currentDetailTextPointRemain;

        talentNameLable.text = ModuleBase<GuildTalentModule>.Instance.currentDetailTextName;
        talentDescriptionLable.text = ModuleBase<GuildTalentModule>.Instance.currentDetailTextDescription;
        // currentDetailTextLimit holds three '#'-separated parts, so "A#B#C" puts A, B and C into
        // the prerequisite, type amount and cost labels. With fewer than two '#' the index access
        // throws.
        talentPrerequsionLable.text = ModuleBase<GuildTalentModule>.Instance.currentDetailTextLimit.Split('#')[0];
        talentTypeAmountLable.text = ModuleBase<GuildTalentModule>.Instance.currentDetailTextLimit.Split('#')[1];
        talentCostLable.text = ModuleBase<GuildTalentModule>.Instance.currentDetailTextLimit.Split('#')[2];

        // The enable button is hidden for non-leaders and when nothing is selected; the return
        // skips the button setup below.
        if (!ModuleBase<GuildModule>.Instance.IsGuildLeader || ModuleBase<GuildTalentModule>.Instance.currentGuildTalentItem == null)
        {
            NGUITools.SetActive(talentEnableBtn.gameObject, false);
            return;
        }
        else
        {
            NGUITools.SetActive(talentEnableBtn.gameObject, true);
        }

        // An enabled talent gets one sprite and text with the DNMButton component turned off;
        // otherwise the other sprite and text with it turned on. The button's normalSprite and the
        // background sprite always change together so they match.
        if (ModuleBase<GuildTalentModule>.Instance.currentGuildTalentItemEnabled)
        {
            talentEnableBtn.GetComponent<DNMButton>().normalSprite = "U_MAIN_010_BUTTON_05";
            talentEnableBackground.spriteName = "U_MAIN_010_BUTTON_05";
            talentEnableLable.text = ConstDataUtil.GetUIText(1256);
            talentEnableBtn.GetComponent<DNMButton>().enabled = false;
        }
        else
        {
            talentEnableBtn.GetComponent<DNMButton>().enabled = true;
            talentEnableBtn.GetComponent<DNMButton>().normalSprite = "U_MAIN_010_BUTTON_06";
            talentEnableBackground.spriteName = "U_MAIN_010_BUTTON_06";
            talentEnableLable.text = ConstDataUtil.GetUIText(1255);
        }
    }

    /// <summary>
    /// Shows and starts the mark during a guild war battle round and stops and hides it otherwise;
    /// it is hooked to both battle time events, so it follows each tick.
    /// </summary>
    private void UpdateNotifyIsInBattle()
    {
        if (ModuleBase<GuildWarModule>.Instance.isInBattleRound)
        {
            NGUITools.SetActive(notifyMarkInBattleRound.gameObject, true);
            notifyMarkInBattleRound.Show(0);
        }
        else
        {
            notifyMarkInBattleRound.Stop();
            NGUITools.SetActive(notifyMarkInBattleRound.gameObject, false);
        }
    }
}
