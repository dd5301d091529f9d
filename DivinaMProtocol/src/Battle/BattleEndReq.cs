/*
 * Ends a battle with win, flexible gold, survival point and in-limit-time values.
 * m_bAssistBattleExist starts true through both its initializer and DefaultValue. The
 * encryptedData field is inherited from eGameServerReq.
 */
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Battle
{
	public class BattleEndReq : eGameServerReq
	{
		[JsonName("a")]
		[DefaultValue(false)]
		public bool m_bWinTheMatch;


		[DefaultValue(0)]
		[JsonName("b")]
		public int m_iFlexibleGold;
		
		[JsonName("c")]
		[DefaultValue(0)]
		public int  m_survivalPoint;
		
		[JsonName("d")]
		[DefaultValue(false)]
		public bool m_bInLimitTime;		
	
		[DefaultValue(true)]
		[JsonName("e")]
		public bool m_bAssistBattleExist = true;		
		
		public override long GetDBflag() { return (long.MaxValue); }
	}
}
