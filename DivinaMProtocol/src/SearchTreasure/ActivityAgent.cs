/*
 * Treasure hunt messages: a status check, an investigation and a reward claim. Each response
 * returns the current TreasureRewardData under key a, and each request overrides GetDBflag with
 * its own value.
 */
using System.ComponentModel;
using JsonFx.Json;

using DivinaMProtocol.Common;


namespace DivinaMProtocol.SearchTreasure
{
	/// <summary>
	/// 要求尋寶狀態(GameServer)
	/// </summary>
	public class TreasureStatusCheckReq : GameServerReq
	{
		public override long GetDBflag()
		{
			return 481036337152;
		}
	}

	/// <summary>
	/// 要求尋寶狀態回應(GameServer)
	/// </summary>
	public class TreasureStatusCheckRes : GameServerRes
	{
		[JsonName("a")]
		[DefaultValue(null)]
		public TreasureRewardData m_rewardItem;
	}


	/// <summary>
	/// 要求解寶(GameServer)
	/// </summary>
	public class TreasureInvestigateReq : GameServerReq
	{
		public override long GetDBflag()
		{
			return 274877907080;
		}
	}
	/// <summary>
	/// 要求解寶回應(GameServer)
	/// </summary>
	public class TreasureInvestigateRes : GameServerRes
	{
		[JsonName("a")]
		[DefaultValue(null)]
		public TreasureRewardData m_rewardItem;
	}


	/// <summary>
	/// 要求獎勵交換(GameServer)
	/// </summary>
	public class TreasureGetItemReq : GameServerReq
	{
		/// <summary>
		/// The id, count and type fields mirror one slot of TreasureRewardData.
		/// </summary>
		[JsonName("a")]
		[DefaultValue(0)]
		public int m_rewardItemID;

		[JsonName("b")]
		[DefaultValue(0)]
		public int m_rewardItemNum;

		/// <summary>
		/// The cast makes the attribute hold a short like the field does; a plain 0 would box an
		/// int.
		/// </summary>
		[JsonName("c")]
		[DefaultValue((short)0)]
		public short m_rewardItemType;

		public override long GetDBflag()
		{
			return 287178695426302;
		}
	}

	/// <summary>
	/// 要求獎勵交換回應(GameServer)
	/// </summary>
	public class TreasureGetItemRes : GameServerRes
	{
		[JsonName("a")]
		[DefaultValue(null)]
		public TreasureRewardData m_rewardItem;
	}
}
