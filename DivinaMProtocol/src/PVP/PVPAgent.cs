/*
 * Request and response pairs for PVP. Matching returns a list of RivalInfo, and starting a fight
 * names the rival and returns its card bag. Ending a fight reports the outcome, and the rank
 * requests return the leaderboard, the caller's own rank and the rank reward rows. Only
 * PVPMatchReq and PVPStartReq override GetDBflag, both returning 8. PVPEndReq derives from
 * eGameServerReq instead of GameServerReq.
 */
using System.Collections.Generic;

using System.ComponentModel;
using JsonFx.Json;

using DivinaMProtocol.Common;


namespace DivinaMProtocol.PVP
{
	/// <summary>
	/// 要求匹配PVP對手(GameServer)
	/// </summary>
	public class PVPMatchReq : GameServerReq
	{
		public override long GetDBflag()
		{
			return 8;
		}
	}

	/// <summary>
	/// 要求匹配PVP對手回應(GameServer)
	/// </summary>
	public class PVPMatchRes : GameServerRes
	{
		[JsonName("a")]
		[DefaultValue(null)]
		public List<RivalInfo> m_listRival;
	}


	/// <summary>
	/// 要求PVP開始(GameServer)
	/// </summary>
	public class PVPStartReq : GameServerReq
	{
		[JsonName("a")]
		[DefaultValue(0L)]
		public long m_rivalIdentify;

		public override long GetDBflag()
		{
			return 8;
		}
	}

	/// <summary>
	/// 要求PVP開始回應(GameServer)
	/// </summary>
	public class PVPStartRes : GameServerRes
	{
		[JsonName("a")]
		[DefaultValue(0L)]
		public long m_rivalIdentify;

		/// <summary>
		/// Null unless filled, so readers must handle a missing rival bag.
		/// </summary>
		[JsonName("b")]
		[DefaultValue(null)]
		public CardBag m_rivalBag = null;

		[JsonName("c")]
		[DefaultValue(0L)]
		public long m_leaderIdentify;
	}

	/// <summary>
	/// 要求PVP結束(GameServer)
	/// </summary>
	public class PVPEndReq : eGameServerReq
	{
		[JsonName("a")]
		[DefaultValue(0L)]
		public long m_rivalIdentify;

		/// <summary>
		/// True when the caller won; it stays false if never set.
		/// </summary>
		[JsonName("b")]
		[DefaultValue(false)]
		public bool m_bWinTheMatch;
	}

	/// <summary>
	/// 要求PVP結束回應(GameServer)
	/// </summary>
	public class PVPEndRes : GameServerRes
	{

	}

	/// <summary>
	/// 要求PVP排行榜(GameServer)
	/// </summary>
	public class PVPRankListReq : GameServerReq
	{
	}

	/// <summary>
	/// 要求PVP排行榜回應(GameServer)
	/// </summary>
	public class PVPRankListRes : GameServerRes
	{
		[JsonName("a")]
		[DefaultValue(null)]
		public List<PVPRankInfo> m_listPVPRank;
	}


	/// <summary>
	/// 要求個人PVP排行資訊(GameServer)
	/// </summary>
	public class MyPVPRankReq : GameServerReq
	{
	}

	/// <summary>
	/// 要求個人PVP排行資訊回應(GameServer)
	/// </summary>
	public class MyPVPRankRes : GameServerRes
	{
		[JsonName("a")]
		[DefaultValue(0)]
		public int mMyRank = 0;
	}

	/// <summary>
	/// 要求PVP每日獎勵(GameServer)
	/// </summary>
	public class PVPRankRewardReq : GameServerReq
	{
	}

	/// <summary>
	/// 要求PVP每日獎勵回應(GameServer)
	/// </summary>
	public class PVPRankRewardRes : GameServerRes
	{
		/// <summary>
		/// Null unless filled, unlike the list fields elsewhere that start empty.
		/// </summary>
		[JsonName("a")]
		[DefaultValue(null)]
		public List<PVPRankRewardData> listPVPRankRewardDBData = null;
	}
}
