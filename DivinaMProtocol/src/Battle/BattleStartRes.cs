/*
 * Returns a StageDisplayPack, null by default, plus a comrade identify long under key b.
 */
using System.ComponentModel;
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Battle
{
	public class BattleStartRes : GameServerRes
	{
		[DefaultValue(null)]
		[JsonName("a")]
		public StageDisplayPack m_Pack;
		
		[DefaultValue(0L)]
		[JsonName("b")]
		public long m_iComradeIdentify;
	}
}
