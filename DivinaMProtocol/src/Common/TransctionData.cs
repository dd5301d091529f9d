/*
 * Describes exchange offers. TransactionInfo is the per-player progress sent under JSON keys. The
 * other classes carry no JsonName keys and hold offer definitions as plain members. A
 * TransactionCacheData lists its required inputs in m_ListTransactions and its outputs in
 * m_ProductItem and m_ProductItemList.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
	/// <summary>
	/// 目前交換所資料
	/// </summary>
	[Serializable] 
	public class TransactionInfo
	{
		/// <summary>
		/// 交換ID
		/// </summary>
		[JsonName("a")]
		[DefaultValue(0)]
		public int m_iTransactionGroupID;

		/// <summary>
		/// 已交換次數
		/// </summary>
		[JsonName("b")]
		[DefaultValue(0)]
		public int m_iExchangedTimes;

		/// <summary>
		/// 結束時間
		/// </summary>
		[JsonName("c")]
		[DefaultValue(0)]
		public int m_iEndTime;
	}

	public class TransactionCacheData
	{
		public enum OpenType
		{
			SCHEDULE_ACTIVITY_GROUP_TYPE = 1,
			WEB_TOOL_SET_TYPE = 2,

		}

		public enum TransactionType
		{
			ACTIVITY = 1, // 公告交換所
			PERIOD = 2,  //定期交換所
			GIFT = 3,  //禮包
		}

		[DefaultValue(0)]
		public int m_ID;

		[DefaultValue(0)]
		public int m_GroupID;

		/// <summary>
		/// m_Type and m_OpenType hold raw short codes, while TransactionType and OpenType are
		/// int-based enums. Comparing them needs a cast: when m_Type is 3, (TransactionType)m_Type
		/// equals TransactionType.GIFT.
		/// </summary>
		[DefaultValue(0)]
		public short m_Type;

		[DefaultValue(0)]
		public short m_OpenType;

		[DefaultValue(0)]
		public int m_Stage;

		/// <summary>
		/// 可兌換次數
		/// </summary>
		[DefaultValue(0)]
		public short ExchangableMaxTimes;

		/// <summary>
		/// 可兌起始時間
		/// </summary>
		[DefaultValue(0)]
		public int ExchangableStartTime;

		/// <summary>
		/// 可兌結束時間
		/// </summary>
		[DefaultValue(0)]
		public int ExchangableEndTime;

		/// <summary>
		///  產出物(獎勵道具)
		/// </summary>
		public TransactionCondition m_ProductItem = new TransactionCondition();

		/// <summary>
		/// Initialized empty, so an offer with no conditions can be iterated without a null check.
		/// </summary>
		public List<TransactionCondition> m_ListTransactions = new List<TransactionCondition>();


		public List<TransactionCondition> m_ProductItemList = new List<TransactionCondition>();
		
	}

	public class TransactionCondition
	{
		/// <summary>
		/// 類型
		/// </summary>
		[DefaultValue(0)]
		public short m_ExchangeType { get; set; }
		/// <summary>
		/// 物件ID
		/// </summary>
		[DefaultValue(0)]
		public int m_ExchangeItem { get; set; }
		/// <summary>
		/// 物件數量
		/// </summary>
		[DefaultValue(0)]
		public int m_ExchangeNumber { get; set; }

	}

	public class TransactionExchangableTimesCacheData
	{
		[DefaultValue(0)]
		public int m_MaxExchangableTimes;

		[DefaultValue(0)]
		public int m_GroupStartID;
	}
}
