/*
 * Runs the client side of a battle. It checks a prepared battle against stage data and player
 * resources, then sends the start request itself or hands it to the assist, PVP or guild-war
 * module. On its own start reply it loads save data, queues the stage's story IDs, sets a time
 * limit from the stage's first scene and loads the battle scene. Later it tracks time and
 * special-skill kills, sends the end request with bonus gold, and handles sudden-event resets and
 * paid or guild free revival. CurrentBattleInfo must be set before a start is sent, and
 * ClearStaticData resets the per-battle flags at the start of each send. It also preloads the
 * battle effect prefabs into the object pool and maps stage types to skill-condition bits.
 */
using System;
using UnityEngine;
using Dambuster;
using DivinaMProtocol.Battle;
using DivinaMProtocol.Guild;
using DivinaMProtocol.Common;
using DivinaMProtocol.Consume;
using DivinaMProtocol;
using DnmAI;

/// <summary>
/// Singleton reached through BattleModule.Instance or ModuleBase&lt;BattleModule&gt;.Instance. The
/// Initialize, Startup and UpdateSyncData overrides are empty, so all state here is set by the send
/// methods and the response handlers.
/// </summary>
public class BattleModule : ModuleBase<BattleModule>
{
    /// <summary>
    /// Battle time limit in whole seconds, compared with DnmAIModule.Instance.m_fRunGameSec, where
    /// 0 means no limit. It is written through BattleLimitTime, which clamps negatives to 0, and
    /// SendBattleEndToServer reads it directly.
    /// </summary>
    protected int m_nBattleSec;
    /// <summary>
    /// Set to true only after a sudden-event reset succeeds, and cleared by ClearStaticData at the
    /// next battle start.
    /// </summary>
    public bool IsSuddenEventBattle = false;
    /// <summary>
    /// Set from outside through SpecialSkillKill. When it is true at battle end,
    /// SaveDataMgr.BonusMoney is added to the flexible gold. It is reset to false after each start
    /// request is dispatched.
    /// </summary>
    private bool m_bSpecialSkillKill = false;
    /// <summary>
    /// Set in SendBattleEndToServer when a Normal battle is won inside the time limit. It is sent
    /// as m_bInLimitTime and exposed read-only through TimeEventAchievement.
    /// </summary>
    private bool IsAchieveTimeEvent = false;
    /// <summary>
    /// Kept for OnAcceptSuddenEventRes. It is replaced only when a non-null callback is passed, so
    /// a null argument leaves any earlier callback in place.
    /// </summary>
    private Action<bool> SuddenEventCallBack;

    /// <summary>
    /// AP reward copied from the battle-end response's m_iAPReward.
    /// </summary>
    public short recoverAP;

    /// <summary>
    /// Recomputed on each start send from the stage's LocationID through ConstDataUtil.HalfToFull
    /// with 9.
    /// </summary>
    public int StageID
    {
        get;
        set;
    }

    /// <summary>
    /// Copied from CurrentBattleInfo.ComradeID on each start send, and sent as the comrade
    /// identifier for the stage-based battle types.
    /// </summary>
    public long TeammateID
    {
        get;
        set;
    }

    public bool SpecialSkillKill
    {
        get { return m_bSpecialSkillKill; }
        set { m_bSpecialSkillKill = value; }
    }

    public bool TimeEventAchievement
    {
        get { return IsAchieveTimeEvent; }
    }

    /// <summary>
    /// The prepared battle: stage, party, friend, type and per-type IDs. When it is null, the start
    /// send logs and stops, and the getters below return their defaults.
    /// </summary>
    public BattlePrepareInfo CurrentBattleInfo { get; set; }
   public override void UpdateSyncData(GameServerRes res)
    {

    }

    public override void Initialize()
    {

    }

    public override void Startup()
    {

    }

    public PartyItem GetParty()
    {
        if (this.CurrentBattleInfo == null)
            return null;
        else
            return this.CurrentBattleInfo.party;
    }

    /// <summary>
    /// Each missing link in the battle, party and leader chain returns false instead of throwing.
    /// The result is true only when the leader's UniqueID equals the given ID.
    /// </summary>
    public bool IsLeader(long nActorID)
    {
        if (this.CurrentBattleInfo == null)
            return false;
        if (this.CurrentBattleInfo.party == null)
            return false;
        if (this.CurrentBattleInfo.party.Leader == null)
            return false;
        if (this.CurrentBattleInfo.party.Leader.UniqueID == nActorID)
            return true;
        return false;
    }

    /// <summary>
    /// With no battle prepared this returns Normal, so callers that check the type before a battle
    /// is set treat it as Normal.
    /// </summary>
    public BattleType GetBattleType()
    {
        if (this.CurrentBattleInfo == null)
            return BattleType.Normal;
        return this.CurrentBattleInfo.type;
    }

    /// <summary>
    /// Setting -5 stores 0, which IsBattleTimeOver treats as no limit.
    /// </summary>
    public int BattleLimitTime
    {
        get 
        {
            return m_nBattleSec;
        }
        set 
        {
            m_nBattleSec = value < 0 ? 0 : value;
        }
    }

    public string BattleStartFxName
    {
        get { return "BattleStart"; }
    }

	public string BossApperanceFxName
	{
		get{ return "U_MAIN_028_FX_01"; }
	}

    public string BattleWinFxName
    {
        get { return "BattleResult"; }
    }

    public string BattleLoseFxName
    {
        get { return "BATTLE_RESULT_08"; }
    }

    public string GVGBattleStartFxName
    {
        get { return "U_MAIN_057_FX_01"; }
    }
    public string SpecialSkill_KnightFxName
    {
        get { return "U_FIGHT_FX_01"; }
    }
    public string SpecialSkill_FighterFxName
    {
        get { return "U_FIGHT_FX_02"; }
    }
    public string SpecialSkill_MasterFxName
    {
        get { return "U_FIGHT_FX_03"; }
    }
    public string SpecialSkill_PriestFxName
    {
        get { return "U_FIGHT_FX_04"; }
    }

    public string BattleRewardFxName
    {
        get { return "BATTLE_RESULT_03"; }
    }

    /// <summary>
    /// A nonpositive ID or a missing stage row returns false without a message. Otherwise the
    /// checks run in order and the first failure shows its message. First comes the resource check
    /// for the type: action points for Normal, Activity and BRANCH, challenge points for PVP,
    /// assist spirit for ASSIST, and none for Living or GVG. Then the player level is checked
    /// against the stage's required level. Last, item and card counts are checked against their
    /// maxima, a check PVP skips.
    /// </summary>
    private bool CheckBattle( int nStageID, BattleType type )
    {
        if (nStageID <= 0)
            return false;

        STAGE data = ConstDataUtil.GetRowData<STAGE>( nStageID );
        if (data == null) return false;

        switch (type)
        {
            case BattleType.Normal:
            case BattleType.Activity:
            case BattleType.BRANCH:
                int nCost = data.n_COST;

                if (ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ActionPoint <= 0)
                {
                    this.Error( Response_Result._650 );
                    return false;
                }
                break;

            case BattleType.PVP:
                if (ModuleBase<PlayerDataModule>.Instance.PlayerPVPInfoData.challengePoint <= 0)
                {
                    this.Error(Response_Result._2250);
                    return false;
                }
                break;

            case BattleType.ASSIST:
                if (ModuleBase<AssistModule>.Instance.AssistSpirit <= 0)
                {
                    this.Error(Response_Result._650);
                    return false;
                }
                break;

        }
        int nNeed = data.n_LEVEL;
        // The level is derived from total experience. For example, a stage needing level 10 stops
        // a level-9 player with _651.
        int nLvl = ConstDataUtil.GetPlayerLevel(ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Exp, 1);

        if (nLvl < nNeed)
        {
            Error(Response_Result._651);
            return false;

        }
        int nItemLimit = ModuleBase<ItemModule>.Instance.MaxItemNum;
        int nItemNum = ModuleBase<ItemModule>.Instance.ItemList.Count;
        // The comparison is strictly greater-than, so 200 items against a maximum of 200 still
        // passes.
        if (nItemNum > nItemLimit && type != BattleType.PVP)
        {
            Error(Response_Result._654);
            return false;
        }

        int nCardLimit = ModuleBase<CardModule>.Instance.MaxCardNum;
        int nCardNum = ModuleBase<CardModule>.Instance.CardNum;
        if (nCardNum > nCardLimit && type != BattleType.PVP)
        {
            Error(Response_Result._655);
            return false;

        }
        return true;

    }

    /// <summary>
    /// Clears the sudden-event flag, the time limit and the time-achievement flag on the singleton.
    /// It runs first in every start send, so a new battle does not inherit the previous battle's
    /// values.
    /// </summary>
    public static void ClearStaticData()
    {
        BattleModule.Instance.IsSuddenEventBattle = false;
        BattleModule.Instance.BattleLimitTime = 0;
        BattleModule.Instance.IsAchieveTimeEvent = false;
    }

    /// <summary>
    /// Entry point for starting a battle. It passes SendBattleStartReqDataToServer to
    /// GuildModule.GetHasGuild as its callback.
    /// </summary>
    public void SendBattleStartReqToServer()
    {
        ModuleBase<GuildModule>.Instance.GetHasGuild(SendBattleStartReqDataToServer);
    }

    public void SendBattleStartReqDataToServer()
    {
        ClearStaticData();
        if (CurrentBattleInfo == null)
        {
            Debug.Log("當前的戰鬥資料為空");
            return;
        }
        // A nonpositive converted stage ID shows _1854 and sends nothing.
        this.StageID = ConstDataUtil.HalfToFull(this.CurrentBattleInfo.stage.LocationID, 9);
        this.TeammateID = CurrentBattleInfo.ComradeID;

        if (this.StageID <= 0)
        {
            this.Error(Response_Result._1854);
            return;
        }

        if (!CheckBattle(this.StageID, this.CurrentBattleInfo.type) )
        {   
            return;
        }

        // Normal, Activity, Living and BRANCH send a BattleStartReq that OnBattleStartRes handles.
        // ASSIST, PVP and GVG delegate to their own modules, which receive those replies.
        switch (this.CurrentBattleInfo.type)
        {
            case BattleType.Normal:
            case BattleType.Activity:
            case BattleType.Living:
            case BattleType.BRANCH:
                BattleStartReq reqData = new BattleStartReq();
                reqData.m_iStage = StageID;
                reqData.m_iComradeIdentify = TeammateID;
                reqData.m_SelectGroupIndex = CurrentBattleInfo.party.GroupIndex;
                // The leader skill for the party depends on usePartySecondSkill. The friend leader
                // skill is filled only when a friend is present, so party and its Leader must be
                // non-null here.
                reqData.m_iPartyLeaderSkill = CurrentBattleInfo.party.Leader.LeaderSkillNow(CurrentBattleInfo.usePartySecondSkill);
                if (CurrentBattleInfo.friend != null)
                {
                    reqData.m_iFirendLeaderSkill = CurrentBattleInfo.friend.LeaderSkillNow(CurrentBattleInfo.useFriendSecondSkill);
                }
                this.SendCommand(reqData, OnBattleStartRes);
                break;
            case BattleType.ASSIST:
                // If the owner's assist battle is no longer found, a message is shown and the UI
                // returns to the main page, and nothing is sent.
                DivinaMProtocol.Common.AssistBattle assistBattle = ModuleBase<AssistModule>.Instance.FindAssistBattle(CurrentBattleInfo.AssistOwnerID);
                if (assistBattle != null)
                {
                    ModuleBase<AssistModule>.Instance.SendAssistBattleStartToServer(CurrentBattleInfo.AssistOwnerID, TeammateID, ModuleBase<AssistModule>.Instance.UseSpirit, assistBattle.m_ExpireTime);
                }
                else
                {
                    DNMTools.ShowMessage(3254);
                    Singleton<UIManager>.Instance.OpenNewPage(UIName.Main, null, true);
                }
                break;
            case BattleType.PVP:
                ModuleBase<PVPModule>.Instance.SendPVPBattleStartToServer(CurrentBattleInfo.PVPUniqueID);
                break;

            case BattleType.GVG:
                ModuleBase<GuildWarModule>.Instance.SendGVGBattleStartToServer();
                break;

        }
        // These status updates and the special-skill reset run after the switch for every type,
        // including a missing assist battle. They are skipped when an earlier check returned.
        ModuleBase<CardModule>.Instance.UpdataCardGetStatus();
        ModuleBase<ItemModule>.Instance.UpdataItemGetStatus();
        this.m_bSpecialSkillKill = false;
    }

    /// <summary>
    /// Null responses and responses of another type are ignored. A result other than _600 shows the
    /// error and stops. Otherwise save data is loaded from the pack. If the stage row exists, the
    /// battle is entered, its opening and ending story IDs are queued, and a Time run type on the
    /// first scene sets the limit from n_RUN1_VALUE3. The comrade is marked used and the scene
    /// loads even when the stage row is missing.
    /// </summary>
    private void OnBattleStartRes(ServerServiceEvent evt)
    {
        if (evt.data != null && evt.data is BattleStartRes)
        {
            BattleStartRes data = evt.data as BattleStartRes;

            if ((int)data.iResultValue != (int)Response_Result._600)
            {
                this.Error(data.iResultValue);
                return;
            }
            ModuleBase<SaveDataMgr>.Instance.InitSaveData(data.m_Pack);

            STAGE stage = ConstDataUtil.GetRowData<STAGE>(ConstDataTables.STAGE, data.m_Pack.m_iStageID);
            if (stage != null)
            {
                // 进入战斗
                ModuleBase<WorldModule>.Instance.DoBattle(stage);

                ModuleBase<SaveDataMgr>.Instance.AddBattleDramaID(stage.n_STORY_ID);
                ModuleBase<SaveDataMgr>.Instance.AddBattleDramaID(stage.n_STORY_END_ID);

                //Event 事件 
                SCENE currentScene = ConstDataUtil.GetRowData<SCENE>(stage.n_SCENE_ID_1);
                if (currentScene != null)
                {
                    if (currentScene.n_RUN1_TYPE == (int)Scene_Run_Type.Time)
                    {
                        BattleLimitTime = currentScene.n_RUN1_VALUE3;
                    }
                }
            }

           ModuleBase<SocialModule>.Instance.MarkComradeBeUsed(data.m_iComradeIdentify);

            Singleton<UIManager>.Instance.LoadScene("6Battle3DScene", true);
        }
    }

    /// <summary>
    /// Requests a reset battle for the event from GetSuddenData(1), sending its ID after HalfToFull
    /// with 23. A missing event reports false at once. Otherwise the callback is stored for
    /// OnAcceptSuddenEventRes.
    /// </summary>
    public void SendAcceptSuddenEventToServer(Action<bool> callback)
    {
        SUDDEN suddenData = ModuleBase<SaveDataMgr>.Instance.GetSuddenData(1);
        if (suddenData == null)
        {
            if (callback != null)
                callback(false);

            Debug.Log("===== Sudden Event Error!!! Sudden event data is null =====");
            return;
        }
        
        
        SuddenEventResetBattleReq req = new SuddenEventResetBattleReq();
        var dropForm = ConstDataUtil.HalfToFull(suddenData.n_ID, 23);
        req.m_suddenEventID = dropForm;
        this.SendCommand(req, OnAcceptSuddenEventRes);
        if (callback != null)
            SuddenEventCallBack = callback;
    }

    /// <summary>
    /// Each failure reports false through the stored callback and logs. The failures are no event
    /// or data, the wrong response type, a result other than _2700, and a missing pack. On success
    /// the flag is set before SaveDataMgr saves the event ID, reloads from the new pack and assigns
    /// drops. Only then is true reported.
    /// </summary>
    private void OnAcceptSuddenEventRes(ServerServiceEvent evt)
    {
        if (evt == null || evt.data == null)
        {
            if (SuddenEventCallBack != null)
                SuddenEventCallBack(false);

            Debug.Log("===== Sudden Event Error!!! Result is null =====");
            return;
        }
        var acceptSuddenEvent = evt.data as SuddenEventResetBattleRes;
        if (acceptSuddenEvent == null)
        {
            if (SuddenEventCallBack != null)
                SuddenEventCallBack(false);

            Debug.Log("===== Sudden Event Error!!! SuddenEventResetBattleRes is null =====");
            return;
        }
        if ((int)acceptSuddenEvent.iResultValue != (int)Response_Result._2700)
        {
            if (SuddenEventCallBack != null)
                SuddenEventCallBack(false);
            
            Debug.Log("===== Sudden Event Error!!! Result valus = " + acceptSuddenEvent.iResultValue + " =====");
            return;
        }
        if (acceptSuddenEvent.m_Pack == null)
        {
            if (SuddenEventCallBack != null)
                SuddenEventCallBack(false);
            
            Debug.Log("===== Sudden Event Error!!! StageDisplayPack is null =====");
            return;
        }

        
        

        this.IsSuddenEventBattle = true;
        ModuleBase<SaveDataMgr>.Instance.SaveEventIDToTempList();
        ModuleBase<SaveDataMgr>.Instance.InitSaveData(acceptSuddenEvent.m_Pack);
        ModuleBase<SaveDataMgr>.Instance.AssignDrop();
        if (SuddenEventCallBack != null)
            SuddenEventCallBack(true);
    }

    public void SendBattleEndToServer(bool bWin, bool bInTime, Action<bool> IsReceive)
    {
        // Old exp and gold are saved before sending on a win, and on any Living battle whether won
        // or lost.
        if( bWin || BattleModule.Instance.GetBattleType() == BattleType.Living )
            ModuleBase<SaveDataMgr>.Instance.SaveOldExpAndGold();

        BattleEndReq req = new BattleEndReq();

        // Sums the time bonus and the special-skill bonus. For example, a Normal win with a 180 s
        // limit finished at 120 s, plus a special-skill kill, sends TimeBonusMoney + BonusMoney.
        int nFlexibleGold = 0;
        if (BattleModule.Instance.GetBattleType() == BattleType.Normal)
        {
            // With no limit (0) this never passes. Run time is truncated to whole seconds, so
            // 119.9 s against a 120 s limit qualifies, while exactly 120 s does not.
            if (bWin && this.m_nBattleSec > (int)DnmAIModule.Instance.m_fRunGameSec)
            {
                //回報事件達成
                this.IsAchieveTimeEvent = true;
                nFlexibleGold += ModuleBase<SaveDataMgr>.Instance.TimeBonusMoney;
            }
        }

        if (this.m_bSpecialSkillKill)
        {
            nFlexibleGold += ModuleBase<SaveDataMgr>.Instance.BonusMoney;
        }

        req.m_iFlexibleGold = nFlexibleGold;
        req.m_bWinTheMatch = bWin;
        // Sends the achievement flag computed above. Because ClearStaticData reset it at battle
        // start, it is false unless this battle set it.
        req.m_bInLimitTime = this.IsAchieveTimeEvent;
        // True when AssistModule reports an assist battle belonging to the player.
        req.m_bAssistBattleExist = ModuleBase<AssistModule>.Instance.FindMyAssistBattle() == null ? false : true;

        req.m_survivalPoint = ModuleBase<SaveDataMgr>.Instance.SurvivalPoints;


        // On a BattleEndRes, the item and card drop notifications are stored on SaveDataMgr when
        // present, and the AP reward is kept in recoverAP before true is reported. Any other
        // response reports false. IsReceive is called without a null check.
        this.SendCommand(req, (ServerServiceEvent evt) => 
        {
            if (evt.data != null && evt.data is BattleEndRes)
            {
                BattleEndRes data = evt.data as BattleEndRes;

                if (data.ItemNotifyInfo != null)
                    ModuleBase<SaveDataMgr>.Instance.DropItem = data.ItemNotifyInfo.dicMultipleNotifyInfo;

                if (data.CardNotifyInfo != null)
                    ModuleBase<SaveDataMgr>.Instance.DropCard = data.CardNotifyInfo.dicMultipleNotifyInfo;

                recoverAP = data.m_iAPReward;
                IsReceive(true);
            }
            else
            {
                IsReceive(false);
            }
        });
    }

    /// <summary>
    /// Spends a paid revival through a ConsumeReq of type ReliveResurrection. Only result _1900
    /// revives the actors through DnmAIModule, closes the result page and reports true. A null
    /// event, another response type or another result reports false. The callback is called without
    /// a null check.
    /// </summary>
    public void SendBattleRebornToServer(Action<bool> callback)
    {
        ConsumeReq consumeReq = new ConsumeReq();
        consumeReq.type = (byte)Consume_Type.ReliveResurrection;
        Action<ServerServiceEvent> OnBattleConsume = (ServerServiceEvent evt) =>
        {
            if (evt == null || evt.data == null)
            {
                callback(false);
                return;
            }
            var consumeEvt = evt.data as ConsumeRes;
            if (consumeEvt == null)
            {
                callback(false);
                return;
            }
            if ((int)consumeEvt.iResultValue != (int)Response_Result._1900)
            {
                callback(false);
                return;
            }
            DnmAIModule.Instance.DoReliveActor();
            Singleton<UIManager>.Instance.Close(UIName.Battle_Result, false);
            callback(true);
        };

        SendCommand(consumeReq, OnBattleConsume);
    }

    /// <summary>
    /// Requests a guild free revival for the player's guild, so MyGuild must be non-null here. On
    /// _4329 the member's free revival count is taken from the response before true is reported.
    /// Other results and response types call nothing.
    /// </summary>
    public void SendBattleFreeRebornToServer(Action<bool> callback)
    {
        FreeRebornReq req = new FreeRebornReq();
        req.GuildID = ModuleBase<GuildModule>.Instance.MyGuild.ID;
        SendCommand(req, (ServerServiceEvent evt) =>
        {
            if (evt.data != null && evt.data is FreeRebornRes)
            {
                FreeRebornRes data = evt.data as FreeRebornRes;
                if ((int)data.iResultValue == (int)Response_Result._4329)
                {
                    GuildMemberData memberData = ModuleBase<GuildModule>.Instance.GetMyGuildMemberData();
                    if (memberData != null)
                    {
                        memberData.m_FreeRebornCount = data.nowFreeReborn;
                    }
                    callback(true);
                }
                else if ((int)data.iResultValue == (int)Response_Result._4393) //非公會admin無法使用免費重生，將 button 隱藏
                {
                    callback(false);
                }
            }
        });
    }
    /// <summary>
    /// Shows the numeric result code as a message through DNMTools.ShowMessage.
    /// </summary>
    private void Error(int nResultValue)
    {
        DNMTools.ShowMessage(nResultValue);
    }

    /// <summary>
    /// Enum overload: casts the result to its number and shows it the same way.
    /// </summary>
    private void Error(Response_Result response)
    {
        DNMTools.ShowMessage((int)response);
    }

    /// <summary>
    /// Loads each effect named by the FX properties above from local assets. Each one is registered
    /// in the object pool under that same name, so later pool lookups use the property values as
    /// keys. Effects that fail to load are skipped without a message.
    /// </summary>
    public void LoadBattleUIFx()
    {
        GameObject fxObj = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetFX(BattleStartFxName), true, false);
        if (fxObj != null)
            Singleton<ObjectPoolManager>.Instance.AddPrefab(BattleStartFxName, fxObj);

		GameObject fxBossObj = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetFX(BossApperanceFxName), true, false);
		if(fxBossObj != null)
			Singleton<ObjectPoolManager>.Instance.AddPrefab(BossApperanceFxName, fxBossObj);

        GameObject fxGVGObj = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetFX(GVGBattleStartFxName), true, false);
        if (fxGVGObj != null)
            Singleton<ObjectPoolManager>.Instance.AddPrefab(GVGBattleStartFxName, fxGVGObj);

        GameObject fxBattleWin = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetFX(BattleWinFxName), true, false);
        if (fxBattleWin != null)
            Singleton<ObjectPoolManager>.Instance.AddPrefab(BattleWinFxName, fxBattleWin);

        GameObject fxBattleLose = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetFX(BattleLoseFxName), true, false);
        if (fxBattleLose != null)
            Singleton<ObjectPoolManager>.Instance.AddPrefab(BattleLoseFxName, fxBattleLose);

        GameObject fxKnightSkill = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetFX(SpecialSkill_KnightFxName), true, false);
        if (fxKnightSkill != null)
            Singleton<ObjectPoolManager>.Instance.AddPrefab(SpecialSkill_KnightFxName, fxKnightSkill);

        GameObject fxFighterSkill = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetFX(SpecialSkill_FighterFxName), true, false);
        if (fxFighterSkill != null)
            Singleton<ObjectPoolManager>.Instance.AddPrefab(SpecialSkill_FighterFxName, fxFighterSkill);

        GameObject fxMasterSkill = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetFX(SpecialSkill_MasterFxName), true, false);
        if (fxMasterSkill != null)
            Singleton<ObjectPoolManager>.Instance.AddPrefab(SpecialSkill_MasterFxName, fxMasterSkill);

        GameObject fxPriestSkill = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetFX(SpecialSkill_PriestFxName), true, false);
        if (fxPriestSkill != null)
            Singleton<ObjectPoolManager>.Instance.AddPrefab(SpecialSkill_PriestFxName, fxPriestSkill);

        GameObject fxKilling = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetFX(BattleRewardFxName), true, false);
        if (fxKilling != null)
            Singleton<ObjectPoolManager>.Instance.AddPrefab(BattleRewardFxName, fxKilling);
    }

    /// <summary>
    /// Logs only the message string of an asset error.
    /// </summary>
    private void HandleOnError(IAssetToken arg1, string arg2)
    {
        Debug.Log(arg2);
    }

    /// <summary>
    /// Returns false when there is no limit. Otherwise it returns true once elapsed time reaches
    /// the limit. For example, with a limit of 60 and 60.0 s elapsed, 60 - 60 = 0 is not above 0,
    /// so time is over.
    /// </summary>
    public bool IsBattleTimeOver()
    {
        if (this.BattleLimitTime <= 0)
            return false;

        if (this.BattleLimitTime - DnmAIModule.Instance.m_fRunGameSec > 0)
            return false;

        return true;
    }

    /// <summary>
    /// Maps the stage type to a bit value for skill conditions, 1 &lt;&lt; (type - 1) as in
    /// StageTypeCondX; a missing stage or an unlisted type gives 0.
    /// </summary>
    static public int StageTypeToSkillCondX(int nStageID)
    {
        STAGE stage = ConstDataUtil.GetRowData<STAGE>(nStageID);
        if (stage == null)
            return 0;
        int nStageType = stage.n_TYPE;

        if (nStageType <= 0) 
            return 0;
        // Example: stage type 5 returns 16, and type 10 falls to default and returns 0.
        switch (nStageType) 
        {
            case 1: return 1; 
            case 2: return 2; 
            case 3: return 4; 
            case 4: return 8; 
            case 5: return 16; 
            case 6: return 32; 
            case 7: return 64;
            case 8: return 128; 
            case 9: return 256; 
            default: return 0; 
        }
    }
}
