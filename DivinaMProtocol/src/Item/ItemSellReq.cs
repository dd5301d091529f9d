/*
 * Sells m_iAmount of one item, named by its unique ID and item ID.
 */
using DivinaMProtocol.Common;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Item
{
	public class ItemSellReq : GameServerReq
	{
        /// <summary>
        /// 2^46 + 2^7, the same value SellListItemReq returns.
        /// </summary>
        public override long GetDBflag()
        {
            return 70368744177792L;
        }

		[DefaultValue(0L)]
		[JsonName("a")]
		public long m_iItemUniqueID;

		[DefaultValue(0)]
		[JsonName("b")]
		public int m_iItemID;

		[JsonName("c")]
		[DefaultValue(0)]
		public short m_iAmount;
	}
}
