/*
 * Returns the card collection as one CardBag, null by default.
 */
using System.ComponentModel;
using JsonFx.Json;
using DivinaMProtocol.Common;
namespace DivinaMProtocol.Card
{
	public class CardListRes : GameServerRes
	{
		[DefaultValue(null)]
		[JsonName("a")]
		public CardBag CardBag;
	}
}
