/*
 * Territory messages: reading TerritoryInfo, harvesting the gold mine and the fountain, tutorial
 * versions of both harvests, and item exchanges. Each tutorial request returns the same GetDBflag
 * value as its normal counterpart, but its response has no fields. The exchange request carries an
 * offer id and a list of card ids, and its response carries an id and a TransactionInfo.
 */
using System.Collections.Generic;

using System.ComponentModel;
using JsonFx.Json;

using DivinaMProtocol.Common;


namespace DivinaMProtocol.Territory
{
	/// <summary>
	/// 要求領土資訊(GameServer)
	/// </summary>
	public class TerritoryInfoReq : GameServerReq
	{
	}

	/// <summary>
	/// 要求領土資訊回應(GameServer)
	/// </summary>
	public class TerritoryInfoRes : GameServerRes
	{
		[JsonName("a")]
		[DefaultValue(null)]
		public TerritoryInfo Info;
	}

	/// <summary>
	/// 要求領取金礦(GameServer)
	/// </summary>
	public class HarvestGoldMineReq : GameServerReq
	{
		public override long GetDBflag()
		{
			return 128;
		}
	}

	/// <summary>
	/// 要求領取金礦回應(GameServer)
	/// </summary>
	public class HarvestGoldMineRes : GameServerRes
	{
		[JsonName("a")]
		[DefaultValue(0)]
		public int ProducedGold;

		[JsonName("b")]
		[DefaultValue(0)]
		public int GoldMineTime;
	}

	/// <summary>
	/// 要求領取噴水池(GameServer)
	/// </summary>
	public class HarvestFountainReq : GameServerReq
	{
		public override long GetDBflag()
		{
			return 281474976727040;
		}
	}

	/// <summary>
	/// 要求領取噴水池回應(GameServer)
	/// </summary>
	public class HarvestFountainRes : GameServerRes
	{
		/// <summary>
		/// Has no initializer, so this list is null unless filled.
		/// </summary>
		[JsonName("a")]
		public List<FountainItem> ProducedItems;

		[JsonName("b")]
		[DefaultValue(0)]
		public int FountainTime;
	}

	/// <summary>
	/// 要求直接領取金礦(GameServer)
	/// </summary>
	public class TutorialHarvestGoldMineReq : GameServerReq
	{
		public override long GetDBflag()
		{
			return 128;
		}
	}

	/// <summary>
	/// 要求直接領取金礦回應(GameServer)
	/// </summary>
	public class TutorialHarvestGoldMineRes : GameServerRes
	{
	}

	/// <summary>
	/// 要求直接領取噴水池(GameServer)
	/// </summary>
	public class TutorialHarvestFountainReq : GameServerReq
	{
		public override long GetDBflag()
		{
			return 281474976727040;
		}
	}

	/// <summary>
	/// 要求直接領取噴水池回應(GameServer)
	/// </summary>
	public class TutorialHarvestFountainRes : GameServerRes
	{
	}


	/// <summary>
	/// 要求(交換所無關)交換(Game Server)
	/// </summary>
	public class TransactionReq : GameServerReq
	{
		[JsonName("a")]
		[DefaultValue(0)]
		public int m_iTransactionID;

		/// <summary>
		/// Starts empty, so an exchange that needs no cards can be sent without assigning a list.
		/// </summary>
		[JsonName("b")]
		public List<long> m_listCards = new List<long>();

		public override long GetDBflag()
		{
			return 357341281124606;
		}
	}
	/// <summary>
	/// 要求(交換所無關)交換回應(Game Server)
	/// </summary>
	public class TransactionRes : GameServerRes
	{
		[JsonName("a")]
		[DefaultValue(0)]
		public int m_iTransactionID;

		/// <summary>
		/// Starts as a new TransactionInfo with every count at zero until it is assigned.
		/// </summary>
		[JsonName("b")]
		public TransactionInfo m_transactionInfo = new TransactionInfo();
	}


	/// <summary>
	/// 要求可交換列表(Game Server)
	/// </summary>
	public class GetTransactableListReq : GameServerReq
	{
	}
	/// <summary>
	/// 要求可交換列表回應(Game Server)
	/// </summary>
	public class GetTransactableListRes : GameServerRes
	{
		/// <summary>
		/// Starts empty despite DefaultValue(null), because the attribute does not initialize the
		/// field.
		/// </summary>
		[JsonName("a")]
		[DefaultValue(null)]
		public List<TransactionInfo> listTransactable = new List<TransactionInfo>();
	}
}//namespace DivinaMProtocol.Territory
