/*
 * Sends many TradeItemInfo entries to sell in one request, using the same flag value as
 * ItemSellReq; SellListItemRes adds no fields.
 */
using System.Collections.Generic;
using DivinaMProtocol.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Item
{
    /// <summary>
    /// 将物品从自己的背包传送到服务器的Sellitemlist里面
    /// </summary>
	public class SellListItemReq : GameServerReq
	{
        public override long GetDBflag()
        {
            return 70368744177792L;
        }

		/// <summary>
		/// Starts as an empty list rather than null.
		/// </summary>
		[JsonName("a")]
		public List<TradeItemInfo> listItemSellList = new List<TradeItemInfo>();

	}
    /// <summary>
    /// 卖出物品返回
    /// </summary>
	public class SellListItemRes : GameServerRes
	{
	}
}
