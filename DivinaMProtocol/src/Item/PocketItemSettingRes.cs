/*
 * Mirrors PocketItemSettingReq, returning the byte location and the int item ID under keys a and
 * b.
 */
using JsonFx.Json;
using DivinaMProtocol.Common;
using System.ComponentModel;

namespace DivinaMProtocol.Item
{
	public class PocketItemSettingRes : GameServerRes
	{
		[JsonName("a")]
		[DefaultValue((byte)0)]
		public byte m_iLocation;
		[JsonName("b")]
		[DefaultValue(0)]
		public int m_iItemID;
	}
}
