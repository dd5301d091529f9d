/*
 * Declares the PVP data passed between client and game server, plus shared timing constants.
 * PlayerPVPInfo holds one player's PVP state, and NotifyPlayPVPInfo numbers its integer fields for
 * change reports. RivalInfo and PVPRankInfo describe opponents and leaderboard rows, and the
 * schedule and reward classes describe seasons and per-rank rewards. Members serialize under
 * single-letter JsonName keys, so renaming a key changes the wire format.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using JsonFx.Json;


namespace DivinaMProtocol.Common
{
	/// <summary>
	/// PVP共用資料
	/// </summary>
	public static class PVPCommonData
	{
		/// <summary>
		/// All intervals are in seconds: 1800 / 60 gives 30 minutes between matches, and 300 / 60
		/// gives 5 minutes for the rematch interval.
		/// </summary>
		public static readonly int PVPRequestTimeInterval = 1800;//秒數計，相隔多久(30min)匹配一次
		public static readonly int PVPRankingAmount = 30;//排行榜人數
		public static readonly int PVPMatchRequestTimeInterval = 300;//秒數計，匹配換人的cost
	}

	/// <summary>
	/// PVP資訊
	/// </summary>
	[Serializable]
	public class PlayerPVPInfo
	{
		//PVP分數
		[JsonName("a")]
		[DefaultValue(0)]
		public int score;

		//PVP挑戰次數
		[JsonName("b")]
		[DefaultValue(0)]
		public short challengePoint;
		//PVP挑戰次次數更新
		[JsonName("c")]
		[DefaultValue(0)]
		public int challengeUpdateTime;//unix timestamp

		//上一次匹配時間
		[JsonName("d")]
		[DefaultValue(0)]
		public int lastMatchTime;//unix timestamp

		//總共獲得次數
		[JsonName("e")]
		[DefaultValue(0)]
		public int TotalWin;
		//每日獎勵領取次數
		[JsonName("f")]
		[DefaultValue(0)]
		public int DailyWin;
		//PVP是不有Buff
		[JsonName("g")]
		[DefaultValue(0)]
		public int Buff;//對應動畫

		//PVPBuff時間
		[JsonName("h")]
		[DefaultValue(0)]
		public int BuffFinishTime;

		//最後領取daily獎勵的時間
		[JsonName("i")]
		[DefaultValue(0)]
		public int LastRankGetTime;

		//pvp組別
		[JsonName("j")]
		[DefaultValue(0)]
		public byte PartyGroup;

		//追加匹配
		[JsonName("k")]
		[DefaultValue(0)]
		public short BonusReMatch;

        //是否使用第二技能
        [JsonName("l")]
        [DefaultValue(0)]
        public bool UseSecondSkill;

		//匹配到的對手
		[JsonName("m")]
		[JsonIgnore]
        [DefaultValue(0L)]
		public long RivalIdentify;
	}

	/// <summary>
	/// 紀錄通知資料
	/// </summary>
	[Serializable]
	public class NotifyPlayPVPInfo : NotifyInfo<int>
	{
		/// <summary>
		/// Each member is named after a PlayerPVPInfo field, running from Score for score through
		/// BuffFinishTime. The values go from 0 to 7 with no gaps.
		/// </summary>
		public enum NotifyType : short
		{
			Score = 0,
			ChallengePoint = 1,
			ChallengeUpdateTime = 2,
			LastMatchTime = 3,
			TotalWin = 4,
			DailyWin = 5,
			Buff = 6,
			BuffFinishTime = 7,
		}
	}

	/// <summary>
	/// 匹配到的對像
	/// </summary>
	[Serializable]
	public class RivalInfo
	{
		//玩家名稱
		[JsonName("a")]
		[DefaultValue(null)]
		public string name;
		//玩家經驗
		[JsonName("b")]
		[DefaultValue(0)]
		public int exp;
		//分數
		[JsonName("c")]
		[DefaultValue(0)]
		public int score;
		/// <summary>
		/// Defaults to null, so readers must check for a missing leader card before using it.
		/// </summary>
		[JsonName("d")]
		[DefaultValue(null)]
		public CardInfo leaderCard;
		[JsonName("e")]
		[DefaultValue(0L)]
		public long Identify;//判斷是否重複匹配
		[JsonName("f")]
		[DefaultValue(0)]
		public int totalWin;
	}

	[Serializable]
	public class PVPRankInfo
	{
		[JsonName("a")]
		[DefaultValue(null)]
		public string name;//玩家名稱
		[JsonName("b")]
		[DefaultValue(0)]
		public int score;//分數
		[JsonName("c")]
		[DefaultValue(0)]
		public int rank;//排名
		[JsonName("d")]
		[DefaultValue(0)]
		public int totalWin;//總勝場數
	}

	[Serializable]
	public class PVPSchedule : ActivityBase
	{
		/// <summary>
		/// Adds a season number to the data inherited from ActivityBase.
		/// </summary>
		[JsonName("a")]
		[DefaultValue(0)]
		public int m_iSeasonID;
	}

	[Serializable]
	public class PVPRankRewardData
	{
		[JsonName("a")]
		[DefaultValue(0)]
		public int m_MailContextID { get; set; }

		/// <summary>
		/// m_RankMax and m_RankMin bound the band of ranks that this reward row covers.
		/// </summary>
		[JsonName("b")]
		[DefaultValue(0)]
		public short m_RankMax { get; set; }

		[JsonName("c")]
		[DefaultValue(0)]
		public short m_RankMin { get; set; }

		/// <summary>
		/// Starts as an empty list, so a row with no rewards serializes as an empty array rather
		/// than null.
		/// </summary>
		[JsonName("d")]
		public List<PVPRankRewardDetail> listReward = new List<PVPRankRewardDetail>();
	}

	[Serializable]
	public class PVPRankRewardDetail
	{
		/// <summary>
		/// Each reward line is a type code, an item id and a count. The count is a short, so it
		/// cannot exceed 32767.
		/// </summary>
		[JsonName("a")]
		[DefaultValue(0)]
		public short m_RewardType { get; set; }

		[JsonName("b")]
		[DefaultValue(0)]
		public int m_RewardID { get; set; }

		[JsonName("c")]
		[DefaultValue(0)]
		public short m_RewardNum { get; set; }
	}
}
