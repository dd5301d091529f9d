/*
 * Returns the player's items as an ItemBag under key a.
 */
using DivinaMProtocol.Common;
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Item
{
	public class ItemListRes : GameServerRes
	{
		[JsonName("a")]
		[DefaultValue(null)]
		public ItemBag m_ItemBag;
	}
}
