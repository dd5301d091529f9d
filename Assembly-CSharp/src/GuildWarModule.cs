/*
 * Holds the client-side state and server traffic for the guild-versus-guild war. At startup it
 * loads region, reward and schedule table data, and it asks the game server for sign-up, rival,
 * rank and party data. LoadSignInData rebuilds the round items that most other members read
 * through currentRoundItem, which yields a round only while battleTimeType is one of the In_Round
 * states. UpdateBattleTimeType derives that state from the season schedule, the sign-up result and
 * each round's daily clock times, then arms a one-second timer that counts down to the next change
 * and recomputes the state when it reaches zero. A battle must go through
 * SendGVGBattleStartToServer before SendGVGBattleEndToServer, since the start call records the
 * round, rival type and rival party that the end call and the battle scene read. Requests complete
 * asynchronously and report back through optional callbacks, which are often handed down a chain
 * of further requests.
 */
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.GVG;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Battle states. The round values are laid out so that UpdateBattleTimeType can compute them:
/// round index i (from 0) maps to i*2 for the wait before the round and i*2+1 while it runs. For
/// example, Before_Round2 is 2 and In_Round2 is 3. The other values are only ever assigned by name.
/// </summary>
public enum BattleTimeType {
    Not_NextTime = 16,
    Before_Round1 = 0,
    Not_NextSeason = 26,
    In_SignUpTime = 25,
    In_Round1 = 1,
    Not_SignIn_but_Battle = 21,
    Not_MatchSuccess = 23,
    Not_SeasonTime = 12,
    Not_SignIn = 24,
    Before_Round2 = 2,
    In_Round2 = 3,
    Before_Round3 = 4,
    In_Round3 = 5,
    Before_NextDayRound1 = 10,
}

/// <summary>
/// Startup fills lists that Initialize creates, so Initialize has to run first.
/// </summary>
public class GuildWarModule : ModuleBase<GuildWarModule> {

    public GuildWarPageController pageController;

    /// <summary>
    /// Number of slots, all marked unavailable, that GetGuildPartyList builds for the player's own
    /// guild war party.
    /// </summary>
    public readonly byte MAX_GUILDWAR_MEMBER_NUM = 6;
    public readonly byte GVG_PARTY_INDEX = 7;

    /// <summary>
    /// Raised at the end of every UpdateBattleTimeType call, after the state, the next update time
    /// and the countdown have been set.
    /// </summary>
    public System.Action OnBattleTimeUpdate;
    /// <summary>
    /// Raised once per second while time remains before m_nextUpdateTime. It is not raised on the
    /// tick that reaches zero, because that tick recomputes the state instead.
    /// </summary>
    public System.Action OnBattleTimeTick;

    /// <summary>
    /// Positions into m_listBattleRegionItem and the parallel menu list. There are three after
    /// startup, and ChangeBattleRegion keeps them distinct.
    /// </summary>
    List<int> m_selectBattleRegion;
    /// <summary>
    /// Reset to Not_SeasonTime at the start of each UpdateBattleTimeType call and then overwritten
    /// by the branch that applies.
    /// </summary>
    BattleTimeType m_currentBattleTimeType;
    /// <summary>
    /// Moment the current state is expected to change; the countdown runs toward it.
    /// </summary>
    DateTime m_nextUpdateTime;
    /// <summary>
    /// Time left until m_nextUpdateTime. It is recomputed from server time on every timer tick and
    /// read by battleTimeSpanText.
    /// </summary>
    TimeSpan m_nextBattleTimeSpan;

    /// <summary>
    /// Filled in the same loop as m_listBattleRegionMenu, so the same position names the same
    /// region in both lists.
    /// </summary>
    List<GuildWarBattleRegionItem> m_listBattleRegionItem;
    List<MenuData> m_listBattleRegionMenu;
    /// <summary>
    /// Round items from the last sign-up response; currentRoundItem reads positions 0 to 2.
    /// </summary>
    List<GuildWarRoundItem> m_listRoundItem;
    List<GuildWarRankItem> m_listRankItem;
    List<GuildWarRewardItem> m_listRewardRankItem;
    List<GuildWarRewardItem> m_listRewardDailyItem;

    /// <summary>
    /// Set false only by a GVGMatchFailed sign-up response; UpdateBattleTimeType reads it to choose
    /// Not_MatchSuccess.
    /// </summary>
    bool isGVGMatchSuccess = true;

    /// <summary>
    /// Cleared at the start of every sign-up response handler and set again only for a
    /// GVGSignUpData result.
    /// </summary>
    public bool isSignIn;
    public bool isOpenGuildWarPartySelect;
    public bool isOpenSelectCheer;

    public CardItem[] selectCard;

    /// <summary>
    /// Rank reward rows pushed by the server. When the list is non-empty, LoadListRewardRank builds
    /// from it instead of the table.
    /// </summary>
    List<GVGRankRewardData> m_listGVGRankRewrdDBData;

    public System.Action OnGVGRivalListUpdate;

    /// <summary>
    /// The player's guild war party, replaced by GetGuildPartyList or SaveGVGParty.
    /// </summary>
    PartyItem guildWarParty;
    /// <summary>
    /// Opponent party built by CreateRivalParty for the current battle; the chemistry lookups near
    /// the end read it.
    /// </summary>
    PartyItem guildWarRivalParty;
    /// <summary>
    /// Must be set before a battle starts or ends, since both requests read its m_Identify; a value
    /// of 0 marks an NPC rival.
    /// </summary>
    public GVGRivalMemberData CurrentChooseGVGRivalMember;
    /// <summary>
    /// Round recorded by SendGVGBattleStartToServer and read back by SendGVGBattleEndToServer.
    /// </summary>
    GuildWarRoundItem gvgBattleRoundItem;
    /// <summary>
    /// Stays zero until GVGStageID first reads it from variable 350.
    /// </summary>
    int gvgStageID;
    /// <summary>
    /// Remaining battle time sent with the last end request.
    /// </summary>
    short gvgRemainTime;
    /// <summary>
    /// Points returned by the last end response that had the Multiple result.
    /// </summary>
    int gvgGetScore;

    /// <summary>
    /// Set on each battle start: NPC when the chosen rival's m_Identify is 0, otherwise Player. It
    /// becomes Empty_Player when the start response carries no rival bag.
    /// </summary>
    public GVGRivalType gvgRivalType;

    #region 初始
    /// <summary>
    /// Creates every collection and clears the sign-in, card and server reward state. It also
    /// registers the handler that stores server-pushed rank reward rows.
    /// </summary>
    public override void Initialize() {
        pageController = new GuildWarPageController();
        m_selectBattleRegion = new List<int>();
        m_listBattleRegionItem = new List<GuildWarBattleRegionItem>();
        m_listBattleRegionMenu = new List<MenuData>();
        m_listRoundItem = new List<GuildWarRoundItem>();
        m_listRankItem = new List<GuildWarRankItem>();
        m_listRewardRankItem = new List<GuildWarRewardItem>();
        m_listRewardDailyItem = new List<GuildWarRewardItem>();
        isSignIn = false;
        selectCard = null;
        m_listGVGRankRewrdDBData = null;

        RegisterCommandHandler<DivinaMProtocol.GVG.GVGRankRewardReq>(UpdateGVGRankRewardDataDBHandler);
    }

    /// <summary>
    /// Loads the table-driven lists into the collections that Initialize created.
    /// </summary>
    public override void Startup() {
        LoadConstData();
    }

    /// <summary>
    /// True only for a guild leader during the sign-up window whose guild has not signed up yet.
    /// </summary>
    public bool isShowSignUpSeasonTime {
        get { return ModuleBase<GuildModule>.Instance.IsGuildLeader && (battleTimeType == BattleTimeType.In_SignUpTime && !isSignIn); }
    }

    /// <summary>
    /// False while any round is waiting or running, including the wait for the next day's first
    /// round. Every other state, such as sign-up or having no season, allows it.
    /// </summary>
    public bool isAllowRetrieveGuild {
        get {
            switch (battleTimeType) {
                case BattleTimeType.Before_Round1:
                case BattleTimeType.In_Round1:
                case BattleTimeType.Before_Round2:
                case BattleTimeType.In_Round2:
                case BattleTimeType.Before_Round3:
                case BattleTimeType.In_Round3:
                case BattleTimeType.Before_NextDayRound1:
                    return false;
                default:
                    return true;
            }
        }
    }

    // 對戰賽季時間資訊組字
    public string seasonTimeText {
        // Chooses one of three texts. During sign-up it shows the sign-up deadline. When this
        // season failed to match it shows the next season's start. Otherwise it shows this
        // season's end. With no current season it falls back to the next season's start, or to
        // text 1282 when none is scheduled.
        get {
            if (currentBattleSeason != null) {
                // 報名
                if (battleTimeType == BattleTimeType.In_SignUpTime) {
                    // This is the deadline UpdateBattleTimeType uses to end In_SignUpTime: season
                    // start plus variable 340 days. Example: a start on the 1st at 00:00 with the
                    // variable at 3 gives the 4th at 00:00.
                    DateTime dt = WorldModule.ConvertActivityDate(Convert.ToInt32(currentBattleSeason.s_START_TIME)).AddDays(ConstDataUtil.GetIVariable(340));
                    return ConstDataUtil.GetUIText(1386,
                        dt.Year.ToString("0000"),
                        dt.Month.ToString("00"),
                        dt.Day.ToString("00"),
                        dt.Hour.ToString("00"),
                        dt.Minute.ToString("00"));
                }
                // 本賽季成立失敗
                else if(battleTimeType == BattleTimeType.Not_MatchSuccess) {
                    if (nextBattleSeason != null) {
                        DateTime dt = WorldModule.ConvertActivityDate(Convert.ToInt32(nextBattleSeason.s_START_TIME));
                        return ConstDataUtil.GetUIText(1280,
                            dt.Year.ToString("0000"),
                            dt.Month.ToString("00"),
                            dt.Day.ToString("00"),
                            dt.Hour.ToString("00"),
                            dt.Minute.ToString("00"));
                    }
                    else
                        return ConstDataUtil.GetUIText(1282);
                }
                // 對戰賽季
                else {
                    DateTime dt = WorldModule.ConvertActivityDate(Convert.ToInt32(currentBattleSeason.s_END_TIME));
                    return ConstDataUtil.GetUIText(1281,
                    dt.Year.ToString("0000"),
                    dt.Month.ToString("00"),
                    dt.Day.ToString("00"),
                    dt.Hour.ToString("00"),
                    dt.Minute.ToString("00"));
                }
            }
            else {
                // 下個對戰賽季
                if (nextBattleSeason != null) {
                    DateTime dt = WorldModule.ConvertActivityDate(Convert.ToInt32(nextBattleSeason.s_START_TIME));
                    return ConstDataUtil.GetUIText(1280,
                        dt.Year.ToString("0000"),
                        dt.Month.ToString("00"),
                        dt.Day.ToString("00"),
                        dt.Hour.ToString("00"),
                        dt.Minute.ToString("00"));
                }
                else
                    return ConstDataUtil.GetUIText(1282);
            }
        }
    }

    // 現在是否為戰鬥對決時間
    public bool isInBattleRound {
        get {
            switch (battleTimeType) {
                case BattleTimeType.In_Round1:
                case BattleTimeType.In_Round2:
                case BattleTimeType.In_Round3:
                    return true;
                default:
                    return false;

            }
        }
    }

    // 戰鬥時態(目前 in round1... in round2... in round3... before round1... not in battle time type)
    public BattleTimeType battleTimeType {
        get { return m_currentBattleTimeType; }
    }

    /// <summary>
    /// In the Not_NextSeason state this still holds the 2000-01-01 value set at the start of the
    /// update.
    /// </summary>
    public DateTime nextBattleTime {
        get { return m_nextUpdateTime; }
    }

    // 說明各個戰鬥狀態時間文字
    public string battleTimeTitleText {
        get {
            // Waiting states share text 1275 and running states share 1277. Sign-up, Not_NextTime
            // and Not_SignIn_but_Battle get their own texts, and every other state falls to 1279.
            switch (m_currentBattleTimeType) {
                case BattleTimeType.Before_Round1:
                case BattleTimeType.Before_Round2:
                case BattleTimeType.Before_Round3:
                case BattleTimeType.Before_NextDayRound1:
                    return ConstDataUtil.GetUIText(1275);
                case BattleTimeType.In_Round1:
                case BattleTimeType.In_Round2:
                case BattleTimeType.In_Round3:
                    return ConstDataUtil.GetUIText(1277);
                case BattleTimeType.In_SignUpTime:
                    return ConstDataUtil.GetUIText(1372);
                case BattleTimeType.Not_NextTime:
                    return ConstDataUtil.GetUIText(1365);
                case BattleTimeType.Not_SignIn_but_Battle:
                    return ConstDataUtil.GetUIText(1389);
                default:
                    return ConstDataUtil.GetUIText(1279);
            }
        }
    }

    // 說明戰鬥時間還有幾個小時
    public string battleTimeSpanText {
        get {
            // Shows a countdown only in states that have a known next change inside the season. It
            // passes the Hours, Minutes and Seconds components, so a span of 1h 5m 3s gives 01, 05
            // and 03.
            switch (m_currentBattleTimeType) {
                case BattleTimeType.Before_Round1:
                case BattleTimeType.In_Round1:
                case BattleTimeType.Before_Round2:
                case BattleTimeType.In_Round2:
                case BattleTimeType.Before_Round3:
                case BattleTimeType.In_Round3:
                case BattleTimeType.Before_NextDayRound1:
                case BattleTimeType.In_SignUpTime:
                    return ConstDataUtil.GetUIText(1276, m_nextBattleTimeSpan.Hours.ToString("00"), m_nextBattleTimeSpan.Minutes.ToString("00"), m_nextBattleTimeSpan.Seconds.ToString("00"));
                default:
                    return ConstDataUtil.GetUIText(1363);
            }
        }
    }

    // 目前的戰鬥對決
    public GuildWarRoundItem currentRoundItem {
        get {
            // Maps each In_Round state to list position 0, 1 or 2. Any other state, including
            // waiting for a round, gives null, which callers use as the check for "no running
            // round".
            switch (m_currentBattleTimeType) {
                case BattleTimeType.In_Round1:
                    return m_listRoundItem[0];
                case BattleTimeType.In_Round2:
                    return m_listRoundItem[1];
                case BattleTimeType.In_Round3:
                    return m_listRoundItem[2];
                default:
                    return null;
            }
        }
    }

    // 目前的對手資訊
    public List<GVGRivalMemberData> currentRivalList {
        get {
            // Reads and writes go through the round chosen by currentRoundItem, so a write made
            // outside a running round is dropped.
            if (currentRoundItem != null)
                return currentRoundItem.rivalList;
            else
                return null;
        }
        set {
            if (currentRoundItem != null)
                currentRoundItem.rivalList = value;
        }
    }

    public GuildWarRankItem myGuildRankItem {
        get {
            // Built fresh from the guild module's data on every read, so changes made to the
            // returned item are not kept.
            return new GuildWarRankItem() {
                rank = ModuleBase<GuildModule>.Instance.MyGuild.m_GVGRank,
                guildName = ModuleBase<GuildModule>.Instance.MyGuild.m_GuildName,
                score = ModuleBase<GuildModule>.Instance.MyGuild.m_GVGPoint
            };
        }
    }

    // 選擇的戰鬥地區
    public List<int> selectBattleRegion {
        get { return m_selectBattleRegion; }
    }

    public List<MenuData> listBattleRegionMenu {
        get { return m_listBattleRegionMenu; }
    }

    public List<GuildWarRoundItem> listRoundItem {
        get { return m_listRoundItem; }
    }
    public List<GuildWarRankItem> listRankItem {
        get { return m_listRankItem; }
    }
    public List<GuildWarRewardItem> listRewardRankItem {
        get { return m_listRewardRankItem; }
    }
    public List<GuildWarRewardItem> listRewardDailyItem {
        get { return m_listRewardDailyItem; }
    }

    // 可領取獎勵數量(獎勵之家公會-公會大會戰)
    public int rewardDailyAvailable {
        get {
            // Adds the counts AchievementModule returns for 18 and 19, the same two values that
            // LoadListRewardDaily uses as n_CONDITION_TYPE.
            return ModuleBase<AchievementModule>.Instance.GetAbletoRetrieveAchievement(false, 18) +
                ModuleBase<AchievementModule>.Instance.GetAbletoRetrieveAchievement(false, 19);
        }
    }

    public PartyItem GuildWarParty {
        get { return guildWarParty; }
    }
    public PartyItem GuildWarRivalParty {
        get { return guildWarRivalParty; }
    }

    // GVG戰鬥關卡
    public int GVGStageID {
        get {
            // A stored 0 means the value has not been read yet, so if variable 350 is itself 0 it
            // is read again on every access.
            if (gvgStageID == 0)
                gvgStageID = ConstDataUtil.GetIVariable(350);
            return gvgStageID;
        }
    }

    public short GVGRemainTime {
        get { return gvgRemainTime; }
    }

    public int GVGGetScore {
        get { return gvgGetScore; }
    }
    #endregion

    int m_CanPlayGVGTime;
    /// <summary>
    /// Play time allowance. InitRemainGVGTime sets it, and each accepted battle start lowers it by
    /// variable 342.
    /// </summary>
    public int CanPlayGVGTime {
        get { return m_CanPlayGVGTime; }
    }

    #region 載入
    void LoadConstData() {
        // Regions have to load before the default selection, because FindBattleRegion searches the
        // region list.
        LoadBattleRegion();
        LoadBattleRegionDefaultSelect();
        LoadListRewardRank();
        LoadListRewardDaily();
    }

    //! \desc 載入 地區
    //! 
    void LoadBattleRegion() {
        // Both lists are cleared together so they stay parallel.
        m_listBattleRegionMenu.Clear();
        m_listBattleRegionItem.Clear();
        List<GUILD_BATTLIE_TIME> listBattleData = ConstDataUtil.DataReader.GetTable(98).ListRows<GUILD_BATTLIE_TIME>();
        if (listBattleData != null) {
            GuildWarBattleRegionItem item;
            MenuData menuData;
            int index = 0;
            foreach (var row in listBattleData) {
                // Passes the row's position into the item; the stored selections are later used as
                // positions into this list.
                item = new GuildWarBattleRegionItem(row, index);
                menuData = new MenuData(item.textBattleRegion, item);
                m_listBattleRegionMenu.Add(menuData);
                m_listBattleRegionItem.Add(item);
                index++;
            }
        }
    }

    //! \desc 載入 等級(Block：GUILD_RANK_REWARD)
    //! 
    void LoadListRewardRank() {
        // Server-pushed rows take priority over table 97 when any exist; a missing or empty server
        // list falls back to the table.
        m_listRewardRankItem.Clear();

        GuildWarRewardRankItem item;

        if (m_listGVGRankRewrdDBData != null && m_listGVGRankRewrdDBData.Count > 0) {
            foreach (var data in m_listGVGRankRewrdDBData) {
                item = new GuildWarRewardRankItem(data);
                m_listRewardRankItem.Add(item);
            }
            return;
        }

        List<GUILD_RANK_REWARD> listRankReward = ConstDataUtil.DataReader.GetTable(97).ListRows<GUILD_RANK_REWARD>();
        if (listRankReward != null) {
            foreach (var row in listRankReward) {
                item = new GuildWarRewardRankItem(row);
                m_listRewardRankItem.Add(item);
            }
        }
    }
    //! \desc 載入 每日獎勵(Block：ACHIEVEMENT)
    void LoadListRewardDaily() {
        m_listRewardDailyItem.Clear();

        // Collects ACHIEVEMENT rows with n_CONDITION_TYPE 18 first and then 19. A null lookup adds
        // nothing.
        ACHIEVEMENT[] rows = ConstDataUtil.DataReader.GetRows<ACHIEVEMENT>(19, "n_CONDITION_TYPE", 18);
        ACHIEVEMENT[] rows2 = ConstDataUtil.DataReader.GetRows<ACHIEVEMENT>(19, "n_CONDITION_TYPE", 19);
        GuildWarRewardDailyItem item;

        if (rows != null) {
            foreach (var row in rows) {
                item = new GuildWarRewardDailyItem(row);
                m_listRewardDailyItem.Add(item);
            }
        }
        if (rows2 != null) {
            foreach (var row in rows2) {
                item = new GuildWarRewardDailyItem(row);
                m_listRewardDailyItem.Add(item);
            }
        }
    }

    //! \desc 載入 預設選擇的戰鬥地區
    //! 
    void LoadBattleRegionDefaultSelect() {
        // Each of variables 351 to 353 names a region id, and the matching item's menuID is
        // appended. Nothing is cleared first, so one startup gives three selections.
        m_selectBattleRegion.Add(FindBattleRegion(ConstDataUtil.GetIVariable(351)).menuID);
        m_selectBattleRegion.Add(FindBattleRegion(ConstDataUtil.GetIVariable(352)).menuID);
        m_selectBattleRegion.Add(FindBattleRegion(ConstDataUtil.GetIVariable(353)).menuID);
    }

    //! \desc 公會戰的報名資料請求
    //! 
    public void LoadSignInData(System.Action a_actionAfterLoadOver, bool a_isLoadRoundMsg = false, bool a_isLoadGuildData = false) {
        // Requests the guild's sign-up data, rebuilds the round items from the answer, then
        // continues a chain. With a_isLoadRoundMsg it loads round messages and passes
        // a_isLoadGuildData on. Otherwise, with a_isLoadGuildData, it refreshes guild data.
        // Otherwise it calls a_actionAfterLoadOver directly.
        GVGGetSignUpInfoReq request = new GVGGetSignUpInfoReq();
        request.GuildID = ModuleBase<GuildModule>.Instance.MyGuild.ID;
        Singleton<GameServerService>.Instance.SendCommand(request, (evt) => {
            // Cleared before the result is read. Any answer other than GVGSignUpData, including an
            // unexpected response type, therefore leaves the guild treated as not signed up.
            isSignIn = false;
            if (evt.data != null && evt.data is GVGGetSignUpInfoRes) {
                GVGGetSignUpInfoRes res = evt.data as GVGGetSignUpInfoRes;
                switch (res.iResultValue) {
                case Response_Result.GVGSignUpData:
                        isGVGMatchSuccess = true;
                    isSignIn = true;
                    ProgressSignInData(res.DailyMatchInfo);
                    break;
                    case Response_Result.GVGMatchFailed:
                        // 本賽季對戰失敗
                        isGVGMatchSuccess = false;
                        // Placeholder rounds keep currentRoundItem indexable after a failed match.
                        ProgressSignInData(null);
                        break;
                    default:
                        // 解析封包出現問題
                        // 或其他錯誤
                        isGVGMatchSuccess = true;
                        ProgressSignInData(null);
                        break;
                }
            }
            // The chain continues even when the response could not be read.
            if (a_isLoadRoundMsg)
                LoadRivalRoundMsgData(a_actionAfterLoadOver, a_isLoadGuildData);
            else if (a_isLoadGuildData)
                ModuleBase<GuildModule>.Instance.GetMyGuildDataGuildWar(a_actionAfterLoadOver);
            else if(a_actionAfterLoadOver != null)
                a_actionAfterLoadOver();
        });
    }

    //! \desc 處理接收的報名資料
    //! 
    void ProgressSignInData(GVGDailyMatchInfo a_matchInfo) {
        // 清空既有資料
        m_listRoundItem.Clear();
        GuildWarRoundItem item;

        // With match info, one round is built per rival guild entry, numbered from 1 in response
        // order. Without it, three empty rounds numbered 1 to 3 are created so that positions 0 to
        // 2 exist.
        if (a_matchInfo != null) {
            int index = 0;
            foreach (var row in a_matchInfo.RivalGuildData) {
                item = new GuildWarRoundItem(index + 1, row);
                m_listRoundItem.Add(item);
                index++;
            }
            return;
        }

        for (int i = 0; i < 3; i++) {
            item = new GuildWarRoundItem(i + 1, null);
            m_listRoundItem.Add(item);
        }
    }
    #endregion

    #region 申請
    //! \desc 報名公會戰
    //! 
    public void SendSignUpData(System.Action a_actionAfterSendOver) {
        GVGSignUpReq request = new GVGSignUpReq();
        request.GuildID = ModuleBase<GuildModule>.Instance.MyGuild.ID;
        // Sorting changes the stored selection in place, so FightFirst gets the lowest selected
        // position rather than the first pick. Example: selections 4, 1, 2 are sent as the ids of
        // items 1, 2 and 4.
        selectBattleRegion.Sort();
        request.FightFirst = (short)m_listBattleRegionItem[selectBattleRegion[0]].id;
        request.FightSecond = (short)m_listBattleRegionItem[selectBattleRegion[1]].id;
        request.FightThird = (short)m_listBattleRegionItem[selectBattleRegion[2]].id;
        // Sign-up data is reloaded whatever the reply says, so isSignIn reflects what the server
        // now holds.
        Singleton<GameServerService>.Instance.SendCommand(request, (evt) => {
            LoadSignInData(a_actionAfterSendOver);
        });
    }

    //! \desc 載入對手資料
    //! 
    public void LoadRivalList(System.Action a_actionAfterLoadOver) {
        // Without a sign-up or outside a running round there is nothing to fetch, so only the
        // callback runs.
        if (!isSignIn || currentRoundItem == null) {
            if (a_actionAfterLoadOver != null)
                a_actionAfterLoadOver();
            return;
        }

        GVGRivalListReq request = new GVGRivalListReq();
        request.GuildID = ModuleBase<GuildModule>.Instance.MyGuild.ID;
        request.RivalGuildID = currentRoundItem.rivalGuildID;
        Singleton<GameServerService>.Instance.SendCommand(request, (evt) => {
            if (evt.data != null && evt.data is GVGRivalListRes) {
                GVGRivalListRes res = evt.data as GVGRivalListRes;
                // Stored on the current round item. If the round ended while the request was
                // waiting, currentRoundItem is null and the list is dropped.
                currentRivalList = res.RivalGuildMemberList;
            }
            if (a_actionAfterLoadOver != null)
                a_actionAfterLoadOver();
        });
    }

    //! \desc 載入對戰資訊
    //! 
    public void LoadRivalRoundData(System.Action a_actionAfterLoadOver) {
        if (currentRoundItem == null) {
            if (a_actionAfterLoadOver != null)
                a_actionAfterLoadOver();
        }
        // Reloads sign-up data with round messages requested, so the round items are rebuilt
        // before their messages are filled.
        LoadSignInData(a_actionAfterLoadOver, true);
    }
    void LoadRivalRoundMsgData(System.Action a_actionAfterLoadOver, bool a_isLoadGuildData = false) {
        if (currentRoundItem == null) {
            if (a_actionAfterLoadOver != null)
                a_actionAfterLoadOver();
        }

        // Member data carries each member's points and result. ProgressRivalRoundMsgData then
        // needs currentRivalList to resolve the rival names.
        DivinaMProtocol.Guild.GetMyGuildMemberReq request = new DivinaMProtocol.Guild.GetMyGuildMemberReq();
        request.GuildID = ModuleBase<GuildModule>.Instance.MyGuild.ID;
        Singleton<GameServerService>.Instance.SendCommand(request, (evt) => {
            if (evt.data != null && evt.data is DivinaMProtocol.Guild.GetMyGuildMemberRes) {
                DivinaMProtocol.Guild.GetMyGuildMemberRes res = evt.data as DivinaMProtocol.Guild.GetMyGuildMemberRes;
                if (res.iResultValue == Response_Result.GetGuildMemberData) {
                    ProgressRivalRoundMsgData(res.m_GuildMemberList);
                }
            }
            // Guild data is refreshed only when requested, and in that case the callback is handed
            // to that call instead of being called here.
            if (a_isLoadGuildData)
                ModuleBase<GuildModule>.Instance.GetMyGuildDataGuildWar(a_actionAfterLoadOver);
            else if (a_actionAfterLoadOver != null)
                a_actionAfterLoadOver();
        });
    }
    void ProgressRivalRoundMsgData(List<DivinaMProtocol.Common.GuildMemberData> a_memberList) {
        // Messages and score belong to the running round, so nothing happens outside one.
        if (currentRoundItem == null)
            return;

        // 清空既有資料
        currentRoundItem.listMsg.Clear();
        // A null list leaves the messages empty but keeps the previous round score.
        if (a_memberList == null)
            return;

        int totalScore = 0;
        GuildWarRoundMessageItem item;
        GVGRivalMemberData foundRivalMemberData;
        // Members with no points are skipped. Example: points of 30, 0 and 20 give two messages
        // and a round score of 50.
        foreach (var memberData in a_memberList) {
            if (memberData == null || memberData.m_GVGPoint == 0)
                continue;
            totalScore += memberData.m_GVGPoint;
            // A result value of 4 counts as a win; any other value counts as a loss.
            bool isWin = (memberData.m_Result == 4);
            // The member's m_RivalIdentify is matched against rival player ids; when there is no
            // match, the opponent is treated as an NPC.
            foundRivalMemberData = FindRivalDataByID(memberData.m_RivalIdentify);
            if (foundRivalMemberData != null) {
                item = new GuildWarRoundMessageItem();
                item.isWin = isWin;
                item.playerName = memberData.PlayerInfo.m_sPlayerName;
                item.rivalName = foundRivalMemberData.PlayerInfo.m_sPlayerName;
                item.score = memberData.m_GVGPoint;
                currentRoundItem.listMsg.Add(item);
            }
            // 對戰的非玩家角色是NPC，當作有戰鬥過
            else {
                // The NPC name comes from the MOB_DATA row named by variable 368; that row's n_ID
                // plus 50200000 is the MOB_NAME key.
                MOB_DATA task_robot = ConstDataUtil.DataReader.GetRowByFullID<MOB_DATA>(ConstDataUtil.GetIVariable(368));
                int task_mob_id = 50200000 + task_robot.n_ID;
                MOB_NAME mob_name = ConstDataUtil.GetRowData<MOB_NAME>(task_mob_id);
                item = new GuildWarRoundMessageItem();
                item.isWin = isWin;
                item.playerName = memberData.PlayerInfo.m_sPlayerName;
                item.rivalName = mob_name.s_NAME.ToString();
                item.score = memberData.m_GVGPoint;
                currentRoundItem.listMsg.Add(item);
            }
        }

        // Replaces the round score with the sum over all counted members, including fights against
        // NPCs.
        currentRoundItem.score = totalScore;
    }

    //! \desc 載入排名
    //! 
    public void LoadRankList(System.Action a_actionAfterLoadOver) {
        GVGRankListReq request = new GVGRankListReq();
        Singleton<GameServerService>.Instance.SendCommand(request, (evt) => {
            if (evt.data != null && evt.data is GVGRankListRes) {
                GVGRankListRes res = evt.data as GVGRankListRes;
                m_listRankItem.Clear();
                if (res.listGVGRank != null) {
                    int nowRank = 0;
                    int sameRankNum = 1;
                    int oldScore = -1;
                    foreach (var rankData in res.listGVGRank) {
                        // Guilds with zero or negative points get no rank and no entry.
                        if (rankData.score <= 0)
                            continue;
                        // Competition ranking in the order received: equal scores share a rank,
                        // and the next score skips past them. Example: scores 100, 100, 80 give
                        // ranks 1, 1, 3.
                        if (rankData.score != oldScore) {
                            nowRank += sameRankNum;
                            oldScore = rankData.score;
                            sameRankNum = 1;
                        }
                        else
                            sameRankNum++;
                        rankData.rank = nowRank;
                        m_listRankItem.Add(new GuildWarRankItem(rankData));
                    }
                }
            }

            // 重拿排名 GVGRank
            DivinaMProtocol.GVG.MyGVGRankReq rankrequest = new MyGVGRankReq();
            // The guild's own rank is requested after the list, whatever the list response was.
            // The callback is handed to the guild data refresh that follows the rank reply.
            rankrequest.GuildID = ModuleBase<GuildModule>.Instance.MyGuild.ID;
            Singleton<GameServerService>.Instance.SendCommand(rankrequest, (rankevt) => {
                ModuleBase<GuildModule>.Instance.GetMyGuildDataGuildWar(a_actionAfterLoadOver);
            });

        },false);
    }

    #endregion

    #region Gets

    //! \desc 找地區
    //! 
    public GuildWarBattleRegionItem FindBattleRegion(int a_id) {
        // Linear search by region id; returns null when no region has that id.
        foreach (var battle in m_listBattleRegionItem) {
            if (battle.id == a_id)
                return battle;
        }
        return null;
    }
    public void ChangeBattleRegion(int a_index, int a_selection) {
        // Out-of-range slots are ignored, and so are regions already selected in any slot,
        // including this one, so the three selections stay distinct.
        if (a_index < 0 || a_index > m_selectBattleRegion.Count - 1)
            return;
        foreach (var r in m_selectBattleRegion) {
            if (r == a_selection)
                return;
        }
        m_selectBattleRegion[a_index] = a_selection;
    }
    #endregion

    #region About Time
    public PVP_SCHEDULE currentBattleSeason {
        get {
            // Scans PVP_SCHEDULE rows whose n_TYPE is 2 and returns the first in table order whose
            // start and end strictly surround server time, or null if none does. The table is read
            // again on every access.
            PVP_SCHEDULE[] list = ConstDataUtil.DataReader.GetRows<PVP_SCHEDULE>(84,
                "n_TYPE", 2);

            if (list == null)
                return null;

            foreach (var row in list) {
                DateTime startDate = WorldModule.ConvertActivityDate(Convert.ToInt32(row.s_START_TIME));
                DateTime endDate = WorldModule.ConvertActivityDate(Convert.ToInt32(row.s_END_TIME));
                if (startDate < ServerTime.Date && ServerTime.Date < endDate) {
                    return row;
                }
            }
            return null;
        }
    }
    public GVGRivalMemberData FindRivalDataByID(long a_id) {
        // Needs the rival list of the running round; outside a round there is nothing to match.
        if (currentRivalList == null)
            return null;

        foreach (var rivalData in currentRivalList) {
            // Matches the player id inside PlayerInfo, not m_Identify.
            if (rivalData.PlayerInfo.m_nPlayerID == a_id)
                return rivalData;
        }
        return null;
    }
    public PVP_SCHEDULE nextBattleSeason {
        get {
            // Returns the first row in table order that starts after server time.
            PVP_SCHEDULE[] list = ConstDataUtil.DataReader.GetRows<PVP_SCHEDULE>(84,
                "n_TYPE", 2);
            if (list == null)
                return null;
            foreach (var row in list) {
                DateTime startDate = WorldModule.ConvertActivityDate(Convert.ToInt32(row.s_START_TIME));
                if (ServerTime.Date < startDate) {
                    return row;
                }
            }
            return null;
        }
    }
    #endregion

    #region 好友隊伍
    public void GetGuildPartyList(System.Action applyResponse) {
        // Rebuilds the player's guild war party from the server. applyResponse runs only for a
        // GVGGetPartyData result, including when no party data came back; other results never call
        // it.
        GVGGetPartyReq request = new GVGGetPartyReq();
        Singleton<GameServerService>.Instance.SendCommand(request, (evt) => {
            if (evt.data != null && evt.data is GVGGetPartyRes) {
                GVGGetPartyRes res = evt.data as GVGGetPartyRes;
                if (res.iResultValue == Response_Result.GVGGetPartyData) {
                    if (res.PartyData != null) {

                        PartyInfo party = res.PartyData;

                        List<bool> memberAvailable = new List<bool>((int)MAX_GUILDWAR_MEMBER_NUM);
                        for (byte i = 0; i < MAX_GUILDWAR_MEMBER_NUM; i++) {
                            memberAvailable.Add(false);
                        }

                        PartyItem newGVGParty = new PartyItem(party.PartyGroup, memberAvailable, PartyType.GuildWar);
                        newGVGParty.UpdateMembers(party.Members, true);
                        guildWarParty = newGVGParty;
                    }

                    if (applyResponse != null)
                        applyResponse();

                }
            }
        }, false);
    }
    public void UpdateGuildPartyList(PartyInfo info) {
        // Sends the chosen party. The reply is not acted on, and guildWarParty is not changed
        // here; SaveGVGParty does that locally.
        GVGChoosePartyReq request = new GVGChoosePartyReq();
        request.PartyData = info;
        Singleton<GameServerService>.Instance.SendCommand(request, (evt) => {
            if (evt.data != null && evt.data is GVGChoosePartyRes) {
                GVGChoosePartyRes res = evt.data as GVGChoosePartyRes;
                if (res.iResultValue == Response_Result.GVGSetPartyData) {
                }
            }
        }, false);
    }
    public void SaveGVGParty(PartyItem info) {
        // A null party leaves the current one in place.
        if (info != null)
            guildWarParty = info;
    }
    #endregion

    #region GVG戰鬥
    public void SendGVGBattleStartToServer() {
        // Without a running round, the player sees a message, and the message callback reloads the
        // main guild war page.
        if (currentRoundItem == null) {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(1394),
                   ConstDataUtil.GetUIText(183),
                   (go) => {
                       pageController.LoadingDataBeforeShow(UIName.GuildWarViewMain, true);
                   });
            return;
        }
        // Kept so the end request can name this round.
        gvgBattleRoundItem = currentRoundItem;
        GVGStartReq request = new GVGStartReq();
        request.GuildID = ModuleBase<GuildModule>.Instance.MyGuild.ID;
        request.m_FightTime = currentRoundItem.battleTime;
        request.RivalGuildID = currentRoundItem.rivalGuildID;
        request.RivalIdentify = CurrentChooseGVGRivalMember.m_Identify;

        // An m_Identify of 0 marks an NPC rival, and the request's m_NPC flag mirrors that.
        if (CurrentChooseGVGRivalMember.m_Identify == 0)
            gvgRivalType = GVGRivalType.NPC;
        else
            gvgRivalType = GVGRivalType.Player;

        if (gvgRivalType == GVGRivalType.NPC)
            request.m_NPC = true;
        else
            request.m_NPC = false;

        Singleton<GameServerService>.Instance.SendCommand(request, (evt) => {
            if (evt.data != null && evt.data is GVGStartRes) {
                GVGStartRes responce = evt.data as GVGStartRes;
                if (responce.iResultValue == Response_Result.GVGSaveBattleData) {
                    // The allowance is lowered locally without a server value; InitRemainGVGTime
                    // can set it again.
                    m_CanPlayGVGTime -= ConstDataUtil.GetIVariable(342);
                    if (gvgRivalType == GVGRivalType.NPC) {
                    }
                    else {
                        // 之後用不到先移除，如果戰鬥沒成功或低於0(還有時間可挑兵);隊伍還是可以在看到
                        foreach (var rivalInfo in currentRivalList) {
                            if (rivalInfo.m_Identify == responce.RivalIdentify) {
                                currentRivalList.Remove(rivalInfo);
                                break;
                            }
                        }
                        // 如果RivalBag是Null,表示沒給隊伍資料(有可能出現這種狀況)
                        if (responce.RivalBag == null)
                            gvgRivalType = GVGRivalType.Empty_Player;
                        else {
                            bool GVGRivalcreate;
                            GVGRivalcreate = CreateRivalParty(responce.RivalBag, responce.RivalIdentify);
                            // A failed build stops here: no battle data is set and the scene does
                            // not load.
                            if (!GVGRivalcreate) {
                                Debug.Log("===== 對手隊伍建立失敗 =====");
                                return;
                            }
                        }
                    }
                    // An earlier battle's time result is cleared, and the battle time limit comes
                    // from variable 343. The save data is set up from
                    // the response pack before the battle scene loads, so the scene can read it.
                    BattleModule.ClearStaticData();
                    BattleModule.Instance.BattleLimitTime = ConstDataUtil.GetIVariable(343);
                    SaveDataMgr.Instance.InitSaveData(responce.m_Pack);
                    UIManager.Instance.LoadScene("6Battle3DScene", true);


                } else {
                    // Each failure shows a message and stays on the page. A rival that was already
                    // challenged also triggers a reload of the rival list, which then raises
                    // OnGVGRivalListUpdate.
                    if (responce.iResultValue == Response_Result.GVGTimeMiss) { // 公會戰時間錯誤
                        DNMTools.ShowMessage(ConstDataUtil.GetUIText(1366));
                    } else if (responce.iResultValue == Response_Result.GVGPointLimit) { // 公會戰的本月積分已達上限
                        DNMTools.ShowMessage(ConstDataUtil.GetUIText(1367));
                    } else if (responce.iResultValue == Response_Result.GVGWrongState) { // 沒有主力戰鬥次數
                        DNMTools.ShowMessage((int)responce.iResultValue);
                    } else if (responce.iResultValue == Response_Result.GVGMatchNotFound) {
                        DNMTools.ShowMessage(ConstDataUtil.GetUIText(1374));
                    } else if (responce.iResultValue == Response_Result.GVGMatchChallenged) { // 對手已挑戰
                        DNMTools.ShowMessage(ConstDataUtil.GetUIText(1373));
                        LoadRivalList(OnGVGRivalListUpdate);
                    } else
                        DNMTools.ShowMessage((int)responce.iResultValue);
                }
            }
        }, false);
    }

    public void SendGVGBattleEndToServer(bool isWin, short GVGRemainBattleTime = 0) {
        SaveDataMgr.Instance.SaveOldExpAndGold();
        GVGEndReq request = new GVGEndReq();
        request.GuildID = ModuleBase<GuildModule>.Instance.MyGuild.ID;
        // This needs a chosen rival. The round kept when the battle started is used, so ending
        // after the round window has closed still reports that round.
        GuildWarRoundItem roundItem = gvgBattleRoundItem != null ? gvgBattleRoundItem : currentRoundItem;
        request.RivalGuildID = roundItem.rivalGuildID;
        request.RivalIdentify = CurrentChooseGVGRivalMember.m_Identify;
        request.bWinTheMatch = isWin;
        request.FightTime = roundItem.battleTime;
        request.SurplusTime = GVGRemainBattleTime;
        // Also kept locally for GVGRemainTime.
        gvgRemainTime = GVGRemainBattleTime;
        Singleton<GameServerService>.Instance.SendCommand(request, (evt) => {
            if (evt.data != null && evt.data is GVGEndRes) {
                GVGEndRes responce = evt.data as GVGEndRes;
                // Only the Multiple result is handled as success: it stores drops and points and
                // opens the result popup. GVGTimeMiss and any result not listed here show nothing.
                if (responce.iResultValue == Response_Result.GVGTimeMiss) { // 公會戰時間錯誤
                } else if (responce.iResultValue == Response_Result.GVGWrongState) {
                    DNMTools.ShowMessage((int)responce.iResultValue);
                } else if (responce.iResultValue == Response_Result.NoPrimaryPower) { // 主力隊伍為空
                    DNMTools.ShowMessage((int)responce.iResultValue);
                } else if (responce.iResultValue == Response_Result.Multiple) {
                    // 儲存掉落資訊
                    if (responce.ItemNotifyInfo != null) {
                        SaveDataMgr.Instance.DropItem = responce.ItemNotifyInfo.dicMultipleNotifyInfo;
                    }
                    if (responce.CardNotifyInfo != null) {
                        SaveDataMgr.Instance.DropCard = responce.CardNotifyInfo.dicMultipleNotifyInfo;
                    }
                    gvgGetScore = responce.Point;

                    BattleResultUIData data = new BattleResultUIData();
                    data.bWin = isWin;

                    Singleton<UIManager>.Instance.Popup(UIName.Battle_Result, data, false, false);
                }
            }
        }, false);
    }

    private bool CreateRivalParty(CardBag cardBag, long leaderID) {
        // 判斷傳入的資料是不是NULL
        if (cardBag == null || cardBag.Cards == null || cardBag.Cards.Count <= 0) {
            Debug.Log("====== 隊伍資料為NULL ======");
            return false;
        }

        // 創建所有敵人的隊伍
        List<CardItem> cardItemList = new List<CardItem>();
        foreach (var data in cardBag.Cards) {
            if (data == null)
                continue;

            CardItem cardItem = CardItem.CreateCardItem(data, BaseCard.eCardType.PVPCARD);
            if (cardItem == null)
                continue;

            cardItemList.Add(cardItem);

            Debug.Log("====== 隊伍成員:" + cardItem.CardID.ToString() + " ======");
        }

        //創建對手實例
        if (guildWarRivalParty != null)
            guildWarRivalParty = null;
        List<bool> tempMemberAvailablity = new List<bool>();
        tempMemberAvailablity.Add(false);
        // A new party replaces any earlier rival, so each battle starts from a fresh opponent.
        guildWarRivalParty = new PartyItem(0, tempMemberAvailablity, PartyType.GuildWar);

        if (cardItemList.Count > guildWarRivalParty.MemberList.Count) {
            Debug.Log("====== 隊伍成員數量大於預設上限 ======");
            return false;
        }
        Debug.Log("====== 隊伍成員數量 : " + cardItemList.Count.ToString() + " ======");

        // Slots past the last card are set to null. A card whose UniqueID equals leaderID and that
        // is not already in slot 0 is exchanged with slot 0 right after it is placed.
        for (int index = 0; index < guildWarRivalParty.MemberList.Count; index++) {
            CardItem cardItem;
            if (index >= cardItemList.Count)
                cardItem = null;
            else
                cardItem = cardItemList[index];
            guildWarRivalParty.ChangeMember(index, cardItem, false);
            if (cardItem != null && index != 0 && cardItem.UniqueID == leaderID) {
                guildWarRivalParty.Exchange(0, index);
            }
        }
        return true;
    }

    // 擷取GVG敵方隊伍
    public Dictionary<int, List<int>> GetGVGRivalActiveChemistries() {
        // Maps each distinct rival CardID to the chemistry results active for it. A repeated card
        // id keeps its first entry, and cards with no active chemistry get no key. Returns null
        // when there is no rival party.
        if (guildWarRivalParty == null || guildWarRivalParty.MemberList.Count <= 0) {
            return null;
        }
        Dictionary<int, List<int>> dicActiveChemistries = new Dictionary<int, List<int>>();
        foreach (var info in guildWarRivalParty.MemberList) {
            if (info == null || info.CurrentItem == null)
                continue;
            if (dicActiveChemistries.ContainsKey(info.CurrentItem.CardID))
                continue;
            List<int> listAssemble = GetActiveChemistriesByCard(info.CurrentItem);
            if (listAssemble != null)
                dicActiveChemistries.Add(info.CurrentItem.CardID, listAssemble);
        }
        return dicActiveChemistries;
    }

    public List<int> GetActiveChemistriesByCard(CardItem card) {

        if (card == null) {
            return null;
        }
        // Candidate chemistries come from PartyModule; null from there means the card has none.
        List<int> availableChemistry = ModuleBase<PartyModule>.Instance.GetChemistries(card.CardID);

        if (availableChemistry == null)
            return null;

        List<int> OtherComrade = null;
        foreach (var chemistry in availableChemistry) {
            List<int> ComradeList = ModuleBase<PartyModule>.Instance.GetChemistryRequiredComrade(chemistry);
            bool isActivedChemistry = true;
            // A chemistry counts only when every required comrade card id is in the rival party; a
            // single missing id rules it out.
            foreach (var ComradeID in ComradeList) {
                if (!FindComradeInParty(ComradeID)) {
                    isActivedChemistry = false;
                    break;
                }
            }
            if (isActivedChemistry) {
                // 此卡牌羈絆啟動
                if (OtherComrade == null)
                    OtherComrade = new List<int>();

                var assemble = ConstDataUtil.GetRowData<ASSEMBLE>(ConstDataTables.ASSEMBLE, chemistry);
                if (assemble != null) {
                    // Adds the ASSEMBLE row's n_RESULT; an active chemistry without a row adds
                    // nothing.
                    OtherComrade.Add(assemble.n_RESULT);
                }
            }
        }
        return OtherComrade;
    }


    public bool FindComradeInParty(int comradeID) {
        // Searches only the rival party, not the player's own party.
        if (guildWarRivalParty == null || guildWarRivalParty.MemberList.Count <= 0) {
            return false;
        }
        foreach (var info in guildWarRivalParty.MemberList) {
            if (info.CurrentItem == null)
                continue;
            if (info.CurrentItem.CardID == comradeID) {
                return true;
            }
        }
        return false;
    }
    #endregion

    public void UpdateBattleTimeType() {
        // Manual refresh; the timer path passes true instead.
        UpdateBattleTimeType(false);
    }

    public void InitRemainGVGTime(int time)
    {
        // Sets the play time allowance, which battle starts then lower locally.
        m_CanPlayGVGTime = time;
    }

    //! \desc 更新目前的時態
    public void UpdateBattleTimeType(bool a_isFromAutoRefresh) {
        // Stops the countdown first. It is restarted at the end unless no season remains.
        updateBattleTimeSpan = false;
        m_nextUpdateTime = new DateTime(2000, 1, 1, 0, 0, 0);
        m_currentBattleTimeType = BattleTimeType.Not_SeasonTime;
        // 找比賽賽季
        if (currentBattleSeason != null && m_listRoundItem != null) {
            DateTime now = ServerTime.Date;
            DateTime startTime = WorldModule.ConvertActivityDate(Convert.ToInt32(currentBattleSeason.s_START_TIME));
            DateTime endTime = WorldModule.ConvertActivityDate(Convert.ToInt32(currentBattleSeason.s_END_TIME));

            // 預備時間 報名期間
            if (now < startTime.AddDays(ConstDataUtil.GetIVariable(340))) {
                // The state was just reset to Not_SeasonTime, so this clears isSignIn on every
                // timer-driven update during sign-up.
                if (a_isFromAutoRefresh && m_currentBattleTimeType == BattleTimeType.Not_SeasonTime) {
                    isSignIn = false;
                }
                m_nextUpdateTime = startTime.AddDays(ConstDataUtil.GetIVariable(340));
                m_currentBattleTimeType = BattleTimeType.In_SignUpTime;
            }
            else if(!isGVGMatchSuccess) {
                // 本賽季對戰失敗
                // 不會有戰戰的機會
                m_nextUpdateTime = endTime;
                m_currentBattleTimeType = BattleTimeType.Not_MatchSuccess;
            }
            else if(!isSignIn) {
                m_nextUpdateTime = endTime;
                m_currentBattleTimeType = BattleTimeType.Not_SignIn_but_Battle;
            }
            else if (isSignIn) {
                DateTime targetTime;
                // 查目前的戰鬥時間
                for (int i = 0; i < m_listRoundItem.Count; i++) {
                    targetTime = new DateTime(now.Year, now.Month, now.Day, m_listRoundItem[i].battleStartTime.Hour, m_listRoundItem[i].battleStartTime.Minute, m_listRoundItem[i].battleStartTime.Second);
                    DateTime battleEndTime = new DateTime(now.Year, now.Month, now.Day, m_listRoundItem[i].battleEndTime.Hour, m_listRoundItem[i].battleEndTime.Minute, m_listRoundItem[i].battleEndTime.Second);
                    if (targetTime <= now && now <= battleEndTime) {
                        m_nextUpdateTime = battleEndTime;
                        // Relies on the enum layout: i*2+1 gives In_Round1 to In_Round3, and i*2
                        // gives Before_Round1 to Before_Round3.
                        m_currentBattleTimeType = (BattleTimeType)(i * 2 + 1);

                        break;
                    }
                    else if (now < targetTime) {
                        m_nextUpdateTime = targetTime;
                        m_currentBattleTimeType = (BattleTimeType)(i * 2);
                        break;
                    }
                }
                // 沒有再有轉出來的match
                if (m_currentBattleTimeType == BattleTimeType.Not_SeasonTime) {
                    // All of today's rounds are over. Tomorrow's first round comes next, unless it
                    // falls at or after the season end, in which case there is no further round
                    // this season.
                    targetTime = new DateTime(now.Year, now.Month, now.Day, m_listRoundItem[0].battleStartTime.Hour, m_listRoundItem[0].battleStartTime.Minute, m_listRoundItem[0].battleStartTime.Second).AddDays(1);
                    // 的確是明天的
                    if (targetTime < endTime) {
                        m_nextUpdateTime = targetTime;
                        m_currentBattleTimeType = BattleTimeType.Before_NextDayRound1;
                    }
                    // 今天是的最後一個比賽
                    else {
                        m_nextUpdateTime = endTime;
                        m_currentBattleTimeType = BattleTimeType.Not_NextTime;
                    }
                }
            }
        }
        else if (nextBattleSeason != null) {
            // Between seasons the state stays Not_SeasonTime and the countdown runs to the next
            // season's start.
            m_nextUpdateTime = WorldModule.ConvertActivityDate(Convert.ToInt32(nextBattleSeason.s_START_TIME));
        }
        else {
            m_currentBattleTimeType = BattleTimeType.Not_NextSeason;
        }

        // Every state except Not_NextSeason has a target time, so the countdown restarts. If that
        // time has already passed, the span is zero or negative, and the first tick recomputes the
        // state.
        if (m_currentBattleTimeType != BattleTimeType.Not_NextSeason) {
            updateBattleTimeSpan = true;
            m_nextBattleTimeSpan = new TimeSpan((m_nextUpdateTime - ServerTime.Date).Ticks);
        }
        else
            updateBattleTimeSpan = false;
        
        if (OnBattleTimeUpdate != null)
            OnBattleTimeUpdate();
    }

    void OnUpdateNextBattleTimeSpan(ITimer timer) {

        // Recomputed from server time rather than decremented. Once the span is no longer
        // positive, the timer is stopped and the state is recomputed as an automatic refresh,
        // which arms the timer again for the next target.
        m_nextBattleTimeSpan = new TimeSpan((m_nextUpdateTime - ServerTime.Date).Ticks);
        if (m_nextBattleTimeSpan.TotalSeconds > 0.0) {
            if (OnBattleTimeTick != null)
                OnBattleTimeTick();
        }
        else {
            updateBattleTimeSpan = false;
            UpdateBattleTimeType(true);
        }


    }
    //! \desc 設定是否刷新計時型態
    public bool updateBattleTimeSpan {
        set {
            // Always unsubscribes before subscribing, so setting true repeatedly never adds a
            // second handler; setting false just stops the countdown. The property has no getter.
            DNMTimerManager.Instance.OneSecondTimer.OnTimer -= OnUpdateNextBattleTimeSpan;
            if (value == true)
                DNMTimerManager.Instance.OneSecondTimer.OnTimer += OnUpdateNextBattleTimeSpan;
        }
    }

    #region 獎励所須DB
    public void UpdateGVGRankRewardDataDBHandler(object obj)
    {
        // Registered in Initialize; any object that is not a GVGRankRewardRes is ignored.
        DivinaMProtocol.GVG.GVGRankRewardRes response = obj as DivinaMProtocol.GVG.GVGRankRewardRes;
        if (response == null)
        {
            return;
        }
        // Only stores the rows. m_listRewardRankItem uses them the next time LoadListRewardRank
        // runs.
        m_listGVGRankRewrdDBData = response.listGVGRankRewardDBData;
    }
    #endregion
}
