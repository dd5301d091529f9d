/*
 * Equips one item, given by unique ID, onto one card, given by unique ID; AutoItemEquipReq takes a
 * list of items instead.
 */
using DivinaMProtocol.Common;
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Item
{
	public class ItemEquipReq : GameServerReq
	{
		[JsonName("a")]
		[DefaultValue(0L)]
		public long m_iItemUniqueID;

		[JsonName("b")]
		[DefaultValue(0L)]
		public long m_iCardUniqueID;
	}
}
