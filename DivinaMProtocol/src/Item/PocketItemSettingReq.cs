/*
 * Places an item ID into a pocket slot, given as a byte location under key a.
 */
using DivinaMProtocol.Common;
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Item
{
	public class PocketItemSettingReq : GameServerReq
	{
		[JsonName("a")]
		[DefaultValue((byte)0)]
		public byte m_iLocation;

		[DefaultValue(0)]
		[JsonName("b")]
		public int m_iItemID;
	}
}
