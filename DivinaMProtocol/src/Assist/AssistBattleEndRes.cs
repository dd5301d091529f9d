/*
 * Answers an assist battle end with the owner id, an AssistBattle record, separate found, kill and
 * damage point ints, a win flag and an added point total, under keys a to g.
 */
using System.ComponentModel;
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Assist
{
	public class AssistBattleEndRes : GameServerRes
	{
		[DefaultValue(0L)]
		[JsonName("a")]
		public long m_AssistOwner;

		[JsonName("b")]
		public AssistBattle m_AssistBattle;
		
		[DefaultValue(0)]
		[JsonName("c")]
		public int m_iFoundPoint;
		
		[DefaultValue(0)]
		[JsonName("d")]
		public int m_iKillPoint;
		
		[DefaultValue(0)]
		[JsonName("e")]
		public int m_iDamagePoint;
		
		[DefaultValue(false)]
		[JsonName("f")]
		public bool m_bWin;
		
		[DefaultValue(0)]
		[JsonName("g")]
		public int m_iAddPoint;
	}
}
