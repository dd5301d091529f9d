/*
 * Returns bulletin entries as a BulletinListData list, null by default.
 */
using System.Collections.Generic;
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Bulletin
{
	public class BulletinListRes : GameServerRes
	{
		[JsonName("a")]
		[DefaultValue(null)]
		public List<BulletinListData> m_BulletinList;
	}
}
