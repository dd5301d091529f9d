/*
 * Sells cards named by long ids in a list that starts empty; GetDBflag returns a fixed constant.
 */
using System.Collections.Generic;
using JsonFx.Json;

namespace DivinaMProtocol.Card
{
	public class SellCardListReq : GameServerReq
	{
		[JsonName("a")]
		public List<long> listCardSellList = new List<long>();
		
		public override long GetDBflag() { return (70368744177792L); }
	}
}
