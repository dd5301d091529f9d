/*
 * Asks to equip several items, each given by unique ID, onto the card whose unique ID is under key
 * b.
 */
using System.Collections.Generic;
using DivinaMProtocol.Common;
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Item
{
	public class AutoItemEquipReq : GameServerReq
	{
		[DefaultValue(null)]
		[JsonName("a")]
		public List<long> m_listItemUniqueID;

		[DefaultValue(0L)]
		[JsonName("b")]
		public long m_iCardUniqueID;
	}
}
