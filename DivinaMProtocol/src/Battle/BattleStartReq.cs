/*
 * Starts a stage battle, naming the stage, a comrade identify value, a selected group index byte
 * and the party and friend leader skill ids under keys a to e. GetDBflag returns a fixed constant.
 */
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Battle
{
	public class BattleStartReq : GameServerReq
	{
		[DefaultValue(0)]
		[JsonName("a")]
		public int m_iStage;
		
		[DefaultValue(0L)]
		[JsonName("b")]
		public long m_iComradeIdentify;

		[DefaultValue((byte)0)]
		[JsonName("c")]
		public byte m_SelectGroupIndex;		
		
		[DefaultValue(0)]
		[JsonName("d")]
		public int m_iPartyLeaderSkill;
		
		[DefaultValue(0)]
		[JsonName("e")]
		public int m_iFirendLeaderSkill;
		
		public override long GetDBflag() { return (281474976760622L); }
  	}
}
