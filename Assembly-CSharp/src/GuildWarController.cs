/*
 * Runs the guild war page, a shell that opens its sub-views on show and closes them on hide. Awake
 * hands its panels and buttons to GuildWarModule's page controller and keeps a reference to it to
 * track the current sub-view. The top buttons load rank, reward and opponent views, and the fight
 * button builds battle info from the module's chosen rival, stage and party and sends a start
 * request. While the page is shown, battle time events update the in-battle mark and the sign-in
 * control.
 */
using UnityEngine;

public class GuildWarController : UIViewContainer
{
    public UIButton guildHallBtn;
    public UIButton guildPetBtn;
    public UIButton guildTalentBtn;
    public UIButton guildWarBtn;

    public GameObject leftPanel;
    public GameObject rightPanel;

    public UIButton upperSeasonTime;
    public UIButton upperRankList;
    public UIButton upperRewardRank;

    public UIButton bottomSelectOpponent;
    public UIButton bottomGoFight;

    public UIButton messageTip;

    public NotifyMark notifyMarkInBattleRound;

    /// <summary>
    /// After Awake this is the module's pageController; it is used to read and clear the current
    /// sub-view.
    /// </summary>
    private GuildWarPageController m_pageControlOption = null;

    public override string Title
    {
        get { return ConstDataUtil.GetUIText(1007); }
    }

    #region UILogic

    protected override void Awake()
    {
        base.Awake();

        NGUITools.SetActive(guildPetBtn.gameObject, ConstDataUtil.GetIVariable(363) != 0);
        NGUITools.SetActive(guildTalentBtn.gameObject, ConstDataUtil.GetIVariable(362) != 0);
        NGUITools.SetActive(guildWarBtn.gameObject, ConstDataUtil.GetIVariable(364) != 0);

        notifyMarkInBattleRound.Stop();
        NGUITools.SetActive(notifyMarkInBattleRound.gameObject, false);

        UIEventListener.Get(guildHallBtn.gameObject).onClick += OnGuildHallClick;
        UIEventListener.Get(guildPetBtn.gameObject).onClick += OnGuildPetClick;
        UIEventListener.Get(guildTalentBtn.gameObject).onClick += OnGuildTalentClick;
        UIEventListener.Get(guildWarBtn.gameObject).onClick += OnGuildWarClick;

        UIEventListener.Get(upperSeasonTime.gameObject).onClick     += OnSeasonTimeClick;
        UIEventListener.Get(upperRankList.gameObject).onClick       += OnRankListClick;
        UIEventListener.Get(upperRewardRank.gameObject).onClick     += OnRewardRankClick;
        UIEventListener.Get(bottomSelectOpponent.gameObject).onClick+= OnSelectOpponentClick;
        UIEventListener.Get(bottomGoFight.gameObject).onClick       += OnGoFightClick;
        UIEventListener.Get(messageTip.gameObject).onClick          += OnMessageTipClick;

        // The new GuildWarPageController carries this page's panels and buttons into the module's
        // controller. m_pageControlOption is then read back from the module rather than kept from
        // the initializer.
        ModuleBase<GuildWarModule>.Instance.pageController.Initialize(new GuildWarPageController
        {
            controller = this,
            leftPanel = leftPanel,
            rightPanel = rightPanel,
            upperSeasonTime = upperSeasonTime,
            upperRankList = upperRankList,
            upperRewardRank = upperRewardRank,
            bottomSelectOpponent = bottomSelectOpponent,
            bottomGoFight = bottomGoFight,
        });
        m_pageControlOption = ModuleBase<GuildWarModule>.Instance.pageController;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnShow(object a_info)
    {
        // A CardItem[] argument replaces the module's selectCard. Any other non-null argument
        // becomes null through the cast and clears it, and a null argument leaves it unchanged.
        if (a_info != null)
        {
            CardItem[] cardItem = a_info as CardItem[];
            ModuleBase<GuildWarModule>.Instance.selectCard = cardItem;
        }
    }

    protected override void OnShowLater()
    {
        // The normal path opens the button list and the main view and records main in history.
        // When isOpenGuildWarPartySelect is set, the flag is cleared so it applies to one show
        // only. Main is then recorded in history without being opened, and the battle party view
        // is opened and recorded after it.
        if(!ModuleBase<GuildWarModule>.Instance.isOpenGuildWarPartySelect)
        {
            Singleton<UIManager>.Instance.Open(UIName.GuildWarViewButtonList);
            Singleton<UIManager>.Instance.Open(UIName.GuildWarViewMain);
            Singleton<UIManager>.Instance.AddToHistory(UIName.GuildWarViewMain);
        }
        else
        {
            ModuleBase<GuildWarModule>.Instance.isOpenGuildWarPartySelect = false;
            Singleton<UIManager>.Instance.AddToHistory(UIName.GuildWarViewMain);
            Singleton<UIManager>.Instance.Open(UIName.GuildWarViewBattleParty);
            Singleton<UIManager>.Instance.AddToHistory(UIName.GuildWarViewBattleParty);
        }

        // Remove-then-add keeps one subscription each. UpdateSignInButton follows only
        // OnBattleTimeUpdate, not the tick.
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate -= UpdateNotifyIsInBattle;
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeTick -= UpdateNotifyIsInBattle;
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate += UpdateNotifyIsInBattle;
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeTick += UpdateNotifyIsInBattle;

        ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate -= UpdateSignInButton;
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate += UpdateSignInButton;
    }

    protected override void OnHide()
    {
        // Clears the active control in OnHide, before OnHideLater closes the sub-views.
        m_pageControlOption.activeUIControl = UIName.None;
    }

    protected override void OnHideLater()
    {
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate -= UpdateNotifyIsInBattle;
        ModuleBase<GuildWarModule>.Instance.OnBattleTimeTick -= UpdateNotifyIsInBattle;

        ModuleBase<GuildWarModule>.Instance.OnBattleTimeUpdate -= UpdateSignInButton;

        // Closes the button list and the current sub-view only when one is recorded, then resets
        // the tracking so the next show starts with none.
        if (m_pageControlOption.currentUIName != UIName.None)
        {
            Singleton<UIManager>.Instance.Close(UIName.GuildWarViewButtonList, true);
            Singleton<UIManager>.Instance.Close(m_pageControlOption.currentUIName, true);
        }
        m_pageControlOption.currentUIName = UIName.None;
        m_pageControlOption.currentView   = null;

        ModuleBase<GuildWarModule>.Instance.updateBattleTimeSpan = false;
    }

    #endregion

    #region GotoNextSite

    private void OnGuildHallClick(GameObject a_gameObject)
    {
        // Removes GuildWar from the UI history before opening the next guild page, unlike the
        // talent page, which opens its neighbours without changing history.
        Singleton<UIManager>.Instance.RemoveToHistory(UIName.GuildWar);
        Singleton<UIManager>.Instance.OpenNextPage(UIName.GuildHall);
    }

    private void OnGuildPetClick(GameObject a_gameObject)
    {
        Singleton<UIManager>.Instance.RemoveToHistory(UIName.GuildWar);
        Singleton<UIManager>.Instance.OpenNextPage(UIName.GuildPet);
    }

    private void OnGuildTalentClick(GameObject a_gameObject)
    {
        Singleton<UIManager>.Instance.RemoveToHistory(UIName.GuildWar);
        Singleton<UIManager>.Instance.OpenNextPage(UIName.GuildTalent);
    }

    private void OnGuildWarClick(GameObject a_gameObject)
    {
        
    }

    #endregion

    #region Button Call-back

    /// <summary>
    /// Season Time button down.
    /// </summary>
    private void OnSeasonTimeClick(GameObject a_gameObject)
    {
        Singleton<UIManager>.Instance.Popup(UIName.GuildWarViewBattleRegion, null, false, false, false);
    }

    /// <summary>
    /// Rank list button down.
    /// </summary>
    private void OnRankListClick(GameObject a_gameObject)
    {
        // Rank list, reward rank and opponent list all go through LoadingDataBeforeShow rather
        // than opening directly.
        ModuleBase<GuildWarModule>.Instance.pageController.LoadingDataBeforeShow(UIName.GuildWarViewRankList, false);
    }

    private void OnRewardRankClick(GameObject a_gameObject)
    {
        ModuleBase<GuildWarModule>.Instance.pageController.LoadingDataBeforeShow(UIName.GuildWarViewRewardRank, false);
    }

    private void OnSelectOpponentClick(GameObject a_gameObject)
    {
        ModuleBase<GuildWarModule>.Instance.pageController.LoadingDataBeforeShow(UIName.GuildWarViewOpponentList, false);
    }

    private void OnGoFightClick(GameObject a_gameObject)
    {
        // Stops with a debug log when no rival is chosen or the GVG stage id matches no stage, so
        // no battle request is sent.
        if (ModuleBase<GuildWarModule>.Instance.CurrentChooseGVGRivalMember==null)
        {
            Debug.Log("出戰的公會戰對手為空");
            return;
        }

        StageItem stage = ModuleBase<WorldModule>.Instance.FindStageByID(ModuleBase<GuildWarModule>.Instance.GVGStageID);
        if (stage==null)
        {
            Debug.Log("出戰的公會戰場景為空");
            return;
        }

        BattlePrepareInfo battlePrepareInfo = new BattlePrepareInfo();
        // Uses the guild war party, cloned as PartyType.GuildWar, when one exists; otherwise it
        // falls back to the selected PVP party cloned as Common.
        battlePrepareInfo.party = ModuleBase<GuildWarModule>.Instance.GuildWarParty != null ? 
            ModuleBase<GuildWarModule>.Instance.GuildWarParty.Clone(PartyType.GuildWar) : 
            ModuleBase<PartyModule>.Instance.SelectedPVPParty.Clone(PartyType.Common);
        battlePrepareInfo.type = BattleType.GVG;
        battlePrepareInfo.PVPUniqueID = ModuleBase<GuildWarModule>.Instance.CurrentChooseGVGRivalMember.m_Identify;
        battlePrepareInfo.stage = stage;
        // The second leader skill setting comes from local player data and is set on the party
        // placed in the battle info.
        battlePrepareInfo.party.UseSecondLeaderSkill = ModuleBase<PlayerDataModule>.Instance.LocalData.GuildWarPartySkillStatus;

        // The battle info is stored on BattleModule before the start request, which takes no
        // arguments.
        ModuleBase<BattleModule>.Instance.CurrentBattleInfo = battlePrepareInfo;
        ModuleBase<BattleModule>.Instance.SendBattleStartReqToServer();
    }

    #endregion

    #region MessageTip

    private void OnMessageTipClick(GameObject a_gameObject)
    {
        // A single Confirm-type button with no callback, shown under a white title.
        ButtonParam cancelButton;
        cancelButton = new ButtonParam();
        cancelButton.buttonText = ConstDataUtil.GetUIText(522);
        cancelButton.buttonCallback = null;
        cancelButton.buttonType = ButtonParam.MessageBoxButtonType.Confirm;
        var messageInfo =
            new MessageBoxShower(ConstDataUtil.GetUIText(1368), new ButtonParam[] { cancelButton });
        messageInfo.strTitle = ConstDataUtil.GetUIText(1370);
        messageInfo.titleColor = new Color(1f, 1f, 1f);

        Singleton<UIManager>.Instance.Popup(UIName.GuildWarMessageBox, messageInfo, false, false, false);
    }

    #endregion

    /// <summary>
    /// Only when the main view is current does its name become the active control; with any other
    /// sub-view the active control is left as it is.
    /// </summary>
    private void UpdateSignInButton()
    {
        if (m_pageControlOption.currentUIName == UIName.GuildWarViewMain)
        {
            m_pageControlOption.activeUIControl = m_pageControlOption.currentUIName;
        }
    }

    /// <summary>
    /// Shows and starts the mark during a battle round and stops and hides it otherwise; it runs on
    /// every battle time update and tick.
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
