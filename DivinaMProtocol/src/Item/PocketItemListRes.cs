/*
 * Returns pocket items as a dictionary from string keys to int values, under key a.
 */
using System.Collections.Generic;
using JsonFx.Json;
using System.ComponentModel;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Item
{
	public class PocketItemListRes : GameServerRes
	{
		[JsonName("a")]
		[DefaultValue(null)]
		public Dictionary<string, int> m_dicPocketItem;
	}
}
