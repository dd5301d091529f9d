/*
 * Returns a StageDisplayPack, null by default, together with a sudden event id under key b.
 */
using System.ComponentModel;
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Battle
{
	public class SuddenEventResetBattleRes : GameServerRes
	{
		[DefaultValue(null)]
		[JsonName("a")]
		public StageDisplayPack m_Pack;
		
		[DefaultValue(0)]
		[JsonName("b")]
		public int m_suddenEventID;
	}
}
