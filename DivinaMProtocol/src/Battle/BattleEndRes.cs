/*
 * Returns a stage id, an AssistBattle that defaults to null, and a short AP reward, under keys a
 * to c.
 */
using System.ComponentModel;
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Battle
{
	public class BattleEndRes : GameServerRes
	{
		[DefaultValue(0)]
		[JsonName("a")]
		public int  m_iStageID;
		
		[DefaultValue(null)]
		[JsonName("b")]
		public AssistBattle m_AssistBattle;
		
		[DefaultValue(0)]
		[JsonName("c")]
		public short m_iAPReward;
	}
}
