/*
 * Runs the end-of-battle result screen. A win or lose effect plays first, and then a sequence
 * chosen by battle type runs: normal, activity and branch battles, assist, survival, PVP or GVG.
 * Each stage is a chain of tweens, where each tween's onFinished starts the next step, and the
 * last step clears tweenerActive. Taps on one full-screen collider drive the screen: ClickScreen
 * moves to the next stage only when no tween is running, and a double tap calls SkipTween, which
 * jumps the running animation to its end values and sets a short click lock that Update releases.
 * Leaving the screen needs canReturnToMain, and it ends in either a teammate popup or
 * DnmAIModule.DoGameOver.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DNM;
using DNMCommon;
using DnmAI;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using Galnevia.Common;
using UnityEngine;


/// <summary>
/// A UIView whose entry point is OnShow. The collider and button handlers are wired in Start, so
/// they are in place before any result data arrives.
/// </summary>
public class BattleResultUIController : UIView
{
    /// <summary>
    /// One entry on the reward pages. SetRewardData fills it and SetupReward turns it into a
    /// BattleSpoilsItem. isNew is set only for items and cards, and isFragments only for gallery
    /// fragments.
    /// </summary>
    private class BattleRewardData
    {
        public DNMIcon.IconType iconType;
        public int rewardItemID;
        public bool isFragments;
        public bool isNew;
    }

    /// <summary>
    /// Played together with the fx prefab added under PVPRankGroup when the PVP grade changes.
    /// </summary>
    public TweenEffect PVPRankEffect;

    public GameObject PVPRankGroup;

    public GameObject battleResultGroup;
    public GameObject battleSpoilsGroup;
    public GameObject background;
    public UILabel playerNameLabel;
    public UILabel bonusExpLabel;
    public UILabel expLabel;
    public UISprite levelUpSprite;

    public TweenSlider expProgressTweener;
    public TweenNumberLabel goldLabelTweener;
    public UILabel obtainedGoldLabel;
    public UILabel beforeAPLabel;
    public UILabel beforeCostLabel;
    public UILabel beforeLvLabel;
    public UILabel afterAPLabel;
    public UILabel afterCostLabel;
    public UILabel afterLvLabel;

    /// <summary>
    /// Lets ClickScreen show the party exp panel once per result. ShowBattleResult sets it back to
    /// false.
    /// </summary>
    protected bool m_bShowActorExp = false;
    /// <summary>
    /// Unique IDs of party cards whose ActorExpInfo.SetData returned true. ShowActorExp fills it,
    /// and _showCardLevelUpDetail removes the first entry on each tap until it is empty.
    /// </summary>
    protected List<long> m_vActorLvUp = null;
    protected UIGrid m_GridActor;
    /// <summary>
    /// Unique IDs of cards whose level-up data reports a newly opened cheer attribute or skill.
    /// _showCardOpenCheer removes them one per tap, front first.
    /// </summary>
    protected List<long> m_vOpenCheerChard = null;

    public GameObject m_GroupActorInfo;
    public GameObject m_PrefabActorIcon;
    public GameObject m_GroupActorLevelUp;
    public GameObject m_ModelRoot;
    public TweenX m_TwXBefore;
    public TweenAlpha m_TwABefore;
    public TweenX m_TwXAfter;
    public TweenAlpha m_TwAAfter;
    public UILabel m_LabBeforeLV;
    public UILabel m_LabBeforeAtk;
    public UILabel m_LabBeforeDef;
    public UILabel m_LabBeforeHP;
    public UILabel m_LabAfterNowLV;
    public UILabel m_LabAfterMaxLV;
    public UILabel m_LabAfterAtk;
    public UILabel m_LabAfterDef;
    public UILabel m_LabAfterHP;

    /// <summary>
    /// Counts unscaled seconds while bClickCD is set. Update resets it to zero once it reaches 0.5
    /// and releases the click lock.
    /// </summary>
    public float m_fSkipTweenCDSec = 0;

    public GameObject spoilsItemPrefab;
    public GameObject spoilsCharacterPrefab;
    public GameObject spoilsFragmentPrefab;

    public UITweener itemGroupTweener;
    public UITweener characterGroupTweener;
    public UITweener fragmentGroupTweener;

    public UIGrid itemListGrid;
    public UIGrid characterListGrid;
    public UIGrid fragmentListGrid;
    public UITweener getSpriteTweener;

    public UIGrid rewardListGrid;

    public GameObject rewardPanel;
    public GameObject boxcolliderObject;
    public UITweener getRewardTweener;

    /// <summary>
    /// Page size for the reward grid. With 23 rewards the pages show 10, then 10, then 3.
    /// </summary>
    private int MaxRewardCountPerPage = 10;

    public GameObject loseGroup;
    public GameObject resurrectButton;
    public GameObject giveUpButton;
    public UILabel resurrectDiamondNumberLabel;
    public UILabel consumptionLabel;
    public GameObject resurrectObj;

    public GameObject expGroup;
    public GameObject levelUpStatsGroup;

    public GameObject assistBattleResultGroup;
    public GameObject survivalBattleResultGroup;

    public GameObject pvpBattleResultGroup;
    public GameObject pvpBonusBuffGroup;
    public GameObject pvpLevelChangeGroup;

    public GameObject levelUpNotifyGroup;
    public UILabel levelUpNotifyLabel;
    public UISprite levelUpNotifysprite;
    public UIAtlas LobbyAtlas;

    public GameObject hurtLabelGroup;
    public UILabel hurtLabel;
    public TweenNumberLabel hurtLabelTweener;

    public GameObject killLabelGroup;
    public UILabel killLabel;
    public TweenNumberLabel killLabelTweener;

    public GameObject findLabelGroup;
    public UILabel findLabel;
    public TweenNumberLabel findLabelTweener;

    public GameObject assistTotalGroup;
    public UILabel assistTotalLabel;
    public TweenNumberLabel assistTotalLabelTweener;

    public UILabel m_LabelSurvivalRound;
    public UILabel m_LabelSurvivalTotal;
    public UILabel survivalNumberLabel;
    public TweenNumberLabel survivalPointsTweener;
    public UILabel pvpBonusBuffName;
    public UILabel pvpLevelName;
    public UISprite pvpLevelupGrade;
    public UISprite pvpLevelupGradeBackground;

    public UISprite pvpGrade;
    public UISprite pvpGradeBackground;

    public GameObject extraSpriteGroup;
    public GameObject timeSuddenAchievementObj;
    public GameObject specialKillAchievementObj;

    public GameObject CheerCardNotifyGroup;
    public UILabel CheerCardNotify_AttributeLabel;
    public UILabel CheerCardNotify_SkillLabel;
    public DNMIcon CheerCardIcon;

    /// <summary>
    /// Assist score parts copied from BattleResultUIData in OnShow. The total is their sum and is
    /// counted up last.
    /// </summary>
    private int assistHurtPoints;
    private int assistKillPoints;
    private int assistFindPoints;
    private int assistTotalPoints;
    private int assistAddPoints;

    private int survivalNumber;
    private int survivalPoints;
    /// <summary>
    /// The running gold figure. Each bonus step counts on from it, and the SetupObtainedGold
    /// overload leaves it at the step's end value.
    /// </summary>
    private int currentMoney;

    private GameObject winFxObject;
    private GameObject loseFxObject;

    /// <summary>
    /// Set from ShowBattleResult's argument. Each per-mode method and ClickScreen branch on it.
    /// </summary>
    private bool win = false;
    private BattleType curResultType;
    /// <summary>
    /// ClickScreen leaves the screen only when this is true. Stages that end the sequence set it:
    /// finished reward pages, an empty reward list, or the PVP buff step.
    /// </summary>
    private bool canReturnToMain = false;

    /// <summary>
    /// While true, ClickScreen ignores taps and SkipTween is allowed to act. Each mode's last tween
    /// callback sets it back to false.
    /// </summary>
    private bool tweenerActive = false;

    /// <summary>
    /// When the PVP score bar crosses a grade boundary, pvpPointsTemp holds the score where the
    /// next segment starts, and pvpLevelUp tells SetupPVPProgress whether that crossing went up or
    /// down.
    /// </summary>
    private bool pvpLevelUp = false;
    private int pvpPointsTemp;
    private int pvpOldScore;
    private int pvpNewScore;

    /// <summary>
    /// RANK_UP row IDs whose player rank was passed in this battle. ShowLevelUpNotify shows and
    /// removes them front first.
    /// </summary>
    private List<int> listLevelUpNotify;

    /// <summary>
    /// Spoils items on the current reward page, kept so SkipTween can call SkipFx on each.
    /// </summary>
    private List<BattleSpoilsItem> activeRewardTweenerList;
    private List<BattleRewardData> rewardDataList;

    private bool rewardMoreThanOnePage = false;

    /// <summary>
    /// Set by SkipTween so the double tap that skips an animation does not also count as a
    /// ClickScreen advance. Update clears it after about half a second.
    /// </summary>
    private bool bClickCD = false;

    /// <summary>
    /// Local positions of extraSpriteGroup's children. They are handed out front first so the
    /// special-kill and time-event sprites take different slots.
    /// </summary>
    private List<Vector3> extraSpritePosList;

    // 显示经验过程中, 等级的缓存
    private int playerTempLv;

    /// <summary>
    /// UI text holding a "$V1" placeholder that is replaced by the exp or PVP score gained. It is
    /// set before ShowExp or the PVP setup reads it.
    /// </summary>
    private string expUIString;

    // Guild Start
    public GameObject freeResurrectObj;
    public GameObject freeResurrectButton;
    public UILabel freeRsurrectConsumptionLabel;
    public GameObject guildExpResultGroup;
    public UILabel labelGuildExpNum;
    public GameObject labelGuildExp;
    public UILabel labelRecoverAPNum;
    public GameObject labelRecoverAP;
    /// <summary>
    /// Lets the guild exp panel appear once per result. ShowBattleResult sets it back to false.
    /// </summary>
    protected bool m_bShowGuildrExp = false;
    // Guild End

    // GVG
    public GameObject GVGResultGroup;
    public GameObject labelGVGRemainTime;
    public GameObject labelGVGScore;
    public TweenNumberLabel tweenLabelGVGRemainTime;
    public TweenNumberLabel tweenLabelGVGScore;
    public UILabel labelGVGRemainTimeNum;
    public UILabel labelGVGScoreNum;
    /// <summary>
    /// Set when the GVG remaining-time or score counter finishes. ClickScreen's GVG branch does
    /// nothing until one of them is true.
    /// </summary>
    protected bool m_bShowGVGRemainTime = false;
    protected bool m_bShowGVGScore = false;

    protected override void Start()
	{
		base.Start();

        // A single tap advances the screen and a double tap skips the current animation. Both come
        // from the same collider.
        UIEventListener.Get(boxcolliderObject).onClick += ClickScreen;
        UIEventListener.Get(boxcolliderObject).onDoubleClick += SkipTween;
        UIEventListener.Get(resurrectButton).onClick += Resurrect;
        UIEventListener.Get(giveUpButton).onClick += GiveUpBattle;
        UIEventListener.Get(freeResurrectButton).onClick += FreeResurrect;

        m_fSkipTweenCDSec = 0f;
	}

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnShowLater()
    {
    }

    protected override void OnReset(){}

    /// <summary>
    /// Uses unscaled time so the click cooldown still runs after a lost battle sets Time.timeScale
    /// to 0.
    /// </summary>
    void Update()
    {
        if (false == bClickCD)
            return;

        if (m_fSkipTweenCDSec < 0.5f)
        {
            m_fSkipTweenCDSec += Time.unscaledDeltaTime;
        }
        else
        {
            m_fSkipTweenCDSec = 0f;
            bClickCD = false;
        }
    }

	/// <summary>
	/// Hides every result group, disables TouchIconManager and destroys any win or lose effect
	/// instance, so the next showing starts from a blank screen.
	/// </summary>
	protected override void OnHide()
	{
		base.OnHide();

        NGUITools.SetActive(background, false);
        NGUITools.SetActive(battleResultGroup, false);
        NGUITools.SetActive(battleSpoilsGroup, false);
        Singleton<TouchIconManager>.Instance.enabled = false;
        loseGroup.SetActive(false);

        if (winFxObject != null)
        {
            NGUITools.Destroy(winFxObject);
        }

        if (loseFxObject != null)
        {
            NGUITools.Destroy(loseFxObject);
        }
	}

    /// <summary>
    /// Input other than a BattleResultUIData, or null, is ignored and the screen stays as it was.
    /// Survival figures are read from SaveDataMgr rather than from the argument.
    /// </summary>
    protected override void OnShow(object info)
    {
        if (info == null)
            return;

        BattleResultUIData battleResultData = info as BattleResultUIData;
        if (battleResultData == null)
            return;

        assistKillPoints = battleResultData.killPoints;
        assistHurtPoints = battleResultData.hurtPoints;
        assistFindPoints = battleResultData.findPoints;
        // For example, kill 3, hurt 120 and find 2 give an assist total of 125.
        assistTotalPoints = assistKillPoints + assistHurtPoints + assistFindPoints;
        survivalNumber = SaveDataMgr.Instance.SurvivalStageNumber;
        survivalPoints = SaveDataMgr.Instance.SurvivalPoints;

        if (m_LabelSurvivalRound != null)
            m_LabelSurvivalRound.text = ConstDataUtil.GetUIText(1086);

        if (m_LabelSurvivalTotal != null)
            m_LabelSurvivalTotal.text = ConstDataUtil.GetUIText(1087);

        ShowBattleResult(battleResultData.bWin);
    }

    /// <summary>
    /// Resets the per-result flags, shows the result group and plays the win or lose effect. When
    /// the effect ends it calls the result step for the current battle type. Branch battles reuse
    /// the normal step. A battle type without a case here plays no effect and starts no result
    /// step.
    /// </summary>
    public void ShowBattleResult(bool bWin)
    {
        win = bWin;
        canReturnToMain = false;
        // Blocks ClickScreen until the chosen result step clears the flag.
        tweenerActive = true;
        m_bShowGuildrExp = false;
        m_bShowActorExp = false;

        NGUITools.SetActive(background, true);
        NGUITools.SetActive(battleResultGroup, true);
        NGUITools.SetActive(battleSpoilsGroup, false);
        Singleton<TouchIconManager>.Instance.enabled = true;

        curResultType = BattleModule.Instance.GetBattleType();

        switch (curResultType)
        {
            case BattleType.Normal:
            case BattleType.Activity:
                if (win)
                    ShowWinFx(ShowNormalBattleResult);
                else
                    ShowLoseFx(ShowNormalBattleResult);
                break;
            case BattleType.ASSIST:
                if (win)
                    ShowWinFx(ShowAssistBattleResult);
                else
                    ShowLoseFx(ShowAssistBattleResult);
                break;
            case BattleType.Living:    // 生存戦
                if (win)
                    ShowWinFx(ShowSurvivalBattleResult);
                else
                    ShowLoseFx(ShowSurvivalBattleResult);
                break;
            case BattleType.PVP:
                if (win)
                    ShowWinFx(ShowPVPBattleResult);
                else
                    ShowLoseFx(ShowPVPBattleResult);
                break;
            case BattleType.BRANCH:
                if (win)
                    ShowWinFx(ShowNormalBattleResult);
                else
                    ShowLoseFx(ShowNormalBattleResult);
                break;
            case BattleType.GVG:
                if (win)
                    ShowWinFx(ShowGVGBattleResult);
                else
                    ShowLoseFx(ShowGVGBattleResult);
                break;
        }
        // Guild Start
   
        bool isFreeRevive = false;
        // Free revive is hidden first, then shown again only when every check below passes.
        NGUITools.SetActive(freeResurrectObj.gameObject, isFreeRevive);
        // Free revive is offered only in normal or activity battles, and only to a guild member
        // who has used fewer free reborns than the guild talent allows. For example, with a limit
        // of 3 and 1 used, the free button shows and the paid one is hidden.
        if (curResultType == BattleType.Normal || curResultType == BattleType.Activity)
        {
            if (GuildModule.Instance.MyGuild != null)
            {
                GuildMemberData guildMyselfData = GuildModule.Instance.GetMyGuildMemberData();
                int ReviveCountLimit = GuildTalentModule.Instance.GetGuildSkillValue(GuildSkillFunction.FREE_REBORN_TIMES);
                if (guildMyselfData != null && guildMyselfData.m_FreeRebornCount < ReviveCountLimit)
                {
                    isFreeRevive = true;
                    NGUITools.SetActive(freeResurrectObj.gameObject, isFreeRevive);
                    NGUITools.SetActive(resurrectObj.gameObject, false);
                }
            }
        }

        bool isResurrectActive = true;
        if (isFreeRevive)
        {
            isResurrectActive = false;
        }

        // The paid revive group is shown exactly when free revive is not.
        NGUITools.SetActive(resurrectObj.gameObject, isResurrectActive);
        // Guild End
    }

    /// <summary>
    /// On a loss, shows the lose group with the paid revive price and the remaining free revives.
    /// On a win, starts the exp bar and builds the reward list, which ClickScreen displays later.
    /// </summary>
    private void ShowNormalBattleResult(IOperation op)
    {
        if (win == false)
        {
            SetResurrectDiamond();
            loseGroup.SetActive(true);
            SetFreeResurrectConsumption();

            // A timeScale of 0 freezes scaled time while the lose panel waits for a choice.
            // Update's cooldown is unaffected because it uses unscaled time.
            if (Singleton<DnmAIModule>.Instance.m_nFightResult != 0)
                Time.timeScale = 0.0f;
        }
        else
        {
            expUIString = ConstDataUtil.GetUIText(10);
            playerNameLabel.text = PlayerDataModule.Instance.PlayerInfoData.Name;
            ShowExp();
            SetRewardData();
        }
    }

    /// <summary>
    /// Returns early when there is no exp group, which leaves tweenerActive as ShowBattleResult set
    /// it.
    /// </summary>
    private void ShowExp()
    {
        if (expGroup == null)
            return;

        playerNameLabel.text = PlayerDataModule.Instance.PlayerInfoData.Name;

        expGroup.SetActive(true);
        tweenerActive = true;

        // The level table is read once and passed to both setup steps. Both depend on
        // playerTempLv, which SetupObtainedExp sets from the old exp.
        DataTable levelTable = ConstDataReader.Instance.GetTable("LEVEL_DATA");
        SetupObtainedExp(levelTable);
        SetupLevelupInfo(levelTable);
    }

    /// <summary>
    /// The gain is the current exp minus the exp saved before the battle. For example, 950 before
    /// and 1200 now shows 250 in place of "$V1". At max level the exp label is hidden. The bar then
    /// starts from the old exp at the old level.
    /// </summary>
    private void SetupObtainedExp(DataTable levelTable)
    {
        int oldExp = SaveDataMgr.Instance.OldEXP;
        playerTempLv = ConstDataUtil.GetPlayerLevel(oldExp);
        int currentExp = PlayerDataModule.Instance.PlayerInfoData.Exp;
        int obtainedExp = currentExp - oldExp;

        if (playerTempLv >= ConstDataUtil.MAX_LEVEL)
        {
            NGUITools.SetActive(expLabel.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(expLabel.gameObject, true);
            expLabel.text = expUIString.Replace("$V1", obtainedExp.ToString());
        }

        SetupExpProgressTweener(levelTable, oldExp);
    }

    /// <summary>
    /// Runs as the onFinished of a bar segment that filled to 1. It reads n_TOTALEXP from the level
    /// table row at index playerTempLv before advancing the level, and starts the next segment from
    /// that value. At max level the level is held at the cap, which makes the next segment draw a
    /// full bar.
    /// </summary>
    private void SetupExpProgress()
    {
        DataTable levelTable = ConstDataReader.Instance.GetTable("LEVEL_DATA");

        int expBefore = levelTable.Rows[playerTempLv].Field<int>("n_TOTALEXP");
        if (!levelUpSprite.gameObject.activeSelf)
        {
            levelUpSprite.gameObject.SetActive(true);
        }

        // 已經達到最高等級
        if ( playerTempLv >= ConstDataUtil.MAX_LEVEL )
        {
            playerTempLv = ConstDataUtil.MAX_LEVEL;
        }
        else
        {
            playerTempLv++;   // 順延到下一級
        }

        SetupExpProgressTweener(levelTable, expBefore);
    }

    /// <summary>
    /// Draws one level's segment of the exp bar. The row for playerTempLv + 1 gives the cumulative
    /// total (n_TOTALEXP) and the span (n_EXP). For example, with total 1000, span 400 and
    /// expBefore 750, the start is 400 - 250 = 150, or 0.375. If the current exp is 900, the end is
    /// 300 / 400 = 0.75 and ShowLevelUp follows. At 1000 or more, the bar fills to 1 and
    /// SetupExpProgress draws the next level.
    /// </summary>
    private void SetupExpProgressTweener(DataTable levelTable, int expBefore)
    {
        int currentScore = PlayerDataModule.Instance.PlayerInfoData.Exp;

        int expToNextLevel    = levelTable.GetRow<LEVEL_DATA>(playerTempLv + 1).n_TOTALEXP;
        int nextLevelExperience = levelTable.GetRow<LEVEL_DATA>(playerTempLv + 1).n_EXP;

        // Clamped at 0 so a start exp below this level's lower bound does not give a negative
        // fill.
        int expFrom = nextLevelExperience - (expToNextLevel - expBefore);

        if (expFrom < 0)
        {
            expFrom = 0;
        }

        // 防止除零錯誤，不知為什麼會是0
        if (nextLevelExperience <= 0)
        {
            expProgressTweener.from = 0;
        }else{
            expProgressTweener.from = (float)expFrom / nextLevelExperience;
        }

        // 當玩家等級超過遊戲上限
        if( playerTempLv >= ConstDataUtil.MAX_LEVEL )
        {
            expProgressTweener.from = 1;
            expProgressTweener.to   = 1;
            // The trailing true makes each callback one-shot, so segments chained across several
            // levels do not pile up callbacks on the shared tweener.
            EventDelegate.Add(expProgressTweener.onFinished, ShowLevelUp, true);
        }
        else if (currentScore >= expToNextLevel)
        {
            expProgressTweener.to = 1;
            EventDelegate.Add(expProgressTweener.onFinished, SetupExpProgress, true);
        }
        else
        {
            int expTo = nextLevelExperience - (expToNextLevel - currentScore);
            expProgressTweener.to = (float)expTo / nextLevelExperience;
            EventDelegate.Add(expProgressTweener.onFinished, ShowLevelUp, true);
        }

        // ResetToBeginning applies the new from value before playing. Otherwise the bar would
        // continue from wherever the previous segment stopped.
        expProgressTweener.ResetToBeginning();
        expProgressTweener.PlayForward();
    }

    /// <summary>
    /// Ends the exp animation and compares levels from the old and current exp. With no gain it
    /// stops there. Otherwise it queues rank notifications and shows the first one. When there are
    /// none, it shows the before/after stats group.
    /// </summary>
    private void ShowLevelUp()
    {
        tweenerActive = false;
        int oldLevel = ConstDataUtil.GetPlayerLevel(SaveDataMgr.Instance.OldEXP);
        int nowLevel = ConstDataUtil.GetPlayerLevel(PlayerDataModule.Instance.PlayerInfoData.Exp);
        
        if (nowLevel <= oldLevel)
            return;

        ComputeLevelUpNotify(oldLevel, nowLevel);
        if (ShowLevelUpNotify())
            return;

        if (levelUpStatsGroup == null)
            return;

        levelUpStatsGroup.SetActive(true);
    }

    /// <summary>
    /// Collects every RANK_UP row whose player rank lies in the range from above the old level up
    /// to the new level. For example, old 9 and new 12 with rows at ranks 10 and 15 queue only the
    /// row for rank 10.
    /// </summary>
    private void ComputeLevelUpNotify(int OldLevel, int NowLevel)
    {
        if(null == listLevelUpNotify)
            listLevelUpNotify = new List<int>();

        listLevelUpNotify.Clear();

        DataTable levelUpDataTable = ConstDataReader.Instance.GetTable("RANK_UP");
        foreach (RANK_UP rowData in levelUpDataTable)
        {
            if( OldLevel < rowData.n_PLAYER_RANK && NowLevel >= rowData.n_PLAYER_RANK )
                listLevelUpNotify.Add(rowData.n_ID);
        }
    }

    /// <summary>
    /// Returns true after showing the first queued notification, whose icon, rank and name are
    /// looked up by the same ID in RANK_UP and RANK_UP_TIP. When the queue is empty, it hides a
    /// visible notify group, unloads the lobby atlas and clears the atlas replacement, then returns
    /// false.
    /// </summary>
    private bool ShowLevelUpNotify()
    {
        if (null == listLevelUpNotify || listLevelUpNotify.Count == 0)
        {
            if (NGUITools.GetActive(levelUpNotifyGroup))
            {
                levelUpNotifyGroup.SetActive(false);

                if (LobbyAtlas != null)
                {
                    Singleton<AssetManager>.Instance.UnloadAsset(AssetHelper.GetAtlasPath("LobbyAtlas"), true);
                    LobbyAtlas.replacement = null;
                }
            }
            return false;
        }

        levelUpNotifyGroup.SetActive(true);

        if (LobbyAtlas != null)
        {
            // The lobby atlas is loaded only while a notification is visible and is set as the
            // replacement of the LobbyAtlas reference the notify sprite uses.
            GameObject atlasObj = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetAtlasPath("LobbyAtlas"), true, false);
            if (atlasObj != null) 
                LobbyAtlas.replacement = atlasObj.GetComponent<UIAtlas>();
        }

        DataTable rankUpDataTable = ConstDataReader.Instance.GetTable("RANK_UP");
        DataTable rankUpTipDataTable = ConstDataReader.Instance.GetTable("RANK_UP_TIP");
        levelUpNotifysprite.spriteName = rankUpDataTable.GetRow<RANK_UP>(listLevelUpNotify[0]).s_ICON;
        int PlayerRank = rankUpDataTable.GetRow<RANK_UP>(listLevelUpNotify[0]).n_PLAYER_RANK;
        string RankUpName =rankUpTipDataTable.GetRow<RANK_UP_TIP>(listLevelUpNotify[0]).s_NAME;
        levelUpNotifyLabel.text = RankUpName.Replace("$V1", PlayerRank.ToString());

        // Removing the entry after display lets the next ClickScreen tap show the following rank,
        // or hide the group once the queue is empty.
        listLevelUpNotify.RemoveAt(0);
        return true;
    }

    /// <summary>
    /// The before column uses playerTempLv, which SetupObtainedExp set from the old exp, and the
    /// after column uses the level from the current exp. The VIP cost bonus is added to both sides,
    /// so only a level table change marks cost as changed. Changed values turn green with an
    /// outline.
    /// </summary>
    private void SetupLevelupInfo(DataTable levelTable)
    {
        int oldActivePoints = levelTable.GetRow<LEVEL_DATA>(playerTempLv).n_MAX_ACT;
        int oldCost = levelTable.GetRow<LEVEL_DATA>(playerTempLv).n_MAX_COST;
        oldCost += PlayerDataModule.Instance.CurrentVIPInfo.GetFunctionValue(VIPFunction.ADD_MAX_COST);

        beforeLvLabel.text = playerTempLv.ToString();
        beforeAPLabel.text = oldActivePoints.ToString();
        beforeCostLabel.text = oldCost.ToString();

        int currentScore = PlayerDataModule.Instance.PlayerInfoData.Exp;
        int currentLevel = ConstDataUtil.GetPlayerLevel(currentScore);

        int nowActivePoints = levelTable.Rows[currentLevel].Field<int>("n_MAX_ACT");
        int nowCost = levelTable.Rows[currentLevel].Field<int>("n_MAX_COST");
        nowCost += PlayerDataModule.Instance.CurrentVIPInfo.GetFunctionValue(VIPFunction.ADD_MAX_COST);

        if (playerTempLv != currentLevel)
        {
            afterLvLabel.color = Color.green;
            afterLvLabel.effectStyle = UILabel.Effect.Outline;
        }

        if (oldActivePoints != nowActivePoints)
        {
            afterAPLabel.color = Color.green;
            afterAPLabel.effectStyle = UILabel.Effect.Outline;
        }

        if (oldCost != nowCost)
        {
            afterCostLabel.color = Color.green;
            afterCostLabel.effectStyle = UILabel.Effect.Outline;
        }

        afterLvLabel.text = currentLevel.ToString();
        afterAPLabel.text = nowActivePoints.ToString();
        afterCostLabel.text = nowCost.ToString();
    }

    /// <summary>
    /// Items are listed first, then cards, then fragments, and the reward pages keep that order.
    /// The list is cleared here first, so entries from an earlier battle are not kept.
    /// </summary>
    public void SetRewardData()
    {
        if (rewardDataList != null)
            rewardDataList.Clear();

        List<int> itemIDList = SaveDataMgr.Instance.GetDropItemIDList();
        if (itemIDList != null)
        {
            for (int i = 0; i < itemIDList.Count; i++)
            {
                int itemID = itemIDList[i];
                // Item IDs of zero or below are skipped.
                if (itemID <= 0)
                    continue;

                var rewardData = new BattleRewardData();
                rewardData.iconType = DNMIcon.IconType.ITEM;
                rewardData.rewardItemID = itemID;
                rewardData.isNew = ItemModule.Instance.IsFirstGetItem(itemID);
                if (null == rewardDataList)
                    rewardDataList = new List<BattleRewardData>();

                rewardDataList.Add(rewardData);
            }
        }

        List<int> cardIDList = SaveDataMgr.Instance.GetDropCardIDList();
        if (cardIDList != null)
        {
            for (int i = 0; i < cardIDList.Count; i++)
            {
                var rewardData = new BattleRewardData();
                rewardData.iconType = DNMIcon.IconType.CARD;
                rewardData.rewardItemID = cardIDList[i];
                rewardData.isNew = CardModule.Instance.IsNewCard(cardIDList[i]);

                if (null == rewardDataList)
                    rewardDataList = new List<BattleRewardData>();
                
                rewardDataList.Add(rewardData);
            }
        }

        // Each fragment drop adds one entry per unit of Amount. For example, Amount 3 from one mob
        // adds three identical entries. Each entry uses the CARD icon with the gallery row's
        // exchange ID, and a drop whose gallery row is missing is skipped.
        List<DropGalleryFragment> fragmentList = SaveDataMgr.Instance.GetDropFragmentList();
        if (fragmentList != null)
        {
            for (int i = 0; i < fragmentList.Count; i++)
            {
                DropGalleryFragment fragment = fragmentList[i];

                if (fragment == null)
                    continue;

                for (int j = 0; j < fragment.Amount; j++)
                {
                    BattleRewardData rewardData = new BattleRewardData();
                    rewardData.iconType = DNMIcon.IconType.CARD;

                    int targetFragmentID = ConstDataUtil.GetFragmentIDFromMobID(fragmentList[i].SourceMob);
                    targetFragmentID = ConstDataUtil.FullToHalf(targetFragmentID);

                    IIIUSTRATIONS gallery = ConstDataReader.Instance.GetRow<IIIUSTRATIONS>((int)ComplexTable.II_ILLUSTRATIONS, targetFragmentID);
                    if (gallery == null) continue;
                    rewardData.rewardItemID = gallery.n_EXCHANGE_ID;
                    rewardData.isFragments = true;

                    if (null == rewardDataList)
                        rewardDataList = new List<BattleRewardData>();

                    rewardDataList.Add(rewardData);
                }
            }
        }
    }

    /// <summary>
    /// Attached by ClickScreen to the spoils group's reward tween, so the reward page and the gold
    /// counter start together once that tween ends.
    /// </summary>
    public void ShowReward()
    {
        SetupReward();
        SetupObtainedGold();
    }

    /// <summary>
    /// Builds one page of up to MaxRewardCountPerPage items from the front of rewardDataList. Each
    /// item reveals after a staggered delay of i * 0.4 + 0.4 seconds, so the first item appears at
    /// 0.4 s and the tenth at 4.0 s. The last item's finish calls RewardShowFinish. An empty list
    /// finishes at once. Without a grid, the screen only becomes leavable.
    /// </summary>
    public void SetupReward()
    {
        if (rewardListGrid == null)
        {
            canReturnToMain = true;
            return;
        }

        tweenerActive = true;
        canReturnToMain = false;

        int rewardCount = 0;
        if (rewardDataList != null)
            rewardCount = rewardDataList.Count;

        if (rewardCount > MaxRewardCountPerPage)
        {
            rewardCount = MaxRewardCountPerPage;
            rewardMoreThanOnePage = true;
        }
        else
        {
            rewardMoreThanOnePage = false;
        }

        if (null == activeRewardTweenerList)
        {
            activeRewardTweenerList = new List<BattleSpoilsItem>();
        }
        else
        {
            activeRewardTweenerList.Clear();
        }

        var rewardPrefab = Singleton<ObjectPoolManager>.Instance.GetPrefab<GameObject>(ModuleBase<BattleModule>.Instance.BattleRewardFxName);

        for (int i = 0; i < rewardCount; i++)
        {
            var rewardData = rewardDataList[i];
            if (rewardData == null)
                continue;

            GameObject rewardObj = NGUITools.AddChild(rewardListGrid.gameObject, spoilsItemPrefab);

            // Names are zero-padded, as in Reward000 to Reward009, so they keep their list order
            // as text.
            rewardObj.name = string.Format("Reward{0:000}", i);
            BattleSpoilsItem item = rewardObj.GetComponent<BattleSpoilsItem>();
            if (item == null)
                continue;

            item.rewardIcon.Type = rewardData.iconType;
            item.rewardIcon.UpdateValue(rewardData.rewardItemID);

            item.placeHolder.delay = i * 0.4f + 0.4f;
            item.bPuzzle = rewardData.isFragments;
            item.bNewRole = rewardData.isNew;
            item.rewardID = rewardData.rewardItemID;

            // In assist battles the chest sprite shows the reward's rank as chosen by
            // GetAssistBattleChestRank.
            if (ModuleBase<BattleModule>.Instance.GetBattleType() == BattleType.ASSIST)
            {
                SetAssistBattleChestSpriteData(item.chestSprite, rewardData);
            }

            if (rewardPrefab != null)
            {
                item.AddFx(rewardPrefab);
            }

            if (i == rewardCount - 1)
            {
                // EventDelegate.Set replaces any earlier listener on this placeholder, so only one
                // finish callback runs.
                EventDelegate.Set(item.placeHolder.onFinished, RewardShowFinish);
            }

            activeRewardTweenerList.Add(item);
        }

        rewardListGrid.repositionNow = true;
        rewardPanel.SetActive(true);
        rewardListGrid.gameObject.SetActive(true);

        if (rewardCount == 0)
        {
            tweenerActive = false;
            canReturnToMain = true;
        }
    }

    /// <summary>
    /// Called when the last reward on a page has revealed. It re-enables taps and allows leaving
    /// the screen unless another page follows.
    /// </summary>
    private void RewardShowFinish()
    {
        tweenerActive = false;
        canReturnToMain = true;
    }

    /// <summary>
    /// Clears the current page and removes its entries from the front of the list before building
    /// the next page. For example, 23 rewards become 13 after the first page and 3 after the
    /// second. When fewer than a full page remain, the list is cleared.
    /// </summary>
    private void ClearAndShowNextRewardPage()
    {
        rewardListGrid.gameObject.SetActive(false);
        
        UIHelper.DestroyChild(rewardListGrid.gameObject);

        if (rewardDataList.Count < MaxRewardCountPerPage)
        {
            rewardDataList.Clear();
        }
        else
        {
            rewardDataList.RemoveRange(0, MaxRewardCountPerPage);
        }

        SetupReward();
    }

    /// <summary>
    /// Gold counts from goldBefore to goldAfter. currentMoney is left holding goldAfter so the next
    /// bonus step counts on from there.
    /// </summary>
    public void SetupObtainedGold(int goldBefore, int goldAfter, EventDelegate.Callback callBack = null)
    {
        goldLabelTweener.from = goldBefore;
        goldLabelTweener.to = goldAfter;

        int obtainedGold = goldAfter - goldBefore;
        // A zero or negative gain makes the counter jump straight to its end value.
        if (obtainedGold <= 0)
        {
            goldLabelTweener.duration = 0f;
            obtainedGoldLabel.text = string.Empty;
        }
        else
        {
            obtainedGoldLabel.text = string.Empty;
        }

        // Set replaces the tweener's previous finish callback, so each gold step chains only to
        // the step given here.
        if (callBack != null)
            EventDelegate.Set(goldLabelTweener.onFinished, callBack);

        // ResetToBeginning applies the new range before playing.
        goldLabelTweener.ResetToBeginning();
        goldLabelTweener.PlayForward();

        currentMoney = goldAfter;
    }

    /// <summary>
    /// Counts only the base gold gain, with the bonuses held back for their own steps. For example,
    /// 1000 before and 1800 now, with a 200 special-kill bonus and a 100 time bonus, gives a base
    /// of 1500. The label counts 0 to 500, then the bonus steps take it to 700 and 800.
    /// </summary>
    public void SetupObtainedGold()
    {
        currentMoney = SaveDataMgr.Instance.OldGold;
        int goldAfter = PlayerDataModule.Instance.PlayerInfoData.Gold;
        if (BattleModule.Instance.SpecialSkillKill)
            goldAfter = goldAfter - SaveDataMgr.Instance.BonusMoney;

        if (BattleModule.Instance.TimeEventAchievement)
            goldAfter = goldAfter - SaveDataMgr.Instance.TimeBonusMoney;

        // Clamped at 0 before the old gold is subtracted from it.
        if (goldAfter < 0)
            goldAfter = 0;

        SetupObtainedGold(0, goldAfter - currentMoney, ShowSpecialKillSprite);
    }

    /// <summary>
    /// First link after the base gold. Without a special kill it moves straight on to the
    /// time-event check. Otherwise it drops the achievement sprite into the next free slot and adds
    /// the bonus when the drop ends.
    /// </summary>
    private void ShowSpecialKillSprite()
    {
        if (!BattleModule.Instance.SpecialSkillKill)
        {
            ShowTimeEventSprite();
            return;
        }

        specialKillAchievementObj.transform.localPosition = GetExtraSpritePos();

        specialKillAchievementObj.SetActive(true);
        // Begin is used to get the tween on the object, then its duration and range are replaced:
        // 0.2 s from 5x down to 1x scale.
        TweenScale ts = TweenScale.Begin(specialKillAchievementObj, 1.0f, new Vector3(1f, 1f, 1f));
        ts.duration = 0.2f;
        ts.from = new Vector3(5, 5, 1);
        ts.to = new Vector3(1, 1, 1);
        EventDelegate.Add(ts.onFinished, SetSpecialKillMoney);
        ts.ResetToBeginning();
        ts.PlayForward();

    }

    /// <summary>
    /// Counts on from the base gold by the special-kill bonus, then moves to the time-event step.
    /// </summary>
    private void SetSpecialKillMoney()
    {
        SetupObtainedGold(currentMoney, currentMoney + SaveDataMgr.Instance.BonusMoney, ShowTimeEventSprite);
    }

    /// <summary>
    /// Last link in the gold chain, and it runs only when the time-event achievement was earned.
    /// The sprite takes the next extra-sprite slot, so it sits apart from the special-kill sprite
    /// when both appear.
    /// </summary>
    private void ShowTimeEventSprite()
    {
        if (!BattleModule.Instance.TimeEventAchievement)
            return;

        timeSuddenAchievementObj.transform.localPosition = GetExtraSpritePos();
        timeSuddenAchievementObj.SetActive(true);
        TweenScale ts = TweenScale.Begin(timeSuddenAchievementObj, 1.0f, new Vector3(1f, 1f, 1f));
        ts.duration = 0.2f;
        ts.from = new Vector3(5, 5, 1);
        ts.to = new Vector3(1, 1, 1);
        EventDelegate.Add(ts.onFinished, SetTimeEventMoney);
        ts.ResetToBeginning();
        ts.PlayForward();
    }

    private void SetTimeEventMoney()
    {
        SetupObtainedGold(currentMoney, currentMoney + SaveDataMgr.Instance.TimeBonusMoney);
    }

    /// <summary>
    /// Replays the current gold tween with zero duration so it lands on its end value. It also
    /// shows each earned achievement sprite at full scale with its scale tween disabled, and hides
    /// the ones not earned.
    /// </summary>
    private void SkipShowMoney()
    {
        obtainedGoldLabel.gameObject.SetActive(false);
        goldLabelTweener.duration = 0f;
        goldLabelTweener.ResetToBeginning();
        goldLabelTweener.PlayForward();

        if (BattleModule.Instance.SpecialSkillKill)
        {
            specialKillAchievementObj.transform.localScale = new Vector3(1f, 1f, 1f);
            TweenScale ts = specialKillAchievementObj.GetComponent<TweenScale>();
            if (ts != null)
                ts.enabled = false;
            specialKillAchievementObj.SetActive(true);
        }
        else
        {
            specialKillAchievementObj.SetActive(false);
        }

        if (BattleModule.Instance.TimeEventAchievement)
        {
            timeSuddenAchievementObj.transform.localScale = new Vector3(1f, 1f, 1f);
            TweenScale ts = timeSuddenAchievementObj.GetComponent<TweenScale>();
            if (ts != null)
                ts.enabled = false;
            timeSuddenAchievementObj.SetActive(true);
        }
        else
        {
            timeSuddenAchievementObj.SetActive(false);
        }
    }

    /// <summary>
    /// The price is the BASIC_REVIVE_COST variable. With turn fixed at 1 the multiplier is 1, so
    /// the price equals that variable. Resurrect also uses the returned value for its affordability
    /// check.
    /// </summary>
    private int SetResurrectDiamond()
    {
        int levelFee = ConstDataUtil.GetIVariable("BASIC_REVIVE_COST");
        int turn = 1;
        int ret = levelFee * (1 + (turn - 1));
        resurrectDiamondNumberLabel.text = "X " + ret;

        return ret;
    }

    /// <summary>
    /// Passes the remaining free revives and the limit to UI text 1385. For example, a limit of 3
    /// with 1 used passes 2 and 3. For a player with no guild member data, the label is left as it
    /// was.
    /// </summary>
    private void SetFreeResurrectConsumption()
    {
        GuildMemberData myself = GuildModule.Instance.GetMyGuildMemberData();
        int ReviveCountLimit = GuildTalentModule.Instance.GetGuildSkillValue(GuildSkillFunction.FREE_REBORN_TIMES);
        if(myself != null)
            freeRsurrectConsumptionLabel.text = ConstDataUtil.GetUIText(1385, new object[] { ReviveCountLimit - myself.m_FreeRebornCount, ReviveCountLimit });
    }

    /// <summary>
    /// Shows the not-enough-diamond message when the balance is below the revive price. Otherwise
    /// it sends the reborn request.
    /// </summary>
    private void Resurrect(GameObject obj)
    {
        if (PlayerDataModule.Instance.TotalDiamond < SetResurrectDiamond())
        {
            DNMTools.ShowDiamondNotEnoughMessage(null, null);
            return;
        }

        System.Action<bool> cb = delegate(bool success)
        {
        };
    
        BattleModule.Instance.SendBattleRebornToServer(cb);
    }

    private void FreeResurrect(GameObject obj)
    {
        BattleModule.Instance.SendBattleFreeRebornToServer(FreeResurrectMessageHandler);
    }

    /// <summary>
    /// On success, the actor is revived and the result UI closes. On failure, the free button is
    /// swapped for the paid revive group.
    /// </summary>
    private void FreeResurrectMessageHandler(bool submit)
    {
        if (submit)
        {
            Singleton<DnmAIModule>.Instance.DoReliveActor();
            Singleton<UIManager>.Instance.Close(UIName.Battle_Result, false);
        }
        else
        {
            NGUITools.SetActive(freeResurrectObj.gameObject, false);
            NGUITools.SetActive(resurrectObj.gameObject, true);
        }
    }

    /// <summary>
    /// Game over is triggered only after the server confirms the battle end.
    /// </summary>
    private void GiveUpBattle(GameObject obj)
    {
        ModuleBase<BattleModule>.Instance.SendBattleEndToServer(false, false, (bool IsReceive) =>
        {
            if (IsReceive)
            {
                Singleton<DnmAIModule>.Instance.DoGameOver();

            }
        });
    }

    /// <summary>
    /// Builds the reward list, hides every counter label and tweener, and shows their groups. When
    /// the group's scale tween finishes it starts the chain hurt, kill, find, total. Rewards are
    /// shown later by ClickScreen.
    /// </summary>
    private void ShowAssistBattleResult(IOperation op)
    {
        if (assistBattleResultGroup == null)
            return;

        SetRewardData();

        hurtLabel.gameObject.SetActive(false);
        killLabel.gameObject.SetActive(false);
        findLabel.gameObject.SetActive(false);
        assistTotalLabel.gameObject.SetActive(false);

        hurtLabelTweener.gameObject.SetActive(false);
        killLabelTweener.gameObject.SetActive(false);
        findLabelTweener.gameObject.SetActive(false);
        assistTotalLabelTweener.gameObject.SetActive(false);

        hurtLabelGroup.SetActive(true);
        killLabelGroup.SetActive(true);
        findLabelGroup.SetActive(true);
        assistTotalGroup.SetActive(true);

        tweenerActive = true;
        canReturnToMain = false;
        TweenScale ts = assistBattleResultGroup.GetComponent<TweenScale>();
        if (ts != null)
            EventDelegate.Add(ts.onFinished, ShowAssistHurt);

        Vector3 position = assistBattleResultGroup.transform.localPosition;
        if (win)
            position.y = -70;
        else
            position.y = -70;
        assistBattleResultGroup.transform.localPosition = position;

        assistBattleResultGroup.SetActive(true);
    }

    #region Assist BattleResult Animation
    /// <summary>
    /// First counter in the assist chain. It counts hurt points up from 0 and is started by
    /// activating the tweener's GameObject.
    /// </summary>
    private void ShowAssistHurt()
    {
        hurtLabel.gameObject.SetActive(true);

        int hurtFrom = 0;
        int hurtTo = assistHurtPoints;

        hurtLabelTweener.from = hurtFrom;
        hurtLabelTweener.to = hurtTo;
        EventDelegate.Add(hurtLabelTweener.onFinished, ShowAssistKill);
        hurtLabelTweener.gameObject.SetActive(true);
    }

    /// <summary>
    /// A zero kill score skips this counter and goes straight to find.
    /// </summary>
    private void ShowAssistKill()
    {
        if (assistKillPoints <= 0)
        {
            ShowAssistFind();
            return;
        }
        killLabel.gameObject.SetActive(true);

        int killFrom = 0;
        int killTo = assistKillPoints;

        killLabelTweener.from = killFrom;
        killLabelTweener.to = killTo;
        EventDelegate.Add(killLabelTweener.onFinished, ShowAssistFind);
        killLabelTweener.gameObject.SetActive(true);
    }

    /// <summary>
    /// A zero find score skips this counter and goes straight to the total.
    /// </summary>
    private void ShowAssistFind()
    {
        if (assistFindPoints <= 0)
        {
            ShowAssistTotal();
            return;
        }

        findLabel.gameObject.SetActive(true);

        int findFrom = 0;
        int findTo = assistFindPoints;

        findLabelTweener.from = findFrom;
        findLabelTweener.to = findTo;
        EventDelegate.Add(findLabelTweener.onFinished, ShowAssistTotal);
        findLabelTweener.gameObject.SetActive(true);
    }

    /// <summary>
    /// The total counter always runs. Its finish clears tweenerActive but leaves canReturnToMain
    /// false until the rewards have been shown.
    /// </summary>
    private void ShowAssistTotal()
    {
        assistTotalLabel.gameObject.SetActive(true);

        assistTotalLabelTweener.from = 0;
        assistTotalLabelTweener.to = assistTotalPoints;
        EventDelegate.Add(assistTotalLabelTweener.onFinished, AssistShowFinish);
        assistTotalLabelTweener.gameObject.SetActive(true);
    }

    private void AssistShowFinish()
    {
        tweenerActive = false;
    }

    /// <summary>
    /// Ranks 1, 2 and 3 each choose a chest sprite at 140 by 140, centred. Any other value leaves
    /// the sprite unchanged.
    /// </summary>
    private void SetAssistBattleChestSpriteData(UISprite targetSprite, BattleRewardData data)
    {
        if (targetSprite == null || data == null)
            return;

        switch (GetAssistBattleChestRank(data))
        {
            case 1:
                targetSprite.spriteName = "U_FIGHT__ITEM_01";
                targetSprite.width = 140;
                targetSprite.height = 140;
                targetSprite.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                break;

            case 2:
                targetSprite.spriteName = "U_FIGHT__ITEM_01_02";
                targetSprite.width = 140;
                targetSprite.height = 140;
                targetSprite.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                break;

            case 3:
                targetSprite.spriteName = "U_FIGHT__ITEM_01_03";
                targetSprite.width = 140;
                targetSprite.height = 140;
                targetSprite.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Reads the card or item row's intensity. With the thresholds at 2 and 5, intensity 2 or below
    /// gives Copper, 3 or 4 gives Silver, and 5 or more gives Gold. A missing row gives Copper.
    /// Copper is checked first, so it wins if the thresholds overlap.
    /// </summary>
    private int GetAssistBattleChestRank(BattleRewardData data)
    {
        if (data.iconType == DNMIcon.IconType.CARD)
        {
            CARD_DATA cardData = ConstDataReader.Instance.GetRow<CARD_DATA>((int)ComplexTable.C_CARD, data.rewardItemID);
            if (cardData == null)
                return (int)AssistBattleChestRank.Copper;

            if (cardData.n_INTENSITY <= ConstDataUtil.GetIVariable("RAID_TREASURE_RANGER2", 2))
                return (int)AssistBattleChestRank.Copper;

            if (cardData.n_INTENSITY >= ConstDataUtil.GetIVariable("RAID_TREASURE_RANGER", 5))
                return (int)AssistBattleChestRank.Gold;

            return (int)AssistBattleChestRank.Silver;
        }
        else
        {
            ITEM_DATA itemData = ConstDataReader.Instance.GetRow<ITEM_DATA>((int)ComplexTable.I_ITEM, data.rewardItemID);
            if (itemData == null)
                return (int)AssistBattleChestRank.Copper;

            if (itemData.n_INTENSITY <= ConstDataUtil.GetIVariable("RAID_TREASURE_RANGER2", 2))
                return (int)AssistBattleChestRank.Copper;

            if (itemData.n_INTENSITY >= ConstDataUtil.GetIVariable("RAID_TREASURE_RANGER", 5))
                return (int)AssistBattleChestRank.Gold;

            return (int)AssistBattleChestRank.Silver;
        }
    }
    #endregion

    #region Survival BattleResult Animation / 生存戦

    /// <summary>
    /// Shows the stage number at once and counts the points up after the group's scale tween. On a
    /// win the group sits at y -40, and on a loss at y -120.
    /// </summary>
    private void ShowSurvivalBattleResult(IOperation op)
    {
        if (survivalBattleResultGroup == null)
            return;

        SetRewardData();

        tweenerActive = true;
        canReturnToMain = false;

        survivalPointsTweener.gameObject.SetActive(false);
        survivalNumberLabel.text = survivalNumber.ToString();

        TweenScale ts = survivalBattleResultGroup.GetComponent<TweenScale>();
        if (ts != null)
            EventDelegate.Add(ts.onFinished, ShowSurvivalPoints);

        Vector3 position = survivalBattleResultGroup.transform.localPosition;
        if (win)
            position.y = -40;
        else
            position.y = -120;
        survivalBattleResultGroup.transform.localPosition = position;

        survivalBattleResultGroup.SetActive(true);
    }

    /// <summary>
    /// Counts survival points up from 0. Its finish re-enables taps.
    /// </summary>
    private void ShowSurvivalPoints()
    {
        survivalPointsTweener.from = 0;
        survivalPointsTweener.to = survivalPoints;
        EventDelegate.Add(survivalPointsTweener.onFinished, SurvivalTweenFinished);
        survivalPointsTweener.gameObject.SetActive(true);
    }

    private void SurvivalTweenFinished()
    {
        tweenerActive = false;
    }

    #endregion

    #region PVP BattleResult Animation
    /// <summary>
    /// Reuses the exp group and exp bar for the PVP score, and shows the grade icon for the score
    /// before the battle.
    /// </summary>
    private void ShowPVPBattleResult(IOperation op)
    {
        if (pvpBattleResultGroup == null)
            return;

        pvpBattleResultGroup.SetActive(true);

        if (expGroup == null)
            return;

        playerNameLabel.text = PlayerDataModule.Instance.PlayerInfoData.Name;
        expGroup.SetActive(true);

        pvpOldScore = PVPModule.Instance.MyOldPVPScore;
        pvpNewScore = PlayerDataModule.Instance.PlayerPVPInfoData.score;
        pvpGrade.spriteName = PVPModule.Instance.GetGradeIconName(pvpOldScore);
        pvpGradeBackground.spriteName = PVPModule.Instance.GetGradeIconBackgroundName(pvpOldScore);

        SetupObtainedPVPPoints();
    }

    /// <summary>
    /// A gain uses text 738, and a loss uses text 739 with the absolute value. For example, 1450 to
    /// 1380 shows 70 with text 739. The bar then starts from the old score.
    /// </summary>
    private void SetupObtainedPVPPoints()
    {
        int oldGrade = pvpOldScore;
        int currentScore = pvpNewScore;
        int obtainedScore = currentScore - oldGrade;

        if (obtainedScore >= 0)
        {
            expUIString = ConstDataUtil.GetUIText(738);
            expLabel.text = expUIString.Replace("$V1", obtainedScore.ToString());
        }
        else
        {
            expUIString = ConstDataUtil.GetUIText(739);
            obtainedScore = -1 * obtainedScore;
            expLabel.text = expUIString.Replace("$V1", obtainedScore.ToString());
        }

        tweenerActive = true;
        canReturnToMain = false;

        SetupPVPPointProgressTweener(oldGrade);
    }

    /// <summary>
    /// Starts the next bar segment after a grade boundary was crossed. Going up, it starts at the
    /// new grade's lower bound. Going down, it starts at the top of the lower grade, one below the
    /// upper bound found for pvpPointsTemp.
    /// </summary>
    private void SetupPVPProgress()
    {
        int scoreBefore = 0;
        if (pvpLevelUp)
        {
            scoreBefore = GetPVPLowerRankScoreByScore(pvpPointsTemp);
        }
        else
        {
            scoreBefore = GetPVPUpperRankScoreByScore(pvpPointsTemp) - 1;
        }

        SetupPVPPointProgressTweener(scoreBefore);
    }

    /// <summary>
    /// Draws one grade's segment of the PVP bar. With rank points 0, 1000 and 2000, 1450 lies in
    /// 1000..1999 with a span of 999, so the bar starts at 450/999. If the new score is 1380 it
    /// ends at 380/999. If the new score is 900, the bar drops to 0 and SetupPVPProgress redraws
    /// the 0..999 grade from full down to 900/999. If the new score is 2100, the bar fills and the
    /// next grade is drawn.
    /// </summary>
    private void SetupPVPPointProgressTweener(int currentPoints)
    {
        int currentScore = pvpNewScore;

        int scoreToNextGrade = GetPVPUpperRankScoreByScore(currentPoints) - 1;
        int rankScore = GetPVPLowerRankScoreByScore(currentPoints);

        int nextRankScore = scoreToNextGrade - rankScore;
        int expFrom = currentPoints - rankScore;

        int expTo = currentScore - rankScore;


        expProgressTweener.from = (float)expFrom / nextRankScore;

        // When no row lies above currentPoints, the upper lookup returns 0, scoreToNextGrade
        // becomes -1, and the bar is drawn full.
        if (currentPoints > scoreToNextGrade)
        {
            expProgressTweener.from = 1f;
            expProgressTweener.to = 1f;
            EventDelegate.Add(expProgressTweener.onFinished, ShowPVPLevelChange, true);
        }
        else if (currentScore > scoreToNextGrade)
        {
            pvpPointsTemp = scoreToNextGrade + 1;
            pvpLevelUp = true;
            expProgressTweener.to = 1f;
            EventDelegate.Add(expProgressTweener.onFinished, SetupPVPProgress, true);
        }
        else if (currentScore < rankScore)
        {
            pvpPointsTemp = rankScore - 1;
            pvpLevelUp = false;
            expProgressTweener.to = 0f;
            EventDelegate.Add(expProgressTweener.onFinished, SetupPVPProgress, true);
        }
        else
        {
            expProgressTweener.to = (float)expTo / nextRankScore;
            EventDelegate.Add(expProgressTweener.onFinished, ShowPVPLevelChange, true);
        }

        expProgressTweener.ResetToBeginning();
        expProgressTweener.PlayForward();
    }

    /// <summary>
    /// Sets canReturnToMain first, so the screen can be left whether or not a buff is shown. The
    /// buff panel appears only when the buff changed, is non-zero and has a non-empty name.
    /// </summary>
    private void ShowPVPGetBonusBuff()
    {
        canReturnToMain = true;

        if (PVPModule.Instance.MyOldPVPBonusBuffID == PlayerDataModule.Instance.PlayerPVPInfoData.Buff)
            return;

        if (PlayerDataModule.Instance.PlayerPVPInfoData.Buff == 0)
            return;

        if (pvpBonusBuffGroup == null)
            return;

        string buffName = PVPModule.Instance.GetPVPBuffName(PlayerDataModule.Instance.PlayerPVPInfoData.Buff);

        if (buffName == string.Empty)
            return;

        pvpBonusBuffName.text = buffName;
        pvpBonusBuffGroup.SetActive(true);
    }

    /// <summary>
    /// Compares the grade row IDs for the old and new scores. With no change it goes on to the buff
    /// step. Otherwise it shows the new grade's name and icons and plays the rank effect.
    /// ClickScreen's PVP branch dismisses this panel and then calls the buff step.
    /// </summary>
    private void ShowPVPLevelChange()
    {
        tweenerActive = false;

        int grade = GetPVPGradeByScore(pvpOldScore);

        int nowGrade = GetPVPGradeByScore(pvpNewScore);

        if (nowGrade == grade)
        {
            ShowPVPGetBonusBuff();
            return;
        }

        if (pvpLevelChangeGroup == null)
            return;

        string gradeName = PVPModule.Instance.GetGradeName(pvpNewScore);

        if (gradeName == string.Empty)
            return;

        string levelUp = ConstDataUtil.GetUIText(399);
        pvpLevelName.text = levelUp.Replace("$V1", gradeName);
        pvpLevelupGrade.spriteName = PVPModule.Instance.GetGradeIconName(pvpNewScore);
        pvpLevelupGradeBackground.spriteName = PVPModule.Instance.GetGradeIconBackgroundName(pvpNewScore);
        pvpLevelChangeGroup.SetActive(true);

        PVPRankEffect.Execute(null);
        GameObject effectPrefab = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetFX("U_MAIN_023_FX_01"), true, false);
        if (effectPrefab != null)
        {
            NGUITools.AddChild(PVPRankGroup, effectPrefab);
        }
    }
    #endregion

    // GVG

    private void ShowGVGBattleResult(IOperation op)
    {
        // Hides all four GVG rows and builds the reward list. After the group's scale tween, the
        // coroutine reveals the rows. A win against a player leaves space for the remaining-time
        // row, so the score row sits lower, at y -155. Otherwise the time row stays hidden and the
        // score row moves up to y -130.
        if (GVGResultGroup == null)
            return;

        GVGResultGroup.SetActive(true);

        NGUITools.SetActive(labelGVGRemainTime, false);
        NGUITools.SetActive(labelGVGScore, false);
        NGUITools.SetActive(labelGVGRemainTimeNum.gameObject, false);
        NGUITools.SetActive(labelGVGScoreNum.gameObject, false);

       SetRewardData();

        tweenerActive = true;
        canReturnToMain = false;

        TweenScale ts = GVGResultGroup.GetComponent<TweenScale>();
        if (ts != null)
            EventDelegate.Add(ts.onFinished, delegate()
            {
                StartCoroutine(waitAndPlayGVGResult());
            });

        GVGRivalType gvgRivalType = GuildWarModule.Instance.gvgRivalType;
        if (win && gvgRivalType == GVGRivalType.PLAYER_TYPE)
        {
            labelGVGScore.gameObject.transform.localPosition = new Vector3(-130, -155, 0);
            tweenLabelGVGScore.gameObject.transform.localPosition = new Vector3(130, -155, 0);
        }
        else
        {
            NGUITools.SetActive(labelGVGRemainTime, false);
            NGUITools.SetActive(tweenLabelGVGRemainTime.gameObject, false);
            labelGVGScore.gameObject.transform.localPosition = new Vector3(-130, -130, 0);
            tweenLabelGVGScore.gameObject.transform.localPosition = new Vector3(130, -130, 0);
        }
        
    }

    /// <summary>
    /// Clears tweenerActive first, so taps are accepted while the counters run. For a win against a
    /// player, the remaining time counts down to 0, and one second later the score counts up from
    /// 0. In every other case only the score counts. Each finish sets the flag that ClickScreen's
    /// GVG branch waits for.
    /// </summary>
    IEnumerator waitAndPlayGVGResult()
    {
        tweenerActive = false;

        GVGRivalType gvgRivalType = GuildWarModule.Instance.gvgRivalType;
        if (win && gvgRivalType == GVGRivalType.PLAYER_TYPE)
        {
            short remainTimeBefore = GuildWarModule.Instance.GVGRemainTime;
            short remainTimeAfter = 0;
            labelGVGRemainTimeNum.text = remainTimeBefore.ToString();
            tweenLabelGVGRemainTime.from = remainTimeBefore;
            tweenLabelGVGRemainTime.to = remainTimeAfter;
            EventDelegate.Add(tweenLabelGVGRemainTime.onFinished, delegate()
            {
                m_bShowGVGRemainTime = true;
            });
            NGUITools.SetActive(labelGVGRemainTime, true);
            NGUITools.SetActive(tweenLabelGVGRemainTime.gameObject, true);

            yield return new WaitForSeconds(1f);

            labelGVGScoreNum.text = "0";
            int GVGScoreBefore = 0;
            int GVGScoreAfter = GuildWarModule.Instance.GVGGetScore;
            tweenLabelGVGScore.from = GVGScoreBefore;
            tweenLabelGVGScore.to = GVGScoreAfter;
            EventDelegate.Add(tweenLabelGVGScore.onFinished, delegate()
            {
                m_bShowGVGScore = true;
            });
            NGUITools.SetActive(tweenLabelGVGScore.gameObject, true);
            NGUITools.SetActive(labelGVGScore.gameObject, true);
        }
        else
        {
            labelGVGScoreNum.text = "0";
            int GVGScoreBefore = 0;
            int GVGScoreAfter = GuildWarModule.Instance.GVGGetScore;
            tweenLabelGVGScore.from = GVGScoreBefore;
            tweenLabelGVGScore.to = GVGScoreAfter;
            EventDelegate.Add(tweenLabelGVGScore.onFinished, delegate()
            {
                m_bShowGVGScore = true;
            });
            NGUITools.SetActive(tweenLabelGVGScore.gameObject, true);
            NGUITools.SetActive(labelGVGScore.gameObject, true);
        }
    }

    /// <summary>
    /// Advances the screen one stage per tap. After a normal, activity or branch win, the order is:
    /// each rank notification, then guild exp (guild members, not in branch battles), party exp,
    /// each card level-up, each cheer unlock, the spoils, then any further reward pages. Assist and
    /// survival go to the spoils. PVP dismisses the grade panel. GVG ends after a loss or shows the
    /// spoils after a win. A tap that no branch handles falls through to the exit check at the end.
    /// </summary>
    public void ClickScreen(GameObject obj = null)
    {
        if (tweenerActive)
            return;

        if (bClickCD)
            return;

        switch (curResultType)
        {
            case BattleType.Normal:
            case BattleType.Activity:
            case BattleType.BRANCH:
                if (win)
                {
                    if (battleSpoilsGroup.activeSelf == false)
                    {
                        // Level Up Notify
                        if (NGUITools.GetActive(levelUpNotifyGroup))
                        {
                            ShowLevelUpNotify();
                            if (levelUpStatsGroup != null)
                            {
                                levelUpStatsGroup.SetActive(true);
                            }
                            return;
                        }

                            

                        // Guild Start
                        bool isGuild = false;
                        // The guild panel is shown only when it has not been shown yet, the player
                        // is in a guild and the battle is not a branch battle. If any of these
                        // fails, the tap goes on to party exp.
                        if ((curResultType != BattleType.BRANCH) && (m_bShowGuildrExp == false) && GuildModule.Instance.MyGuild != null)
                        {
                            NGUITools.SetActive(levelUpStatsGroup, false);
                            NGUITools.SetActive(guildExpResultGroup, true);
                            isGuild = true;
                        }
                        

                        if (isGuild)
                        {
                            NGUITools.SetActive(labelGuildExp, false);
                            NGUITools.SetActive(labelGuildExpNum.gameObject, false);
                            NGUITools.SetActive(labelRecoverAP, false);
                            NGUITools.SetActive(labelRecoverAPNum.gameObject, false);
                            // Guild exp is the battle exp scaled by variable 309 as a percentage,
                            // using integer division. For example, 250 exp at 40 gives 100.
                            int guildExp = SaveDataMgr.Instance.GetEXP;
                            int guildExpRateFromConst = ConstDataUtil.GetIVariable(309);
                            guildExp = guildExp * guildExpRateFromConst / 100;
                            labelGuildExpNum.text = guildExp.ToString();

                            short guildReward = BattleModule.Instance.recoverAP;
                            // With no AP recovered the exp row is centred at y 0. Otherwise it
                            // moves up to y 25 and the AP row is shown beneath it.
                            if (guildReward == 0)
                            {
                                labelGuildExp.transform.localPosition = new Vector3(-130, 0, 0);
                                labelGuildExpNum.transform.localPosition = new Vector3(130, 0, 0);
                            }
                            else
                            {
                                labelGuildExp.transform.localPosition = new Vector3(-130, 25, 0);
                                labelGuildExpNum.transform.localPosition = new Vector3(130, 25, 0);
                                labelRecoverAPNum.text = guildReward.ToString();
                                NGUITools.SetActive(labelRecoverAP, true);
                                NGUITools.SetActive(labelRecoverAPNum.gameObject, true);
                            }

                            NGUITools.SetActive(labelGuildExp, true);
                            NGUITools.SetActive(labelGuildExpNum.gameObject, true);

                            m_bShowGuildrExp = true;
                            return;
                        }
                        else if (m_bShowActorExp == false)
                        {
                            NGUITools.SetActive(guildExpResultGroup, false);
                            NGUITools.SetActive(levelUpStatsGroup, false);
                            NGUITools.SetActive(m_GroupActorInfo, true);
                            ShowActorExp();
                            m_bShowActorExp = true;
                            return;
                        }
                        else if(_showCardLevelUpDetail())
                        {
                            return;
                        }
                        else if (_showCardOpenCheer())
                        {
                            return;
                        }
                        else
                        {
                            // Guild End
                            battleResultGroup.SetActive(false);
                            expGroup.SetActive(false);
                            levelUpStatsGroup.SetActive(false);

                            // Set replaces earlier listeners so ShowReward runs once, when the
                            // spoils group's reward tween ends.
                            EventDelegate.Set(getRewardTweener.onFinished, ShowReward);
                            battleSpoilsGroup.SetActive(true);
                            return;
                        }
                    }
                    else
                    {
                        // On the spoils page a tap moves to the next page while more remain. On
                        // the last page it falls through to the exit check.
                        if (rewardMoreThanOnePage)
                        {
                            ClearAndShowNextRewardPage();
                            return;
                        }
                    }

                    
                }
                break;
            case BattleType.ASSIST:
                if (battleResultGroup.activeSelf && !tweenerActive)
                {
                    battleResultGroup.SetActive(false);

                    EventDelegate.Set(getRewardTweener.onFinished, ShowReward);
                    battleSpoilsGroup.SetActive(true);
                    return;
                }
                break;
            case BattleType.Living:
                if (battleSpoilsGroup.activeSelf == false)
                {
                    battleResultGroup.SetActive(false);
                    expGroup.SetActive(false);
                    levelUpStatsGroup.SetActive(false);
                    survivalBattleResultGroup.SetActive(false);
                    EventDelegate.Set(getRewardTweener.onFinished, ShowReward);
                    battleSpoilsGroup.SetActive(true);
                    return;
                }
                else
                {
                    if (rewardMoreThanOnePage)
                    {
                        ClearAndShowNextRewardPage();
                        return;
                    }
                }
                break;
            case BattleType.PVP:
                if (pvpLevelChangeGroup.activeSelf)
                {
                    pvpLevelChangeGroup.SetActive(false);
                    ShowPVPGetBonusBuff();
                    return;
                }
                break;
            case BattleType.GVG:
                // Does nothing until a GVG counter has finished. After that, a loss marks the
                // screen finished and ends the game, while a win swaps to the spoils. When the
                // result group is no longer active, the tap ends the game.
                if (m_bShowGVGRemainTime || m_bShowGVGScore)
                {
                    if (battleResultGroup.activeSelf && tweenerActive == false)
                    {
                        if (!win)
                        {
                            RewardShowFinish();
                            Singleton<DnmAIModule>.Instance.DoGameOver();
                            return;
                        }
                        else
                        {
                            battleResultGroup.SetActive(false);

                            EventDelegate.Set(getRewardTweener.onFinished, ShowReward);
                            battleSpoilsGroup.SetActive(true);
                            return;
                        }
                    }
                    else
                    {
                        Singleton<DnmAIModule>.Instance.DoGameOver();
                    }
                }
                break;
        }

        // Reached only by taps no branch consumed. A lost assist battle goes straight to game
        // over. Otherwise the teammate invite popup is tried first, and game over follows only
        // when there is no teammate.
        if (!canReturnToMain)
            return;

        if (!win && curResultType == BattleType.ASSIST)
            Singleton<DnmAIModule>.Instance.DoGameOver();
        else
        {
            if (!ShowInviteTeammate())
                Singleton<DnmAIModule>.Instance.DoGameOver();
        }
    }

    /// <summary>
    /// 不定次数点击获得奖励
    /// </summary>
    private bool _showCardLevelUpDetail()
    {
        // Shows the first queued card's before and after stats. It replays the slide and fade
        // tweens and moves the actor's model under m_ModelRoot in idle pose, with an unlit black
        // shader on the model's layer. It returns true after removing that card from the queue, or
        // hides the panel and returns false when the queue is empty.
        if (m_vActorLvUp != null && m_vActorLvUp.Count > 0)
        {
            NGUITools.SetActive(expGroup, false);
            NGUITools.SetActive(m_GroupActorInfo, false);
            NGUITools.SetActive(m_GroupActorLevelUp, true);
            NGUITools.SetActiveChildren(m_ModelRoot, false);
            if (null != m_TwXBefore)
            {
                m_TwXBefore.ResetToBeginning();
                m_TwXBefore.PlayForward();
            }
            if (null != m_TwABefore)
            {
                m_TwABefore.ResetToBeginning();
                m_TwABefore.PlayForward();
            }
            if (null != m_TwXAfter)
            {
                m_TwXAfter.ResetToBeginning();
                m_TwXAfter.PlayForward();
            }
            if (null != m_TwAAfter)
            {
                m_TwAAfter.ResetToBeginning();
                m_TwAAfter.PlayForward();
            }
            long ID = m_vActorLvUp[0];
            var aiMachine = Singleton<DnmAIModule>.Instance.GetAIMachine(ID);
            if (null != aiMachine && null != aiMachine.m_Behaviour && null != m_ModelRoot)
            {
                if(null != aiMachine.m_Behaviour)
                {
                    NGUITools.SetActive(aiMachine.m_ActorObj, true);
                    if (null != aiMachine.m_Behaviour.m_Behaviour)
                        aiMachine.m_Behaviour.m_Behaviour.HideOther();

                    TweenColor tweenColor = UITweener.Begin<TweenColor>(aiMachine.m_ActorObj, 0f);
                    if (null != tweenColor)
                        tweenColor.enabled = false;

                    ActorIdleCommand cmdIdle = new ActorIdleCommand();
                    cmdIdle.commandType = ActorCommandType.Idle;
                    aiMachine.m_Behaviour.DoCmd(cmdIdle);
                }
                // Reparenting and resetting the transform put the model at the root's origin at
                // unit scale, whatever its battle placement was.
                Transform t = aiMachine.m_Behaviour.CachedTransform;
                t.parent = m_ModelRoot.transform;
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;

                if(null != aiMachine.m_ActorObj)
                {
                    Actor3DUpgradeInfo tmpActor3D = aiMachine.m_ActorObj.GetComponent<Actor3DUpgradeInfo>();
                    if (null != tmpActor3D)
                    {
                        // If the shader is not found, the model keeps its own shader and light
                        // probe setting.
                        Shader shaderToUse = Shader.Find("Custom/SimpleNoLight");
                        if (null != shaderToUse)
                        {
                            tmpActor3D.UseLightProbes(false);
                            tmpActor3D.ReplaceShader(shaderToUse);
                            tmpActor3D.ReplaceColor(Color.black);
                        }
                    }
                    NGUITools.SetLayer(aiMachine.m_ActorObj, m_ModelRoot.layer);
                }
            }

            m_vActorLvUp.RemoveAt(0);
            UpdateActorLevelUpData(ID);

            return true;
        }
        NGUITools.SetActive(m_GroupActorLevelUp, false);
        return false;
    }

    /// <summary>
    /// 显示前可能会提示开启的卡片属性
    /// </summary>
    private bool _showCardOpenCheer()
    {
        // Returns false and hides the panel when no cheer unlocks remain. If the front card cannot
        // be found, it returns false with that entry left in the list, and ClickScreen moves on to
        // the rewards.
        if (null == m_vOpenCheerChard || m_vOpenCheerChard.Count == 0)
        {
            NGUITools.SetActive(CheerCardNotifyGroup, false);
            return false;
        }

        long ID = m_vOpenCheerChard[0];
        CardItem card = ModuleBase<CardModule>.Instance.FindCardByUID(ID);
        if (null == card)
            return false;

        NGUITools.SetActive(CheerCardNotifyGroup, true);
        ActorLevelUpData data = ModuleBase<SaveDataMgr>.Instance.GetActorLevelUpData(ID);
        if (null != data)
        {
            bool bAttribute = data.CheckOpenCheerAttribute();
            bool bSkill = data.CheckOpenCheerSkill();
            
            CheerCardNotify_AttributeLabel.text = ConstDataUtil.GetUIText(1310, ConstDataUtil.GetCardName(card.CardID));
            CheerCardNotify_SkillLabel.text = ConstDataUtil.GetUIText(1311, ConstDataUtil.GetCardName(card.CardID));
            NGUITools.SetActive(CheerCardNotify_AttributeLabel.gameObject, bAttribute);
            NGUITools.SetActive(CheerCardNotify_SkillLabel.gameObject, bSkill);

            CheerCardIcon.UpdateValue(card);
            // With both unlocks, the labels split to y +30 and -30. With one, both are placed at y
            // 0, where only the active label shows.
            int nCount = 0;
            if(bAttribute) ++nCount;
            if(bSkill) ++nCount;
            if(2 == nCount)
            {
                CheerCardNotify_AttributeLabel.gameObject.transform.localPosition = new Vector3(25, 30, 0);
                CheerCardNotify_SkillLabel.gameObject.transform.localPosition = new Vector3(25, -30, 0);
            }
            else
            {
                CheerCardNotify_AttributeLabel.gameObject.transform.localPosition = new Vector3(25, 0, 0);
                CheerCardNotify_SkillLabel.gameObject.transform.localPosition = new Vector3(25, 0, 0);
            }
        }

        m_vOpenCheerChard.RemoveAt(0);
        return true;
    }

    /// <summary>
    /// Acts only while a tween is running, and sets the click lock first. The exp or PVP bar is
    /// sped to its final position in 0.1 s with the usual finish chained. On the spoils page the
    /// gold and reward effects jump to their end, and taps and exit are re-enabled.
    /// </summary>
    private void SkipTween(GameObject obj = null)
    {
        if (tweenerActive == false)
            return;

        bClickCD = true;

        switch(curResultType)
        {
            case BattleType.Normal:
            case BattleType.Activity:
            case BattleType.BRANCH:
                if (expGroup.activeSelf)
                {
                    DataTable levelTable = ConstDataReader.Instance.GetTable("LEVEL_DATA");

                    // Despite its name, oldScore holds the current exp, so the bar lands on the
                    // current level's fill. For example, 900 exp with a next-level total of 1000
                    // and a span of 400 gives 300/400 = 0.75.
                    int oldScore = PlayerDataModule.Instance.PlayerInfoData.Exp;

                    int oldLevel = ConstDataUtil.GetPlayerLevel(oldScore);
                    int expToNextLevel = levelTable.GetRow<LEVEL_DATA>(oldLevel + 1).n_TOTALEXP;
                    int nextLevelExperience = levelTable.GetRow<LEVEL_DATA>(oldLevel + 1).n_EXP;

                    int expTo = nextLevelExperience - (expToNextLevel - oldScore);

                    if (playerTempLv >= ConstDataUtil.MAX_LEVEL)
                    {
                        expProgressTweener.to = 1;
                    }
                    else
                    {
                        expProgressTweener.to = (float)expTo / nextLevelExperience;
                    }
                    expProgressTweener.duration = 0.1f;
                    EventDelegate.Add(expProgressTweener.onFinished, ShowLevelUp, true);
                    expProgressTweener.PlayForward();
                }
                else if (battleSpoilsGroup.activeSelf)
                {
                    SkipShowMoney();

                    if (activeRewardTweenerList == null || activeRewardTweenerList.Count <= 0)
                        return;

                    foreach (BattleSpoilsItem item in activeRewardTweenerList)
                    {
                        if (item == null)
                            continue;

                        item.SkipFx();
                    }

                    tweenerActive = false;
                    canReturnToMain = true;
                }
                break;

            case BattleType.ASSIST:
                if (assistBattleResultGroup.activeSelf)
                {
                    // Disabling the counters and writing the final numbers into their labels
                    // replaces the chained callbacks. Hurt, kill and find rows appear only for
                    // positive scores, while the total appears even at zero.
                    hurtLabelTweener.enabled = false;
                    killLabelTweener.enabled = false;
                    findLabelTweener.enabled = false;
                    assistTotalLabelTweener.enabled = false;

                    if (assistHurtPoints > 0)
                    {
                        hurtLabel.gameObject.SetActive(true);
                        UILabel label = hurtLabelTweener.GetComponent<UILabel>();
                        if (label != null)
                        {
                            label.text = assistHurtPoints.ToString();
                            hurtLabelTweener.gameObject.SetActive(true);
                        }
                    }

                    if (assistKillPoints > 0)
                    {
                        killLabel.gameObject.SetActive(true);
                        UILabel label = killLabelTweener.GetComponent<UILabel>();
                        if (label != null)
                        {
                            label.text = assistKillPoints.ToString();
                            killLabelTweener.gameObject.SetActive(true);
                        }
                    }

                    if (assistFindPoints > 0)
                    {
                        findLabel.gameObject.SetActive(true);
                        UILabel label = findLabelTweener.GetComponent<UILabel>();
                        if (label != null)
                        {
                            label.text = assistFindPoints.ToString();
                            findLabelTweener.gameObject.SetActive(true);
                        }
                    }

                    if (assistTotalPoints >= 0)
                    {
                        assistTotalLabel.gameObject.SetActive(true);
                        UILabel label = assistTotalLabelTweener.GetComponent<UILabel>();
                        if (label != null)
                        {
                            label.text = assistTotalPoints.ToString();
                            assistTotalLabelTweener.gameObject.SetActive(true);
                        }
                    }

                    tweenerActive = false;
                }

                if (battleSpoilsGroup.activeSelf)
                {
                    SkipShowMoney();

                    if (activeRewardTweenerList == null || activeRewardTweenerList.Count <= 0)
                        return;

                    foreach (BattleSpoilsItem item in activeRewardTweenerList)
                    {
                        if (item == null)
                            continue;

                        item.SkipFx();
                    }

                    tweenerActive = false;
                    canReturnToMain = true;
                }

                break;

            case BattleType.PVP:
                if (expGroup.activeSelf)
                {
                    int score = pvpNewScore;

                    int scoreToNextGrade = GetPVPUpperRankScoreByScore(score) - 1;
                    int rankScore = GetPVPLowerRankScoreByScore(score);

                    int nextRankScore = scoreToNextGrade - rankScore;
                    int expTo = score - rankScore;

                    expProgressTweener.to = (float)expTo / nextRankScore;
                    expProgressTweener.duration = 0.1f;
                    EventDelegate.Add(expProgressTweener.onFinished, ShowPVPLevelChange, true);
                    expProgressTweener.PlayForward();
                }
                break;

            // 生存戦
            case BattleType.Living:
                // Stops the group's scale tween, snaps it to full size and writes the final points
                // into the counter label directly.
                TweenScale ts = survivalBattleResultGroup.GetComponent<TweenScale>();
                if (ts != null)
                    ts.enabled = false;
                survivalBattleResultGroup.transform.localScale = new Vector3(1f, 1f, 1f);
                survivalBattleResultGroup.SetActive(true);

                survivalPointsTweener.enabled = false;
                UILabel label1 = survivalPointsTweener.GetComponent<UILabel>();
                if (label1 != null)
                {
                    label1.text = survivalPoints.ToString();
                }
                survivalPointsTweener.gameObject.SetActive(true);

                tweenerActive = false;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Releases the click lock at once, the same step Update takes when the cooldown runs out.
    /// </summary>
    private void UnLockClick()
    {
        bClickCD = false;

    }

    /// <summary>
    /// Returns the first n_RANKPOINT in table order that is above the score, which depends on the
    /// rows being in ascending order. With rows 0, 1000 and 2000, a score of 1450 gives 2000, and a
    /// score of 2500 gives 0.
    /// </summary>
    private int GetPVPUpperRankScoreByScore(int score)
    {
        int ret = 0;
        List<PVP> table = ConstDataReader.Instance.GetTable("PVP").ListRows<PVP>();

        foreach (PVP rowData in table)
        {
            if (score < rowData.n_RANKPOINT)
            {
                ret = rowData.n_RANKPOINT;
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// Walks the rows from the last back and returns the first n_RANKPOINT at or below the score.
    /// With rows 0, 1000 and 2000, a score of 1450 gives 1000, and a score below every row gives 0.
    /// </summary>
    private int GetPVPLowerRankScoreByScore(int score)
    {
        int ret = 0;
        List<PVP> table = ConstDataReader.Instance.GetTable("PVP").ListRows<PVP>();
        table.Reverse();

        foreach (PVP rowData in table)
        {
            if (score >= rowData.n_RANKPOINT)
            {
                ret = rowData.n_RANKPOINT;
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// Same backward search as the lower bound, but returns the matching row's n_ID. A score below
    /// every row gives 0.
    /// </summary>
    private int GetPVPGradeByScore(int score)
    {
        int ret = 0;
        List<PVP> table = ConstDataReader.Instance.GetTable("PVP").ListRows<PVP>();
        table.Reverse();

        foreach (PVP rowData in table)
        {
            if (score >= rowData.n_RANKPOINT)
            {
                ret = rowData.n_ID;
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// Replaces any earlier win effect and calls the callback when the effect's detector reports
    /// the end of play. Without a prefab or instance, it calls the callback at once with null.
    /// Removing the callback before adding it keeps a reused detector from calling it twice.
    /// </summary>
    private void ShowWinFx(Action<IOperation> onFinishCallback)
    {
        if (winFxObject != null)
        {
            NGUITools.DestroyImmediate(winFxObject);
        }

        string fxName = ModuleBase<BattleModule>.Instance.BattleWinFxName;
        GameObject fxPrefab = Singleton<ObjectPoolManager>.Instance.GetPrefab<GameObject>(fxName);

        if (fxPrefab == null)
        {
            onFinishCallback.Invoke(null);
            return;
        }

        winFxObject = NGUITools.AddChild(battleResultGroup, fxPrefab);
        if (winFxObject != null)
        {
            FXPlayEndDetector detector = winFxObject.GetComponent<FXPlayEndDetector>();
            if (detector == null)
            {
                detector = winFxObject.AddComponent<FXPlayEndDetector>();
            }
            detector.IsDestroyAfterPlayEnd = false;
            detector.Execute();
            detector.onFinishCallback -= onFinishCallback;
            detector.onFinishCallback += onFinishCallback;
        }
        else
        {
            onFinishCallback.Invoke(null);
        }
    }

    /// <summary>
    /// Same flow as ShowWinFx for the lose effect, with the instance raised to y 36 inside the
    /// result group.
    /// </summary>
    private void ShowLoseFx(Action<IOperation> onFinishCallback)
    {
        if (loseFxObject != null)
        {
            NGUITools.DestroyImmediate(loseFxObject);
        }

        string fxName = ModuleBase<BattleModule>.Instance.BattleLoseFxName;
        GameObject fxPrefab = Singleton<ObjectPoolManager>.Instance.GetPrefab<GameObject>(fxName);

        if (fxPrefab == null)
        {
            onFinishCallback.Invoke(null);
            return;
        }

        loseFxObject = NGUITools.AddChild(battleResultGroup, fxPrefab);
        Vector3 position = loseFxObject.transform.localPosition;
        position.y = 36;
        loseFxObject.transform.localPosition = position;

        if (loseFxObject != null)
        {
            FXPlayEndDetector detector = loseFxObject.GetComponent<FXPlayEndDetector>();
            if (detector == null)
            {
                detector = loseFxObject.AddComponent<FXPlayEndDetector>();
            }
            detector.IsDestroyAfterPlayEnd = false;
            detector.Execute();
            detector.onFinishCallback -= onFinishCallback;
            detector.onFinishCallback += onFinishCallback;
        }
        else
        {
            onFinishCallback.Invoke(null);
        }
    }

    /// <summary>
    /// When a teammate is recorded, closes the result UI, opens the teammate brief with that info
    /// and clears it, so a later exit does not show it again. Returns false when there is no
    /// teammate.
    /// </summary>
    private bool ShowInviteTeammate()
    {
        AdventurerInfo temp = SocialModule.Instance.CurrentTeammateInfo;
        if (temp == null)
            return false;

        UIManager.Instance.Close(UIName.Battle_Result, false);
        UIManager.Instance.Popup(UIName.Social_ComradeBrief, temp, false, false, false);
        SocialModule.Instance.ClearCurrentTeammateInfo();
        return true;
    }

    /// <summary>
    /// Refills the slot list from extraSpriteGroup when it is empty and hands out the first slot.
    /// Returns the origin when there is no group to read from.
    /// </summary>
    private Vector3 GetExtraSpritePos()
    {
        if (extraSpritePosList == null || extraSpritePosList.Count <= 0)
            InitExtraSpritePosList();

        if (extraSpritePosList == null)
            return new Vector3(0, 0, 0);

        Vector3 result = extraSpritePosList[0];
        extraSpritePosList.RemoveAt(0);

        return result;
    }

    /// <summary>
    /// Appends the local position of each child in order, and stops at the first null child.
    /// </summary>
    private void InitExtraSpritePosList()
    {
        if (extraSpriteGroup == null)
            return;

        if (extraSpritePosList == null)
            extraSpritePosList = new List<Vector3>();

        for (int i = 0; i < extraSpriteGroup.transform.childCount; i++)
        {
            Transform child = extraSpriteGroup.transform.GetChild(i);
            if (child == null)
                return;

            extraSpritePosList.Add(child.localPosition);
        }
    }

/// <summary>
    /// 显示角色经验
    /// </summary>
    public void ShowActorExp()
    {
        // Adds an exp icon per party card and queues cards that levelled up or unlocked a cheer
        // attribute or skill. The level-up data's after side is refreshed from the card before the
        // cheer check. Any missing group, grid, party or prefab stops it early with nothing
        // queued.
        if (null == m_GroupActorInfo)
            return;

        m_GridActor = m_GroupActorInfo.GetComponent<UIGrid>();
        if (null == m_GridActor)
            return;

        PartyItem party = ModuleBase<BattleModule>.Instance.GetParty();
        if (null == party)
            return;
        if (null == party.MemberList)
            return;

        if (null == m_PrefabActorIcon)
            return;

        if (null == m_vActorLvUp)
            m_vActorLvUp = new List<long>();

        for (int i = 0; i < party.MemberList.Count; ++i)
        {
            CardSlot cardSlot = party.MemberList[i];
            if (null == cardSlot)
                continue;

            CardItem card = cardSlot.CurrentItem;
            if (null == card)
                continue;

            GameObject objAddChild = NGUITools.AddChild(m_GroupActorInfo, m_PrefabActorIcon);
            if (null == objAddChild)
                continue;

            ActorExpInfo actorExpInfo = objAddChild.GetComponent<ActorExpInfo>();
            if (null == actorExpInfo)
                continue;

            var bShowCardLvUp = actorExpInfo.SetData(card);
            m_GridActor.AddChild(objAddChild.transform);

            if (null != m_vActorLvUp && bShowCardLvUp)
            {
                m_vActorLvUp.Add(card.UniqueID);
            }

            if (null == m_vOpenCheerChard)
                m_vOpenCheerChard = new List<long>();

            ActorLevelUpData data = ModuleBase<SaveDataMgr>.Instance.GetActorLevelUpData(card.UniqueID);
            if (null != data)
            {
                data.m_AfterData.SetData(card);
                if (data.CheckOpenCheerAttribute() || data.CheckOpenCheerSkill())
                {
                    m_vOpenCheerChard.Add(card.UniqueID);
                }
            }
        }

        m_GridActor.repositionNow = true;
    }

    /// <summary>
    /// 更新前后卡片等级详细数值
    /// </summary>
    public void UpdateActorLevelUpData(long nActorID)
    {
        // Before values are written as "level/max", and after values are re-read from the current
        // card. Each after value that differs from its before value turns green with an outline.
        // If either data side or the card is missing, that column is left as it was.
        ActorLevelUpData data = ModuleBase<SaveDataMgr>.Instance.GetActorLevelUpData(nActorID);
        if (null == data)
            return;
        // 之前的
        if (null != data.m_BeforeData)
        {
            if (null != m_LabBeforeLV)
            {
                m_LabBeforeLV.text = string.Format("{0}/{1}", data.m_BeforeData.m_nLV.ToString(), data.m_BeforeData.m_nMaxLV.ToString());
            }

            if (null != m_LabBeforeAtk)
            {
                m_LabBeforeAtk.text = data.m_BeforeData.m_nAtk.ToString();
            }

            if (null != m_LabBeforeDef)
            {
                m_LabBeforeDef.text = data.m_BeforeData.m_nDef.ToString();
            }

            if (null != m_LabBeforeHP)
            {
                m_LabBeforeHP.text = data.m_BeforeData.m_nHP.ToString();
            }
        }
        // 之后的
        CardItem card = ModuleBase<CardModule>.Instance.FindCardByUID(nActorID);
        if (null != data.m_AfterData && null != card)
        {
            data.m_AfterData.SetData(card);
            if (null != m_LabAfterNowLV
                && null != m_LabAfterMaxLV
                && null != m_LabAfterAtk
                && null != m_LabAfterDef
                && null != m_LabAfterHP)
            {
                m_LabAfterNowLV.text = data.m_AfterData.m_nLV.ToString();
                m_LabAfterMaxLV.text = string.Format("/{0}", data.m_AfterData.m_nMaxLV.ToString());
                if (data.m_AfterData.m_nLV != data.m_BeforeData.m_nLV)
                {
                    m_LabAfterNowLV.color = Color.green;
                    m_LabAfterNowLV.effectStyle = UILabel.Effect.Outline;
                }

                m_LabAfterAtk.text = data.m_AfterData.m_nAtk.ToString();
                if (data.m_AfterData.m_nAtk.ToString() != data.m_BeforeData.m_nAtk.ToString())
                {
                    m_LabAfterAtk.color = Color.green;
                    m_LabAfterAtk.effectStyle = UILabel.Effect.Outline;
                }
                m_LabAfterDef.text = data.m_AfterData.m_nDef.ToString();
                if (data.m_AfterData.m_nDef.ToString() != data.m_BeforeData.m_nDef.ToString())
                {
                    m_LabAfterDef.color = Color.green;
                    m_LabAfterDef.effectStyle = UILabel.Effect.Outline;
                }
                m_LabAfterHP.text = data.m_AfterData.m_nHP.ToString();
                if (data.m_AfterData.m_nHP.ToString() != data.m_BeforeData.m_nHP.ToString())
                {
                    m_LabAfterHP.color = Color.green;
                    m_LabAfterHP.effectStyle = UILabel.Effect.Outline;
                }
            }
        }
    }
}
