/*
 * Wraps guild-war table rows and server messages in view objects that the guild-war screens can
 * read directly: daily battle windows, per-round rival info, round messages, guild rankings and
 * reward rows. GuildWarRoundItem finds its start and end times through
 * GuildWarModule.FindBattleRegion, so it relies on GuildWarBattleRegionItem having already parsed
 * each window's clock times. Reward rows of two kinds, rank tiers and daily achievements, share
 * the GuildWarRewardItem interface, so one list can show either. Each row exposes up to three
 * GuildWarRewardClass slots, and a slot is null when it holds no reward.
 */
using System;
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;

/// <summary>
/// One daily battle time window from the GUILD_BATTLIE_TIME table, tagged with the menu ID it was
/// built for.
/// </summary>
public class GuildWarBattleRegionItem
{
    private GUILD_BATTLIE_TIME m_dataRef;
    private int m_menuID;

    /// <summary>
    /// Only the hour and minute mean anything here. The date is fixed at 2000-01-01, so windows
    /// compare by time of day alone. Both stay default(DateTime) when the row is null.
    /// </summary>
    public DateTime battleStartTime;
    public DateTime battleEndTime;

    public GuildWarBattleRegionItem(GUILD_BATTLIE_TIME a_dataRef, int a_menuID)
    {
        m_dataRef = a_dataRef;
        m_menuID = a_menuID;

        ParseDate();
    }

    /// <summary>
    /// Reads s_DAILY_START and s_DAILY_END as HHMM integers: "1930" gives hour 1930/100 = 19 and
    /// minute 1930%100 = 30. A non-numeric string makes Convert.ToInt32 throw FormatException. An
    /// hour over 23 or a minute over 59 makes the DateTime constructor throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    void ParseDate()
    {
        if (m_dataRef != null)
        {
            battleStartTime = new DateTime(2000, 1, 1, Convert.ToInt32(m_dataRef.s_DAILY_START) / 100, Convert.ToInt32(m_dataRef.s_DAILY_START) % 100, 0);
            battleEndTime = new DateTime(2000, 1, 1, Convert.ToInt32(m_dataRef.s_DAILY_END) / 100, Convert.ToInt32(m_dataRef.s_DAILY_END) % 100, 0);
        }
    }

    public int menuID
    {
        get { return m_menuID; }
    }

    public int id
    {
        get
        {
            if (m_dataRef != null)
            {
                return m_dataRef.n_ID;
            }
            return 0;
        }
    }

    /// <summary>
    /// Fills UI text 1308 with four zero-padded parts in this order: start hour, start minute, end
    /// hour, end minute.
    /// </summary>
    public string textBattleRegion
    {
        get
        {
            return ConstDataUtil.GetUIText(1308, new object[] { 
                battleStartTime.Hour.ToString("00"), battleStartTime.Minute.ToString("00"),
                battleEndTime.Hour.ToString("00"), battleEndTime.Minute.ToString("00")
            });
        }
    }
}

/// <summary>
/// One round of the guild war against a rival guild. When the server sent no rival data for the
/// round, it holds placeholder values.
/// </summary>
public class GuildWarRoundItem
{
    public DateTime battleStartTime;
    public DateTime battleEndTime;
    public List<GuildWarRoundMessageItem> listMsg;

    private GVGRivalGuildData m_refData;
    private int m_round = 1;
    /// <summary>
    /// A score of -1 means there is no score yet, and scoreText then shows UI text 1269 in place of
    /// a number.
    /// </summary>
    public int score = -1;
    public string guildNameLeft = string.Empty;
    public string guildNameRight = string.Empty;

    public GuildWarRoundItem(int a_round, GVGRivalGuildData a_refData)
    {
        m_round = a_round;
        m_refData = a_refData;

        ParseRef();
    }

    /// <summary>
    /// Must run from the constructor, because every display property reads the fields it sets. Both
    /// branches create an empty listMsg so callers can add messages without a null check. Both also
    /// read GuildModule.MyGuild for the left-hand name.
    /// </summary>
    void ParseRef()
    {
        if (m_refData != null)
        {
            // The window is looked up by the round's FightTime key, which links the round to a
            // GuildWarBattleRegionItem parsed earlier.
            battleStartTime = ModuleBase<GuildWarModule>.Instance.FindBattleRegion(m_refData.FightTime).battleStartTime;
            battleEndTime = ModuleBase<GuildWarModule>.Instance.FindBattleRegion(m_refData.FightTime).battleEndTime;

            score = m_refData.Point;

            guildNameLeft = ConstDataUtil.GetUIText(1267, new object[] { ModuleBase<GuildModule>.Instance.MyGuild.m_GuildName });
            // A GuildID of 0 means no rival guild, and shows UI text 1269 in place of a name.
            guildNameRight = m_refData.GuildID != 0 ? ConstDataUtil.GetUIText(1268, new object[] { m_refData.Name }) : ConstDataUtil.GetUIText(1269);

            listMsg = new List<GuildWarRoundMessageItem>();
        }
        else
        {
            // Start and end are set equal on purpose: roundTtileText treats equal times as "no
            // window" and shows UI text 1363.
            battleStartTime = new DateTime(2000, 1, 1, 0, 0, 0);
            battleEndTime = battleStartTime;
            score = -1;
            guildNameLeft = ConstDataUtil.GetUIText(1267, new object[] { ModuleBase<GuildModule>.Instance.MyGuild.m_GuildName });
            guildNameRight = ConstDataUtil.GetUIText(1269, new object[] { string.Empty });

            listMsg = new List<GuildWarRoundMessageItem>();
        }
    }

    public short battleTime
    {
        get
        {
            if (m_refData != null)
            {
                return m_refData.FightTime;
            }
            return 0;
        }
    }

    /// <summary>
    /// The round label ID is offset by the round number: round 1 uses UI text 1263 and round 3 uses
    /// 1265. The time range is added only when the start and end times differ.
    /// </summary>
    public string roundTtileText
    {
        get
        {
            if (battleStartTime != battleEndTime)
            {
                return ConstDataUtil.GetUIText(1262 + m_round)
                        + " " + ConstDataUtil.GetUIText(1308, new object[] {
                        battleStartTime.Hour.ToString("00"), battleStartTime.Minute.ToString("00"),
                        battleEndTime.Hour.ToString("00"), battleEndTime.Minute.ToString("00") });
            }
            else
            {
                return ConstDataUtil.GetUIText(1262 + m_round)
                        + " " + ConstDataUtil.GetUIText(1363);
            }
        }
    }

    /// <summary>
    /// Always returns an empty string.
    /// </summary>
    public string fighCounterText
    {
        get
        {
            return string.Empty;
        }
    }

    public string scoreText
    {
        get
        {
            return score >= 0 ? score.ToString() : ConstDataUtil.GetUIText(1269);
        }
    }

    public long rivalGuildID
    {
        get
        {
            if (m_refData != null)
            {
                return m_refData.GuildID;
            }
            return 0;
        }
    }

    // 对手工会成员数据
    public List<GVGRivalMemberData> rivalList
    {
        get
        {
            if (m_refData != null)
            {
                return m_refData.RivalMemberData;
            }
            return null;
        }
        set
        {
            if (m_refData != null)
            {
                m_refData.RivalMemberData = value;
            }
        }
    }
}

/// <summary>
/// A single fight result inside a round. The caller fills the public fields before reading msg.
/// </summary>
public class GuildWarRoundMessageItem
{
    public bool isWin;
    public int score;
    public string playerName = string.Empty;
    public string rivalName = string.Empty;

    public GuildWarRoundMessageItem()
    {
    }

    /// <summary>
    /// Wins and losses use different UI texts, 1286 and 1397, with the same arguments in the same
    /// order: player, rival, score.
    /// </summary>
    public string msg
    {
        get
        {
            if (isWin)
            {
                return ConstDataUtil.GetUIText(1286, new object[]{
                        playerName, rivalName, score.ToString()});
            }
            return ConstDataUtil.GetUIText(1397, new object[]{
                        playerName, rivalName, score.ToString()});
        }
    }
}

public class GuildWarRankItem
{
    public int rank;
    public string guildName = string.Empty;
    public int score;

    public GuildWarRankItem()
    { }

    public GuildWarRankItem(GVGRankInfo a_gvgRankInfo)
    { 
        rank = a_gvgRankInfo.rank;
        guildName = a_gvgRankInfo.name;
        score = (int)a_gvgRankInfo.score;
    }
}

/// <summary>
/// Keeps the raw reward triple next to the display struct that DNMTools resolves from it, so
/// callers can use either one.
/// </summary>
public class GuildWarRewardClass
{
    public DNMTools.RewardItemStruct dataRef;

    public ExchangeType type;
    public int param;
    public int num;

    public GuildWarRewardClass(ExchangeType a_type, int a_param, int a_num)
    {
        dataRef = DNMTools.GetRewardItemStruct(a_type, a_param, a_num);

        type = a_type;
        param = a_param;
        num = a_num;
    }
}

/// <summary>
/// The shared contract for one reward row in the guild-war reward list. A null rewardItem slot
/// means the row has no reward in that position.
/// </summary>
public abstract class GuildWarRewardItem
{
    public abstract string titleText { get; }
    public abstract GuildWarRewardClass rewardItem1{ get; }
    public abstract GuildWarRewardClass rewardItem2 { get; }
    public abstract GuildWarRewardClass rewardItem3 { get; }
    public abstract string tipMessage { get; }
	public abstract bool isDisplayRetrieveMark{ get; }

    public abstract ACHIEVEMENT achievementData { get; }
    public abstract AchievementUtility.AchievementStatus retrieveStatus { get; }
}

/// <summary>
/// A ranking-tier reward, built either from a GUILD_RANK_REWARD table row or from server-sent
/// GVGRankRewardData.
/// </summary>
public class GuildWarRewardRankItem : GuildWarRewardItem
{
    private GUILD_RANK_REWARD m_dataRef;
    private GUILD_RANK_REWARD_TIP m_tipRef;

    public GuildWarRewardRankItem(GUILD_RANK_REWARD a_dataRef)
    {
        m_dataRef = a_dataRef;

        LinkRef();
    }

    /// <summary>
    /// Builds a GUILD_RANK_REWARD with ID 0 from the server data and copies up to three listReward
    /// entries into the fixed slots. Slots with no entry keep a type of 0, so rewardItemN returns
    /// null for them. On null input it returns right after setting the ID, m_tipRef stays null, and
    /// titleText is empty.
    /// </summary>
    public GuildWarRewardRankItem(GVGRankRewardData a_dataRef)
    {
        m_dataRef = new GUILD_RANK_REWARD();
        m_dataRef.n_ID = 0;
        if (a_dataRef == null) return;
        
        m_dataRef.n_RANK_LIMIT = a_dataRef.m_RankMin;
        m_dataRef.n_RANK_MAX = a_dataRef.m_RankMax;
        m_dataRef.n_LINKMAIL = a_dataRef.m_MailContextID;
        if (a_dataRef.listReward != null && a_dataRef.listReward.Count > 0)
        {
            m_dataRef.n_REWARD1_TYPE = a_dataRef.listReward[0].m_RewardType;
            m_dataRef.n_REWARD1_VALUE1 = a_dataRef.listReward[0].m_RewardID;
            m_dataRef.n_REWARD1_VALUE2 = a_dataRef.listReward[0].m_RewardNum;
        }
        if (a_dataRef.listReward != null && a_dataRef.listReward.Count > 1)
        {
            m_dataRef.n_REWARD2_TYPE = a_dataRef.listReward[1].m_RewardType;
            m_dataRef.n_REWARD2_VALUE1 = a_dataRef.listReward[1].m_RewardID;
            m_dataRef.n_REWARD2_VALUE2 = a_dataRef.listReward[1].m_RewardNum;
        }
        if (a_dataRef.listReward != null && a_dataRef.listReward.Count > 2)
        {
            m_dataRef.n_REWARD3_TYPE = a_dataRef.listReward[2].m_RewardType;
            m_dataRef.n_REWARD3_VALUE1 = a_dataRef.listReward[2].m_RewardID;
            m_dataRef.n_REWARD3_VALUE2 = a_dataRef.listReward[2].m_RewardNum;
        }

        m_tipRef = new GUILD_RANK_REWARD_TIP();
        // A single-rank tier uses UI text 1172 with that rank. A range uses 1173 with the max
        // first: min 4 and max 10 give arguments (10, 4).
        if (m_dataRef.n_RANK_LIMIT == m_dataRef.n_RANK_MAX)
        {
            m_tipRef.s_CONTENT = ConstDataUtil.GetUIText(1172, new object[] { m_dataRef.n_RANK_LIMIT });
        }
        else // m_dataRef.n_RANK_LIMIT != m_dataRef.n_RANK_MAX
        {
            m_tipRef.s_CONTENT = ConstDataUtil.GetUIText(1173, new object[] { m_dataRef.n_RANK_MAX, m_dataRef.n_RANK_LIMIT });
        }
    }

    /// <summary>
    /// Only the table-row constructor calls this. It looks up the tip text by the row ID.
    /// </summary>
    void LinkRef()
    {
        if (m_dataRef != null)
        {
            m_tipRef = ConstDataUtil.GetRowData<GUILD_RANK_REWARD_TIP>(ConstDataTables.GUILD_RANK_REWARD_TIP, m_dataRef.n_ID);
        }
    }

    public override string titleText
    {
        get
        {
            if (m_tipRef != null)
            {
                return m_tipRef.s_CONTENT;
            }
            return string.Empty;
        }
    }

    public override GuildWarRewardClass rewardItem1
    {
        get
        {
            // A type of 0 marks an empty slot. The stored type is narrowed to byte before it
            // becomes an ExchangeType. Each read builds a new GuildWarRewardClass.
            if (m_dataRef != null && m_dataRef.n_REWARD1_TYPE != 0)
            {
                return new GuildWarRewardClass((ExchangeType)(byte)m_dataRef.n_REWARD1_TYPE, m_dataRef.n_REWARD1_VALUE1, m_dataRef.n_REWARD1_VALUE2);
            }
            return null;
        }
    }

    public override GuildWarRewardClass rewardItem2
    {
        get
        {
            if (m_dataRef != null && m_dataRef.n_REWARD2_TYPE != 0)
            {
                return new GuildWarRewardClass((ExchangeType)(byte)m_dataRef.n_REWARD2_TYPE, m_dataRef.n_REWARD2_VALUE1, m_dataRef.n_REWARD2_VALUE2);
            }
            return null;
        }
    }

    public override GuildWarRewardClass rewardItem3
    {
        get
        {
            if (m_dataRef != null && m_dataRef.n_REWARD3_TYPE != 0)
            {
                return new GuildWarRewardClass((ExchangeType)(byte)m_dataRef.n_REWARD3_TYPE, m_dataRef.n_REWARD3_VALUE1, m_dataRef.n_REWARD3_VALUE2);
            }
            return null;
        }
    }

    /// <summary>
    /// Joins the descriptions of the filled slots with the "、" separator, which goes before slots 2
    /// and 3. Each rewardItemN getter runs twice here and builds a new object each time.
    /// </summary>
    public override string tipMessage
    {
        get
        {
            return 
                (rewardItem1 != null && rewardItem1.dataRef != null ? rewardItem1.dataRef.rewardDescribe : string.Empty)
                + (rewardItem2 != null && rewardItem2.dataRef != null ? "、" + rewardItem2.dataRef.rewardDescribe : string.Empty)
                + (rewardItem3 != null && rewardItem3.dataRef != null ? "、" + rewardItem3.dataRef.rewardDescribe : string.Empty);
        }
    }

    /// <summary>
    /// Rank rewards have no achievement to claim, so the mark is never shown and the status is
    /// fixed at IN_PROGRESS.
    /// </summary>
    public override bool isDisplayRetrieveMark
    {
        get
        {
            return false;
        }
    }
    
    public override ACHIEVEMENT achievementData
    {
        get
        {
            return null;
        }
    }

    public override AchievementUtility.AchievementStatus retrieveStatus
    {
        get
        {
            return AchievementUtility.AchievementStatus.IN_PROGRESS;
        }
    }
}

/// <summary>
/// A daily reward backed by an ACHIEVEMENT row. Its single reward appears in slot 2, and slots 1
/// and 3 are always null.
/// </summary>
public class GuildWarRewardDailyItem : GuildWarRewardItem
{
    private ACHIEVEMENT m_dataRef;
    private ACHIEVEMENT_TIP m_tipRef;

    public GuildWarRewardDailyItem(ACHIEVEMENT a_dataRef)
    {
        m_dataRef = a_dataRef;

        LinkRef();
    }

    void LinkRef()
    {
        if (m_dataRef != null)
        {
            m_tipRef = ConstDataUtil.GetRowData<ACHIEVEMENT_TIP>(ConstDataTables.ACHIEVEMENT_TIP, m_dataRef.n_ID);
        }
    }

    public override string titleText
    {
        get
        {
            if (m_tipRef != null)
            {
                return m_tipRef.s_NAME;
            }
            return string.Empty;
        }
    }

    public override GuildWarRewardClass rewardItem1
    {
        get
        {
            return null;
        }
    }

    public override GuildWarRewardClass rewardItem2
    {
        get
        {
            if (m_dataRef != null)
            {
                // n_QUANTITY is passed as the reward parameter and n_QUANTITY2 as the count.
                return new GuildWarRewardClass((ExchangeType)(byte)m_dataRef.n_ITEMTYPE, m_dataRef.n_QUANTITY, m_dataRef.n_QUANTITY2);
            }
            return null;
        }
    }

    public override GuildWarRewardClass rewardItem3
    {
        get
        {
            return null;
        }
    }

    public override string tipMessage
    {
        get
        {
            return (rewardItem2 != null && rewardItem2.dataRef != null ? rewardItem2.dataRef.rewardDescribe : string.Empty);
        }
    }

	public override bool isDisplayRetrieveMark{
		get{
			if(m_dataRef != null){
				// The mark is shown when AchievementModule reports COMPLETE or PROGRESSING. It is
				// hidden for any other status and when there is no row.
				return ModuleBase<AchievementModule>.Instance.GetAchievementStatus(m_dataRef) == AchievementUtility.AchievementStatus.COMPLETE || ModuleBase<AchievementModule>.Instance.GetAchievementStatus(m_dataRef) == AchievementUtility.AchievementStatus.PROGRESSING;
			}
			return false;
		}
	}

    public override ACHIEVEMENT achievementData
    {
        get 
        {
            if (m_dataRef != null)
            {
                return m_dataRef;
            }
            return null; 
        }
    }

    /// <summary>
    /// Falls back to IN_PROGRESS when there is no row, which matches the rank rewards.
    /// </summary>
    public override AchievementUtility.AchievementStatus retrieveStatus
    {
        get 
        {
            if (m_dataRef != null)
            {
                return ModuleBase<AchievementModule>.Instance.GetAchievementStatus(m_dataRef);
            }
            return AchievementUtility.AchievementStatus.IN_PROGRESS; 
        }
    }
}
