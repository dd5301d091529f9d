/*
 * Reports the end of an assist battle: owner id, HP dealt, win flag and coo point gain under keys
 * a to d. GetDBflag returns long.MaxValue.
 */
using System.ComponentModel;
using JsonFx.Json;
namespace DivinaMProtocol.Assist
{
	public class AssistBattleEndReq : eGameServerReq
	{
		[DefaultValue(0L)]
		[JsonName("a")]
		public long m_AssistOwner;

	
		[DefaultValue(0)]
		[JsonName("b")]
		public int  m_DealHP;

		[DefaultValue(false)]
		[JsonName("c")]
		public bool m_bWinTheMatch;
		
		[DefaultValue(0)]
		[JsonName("d")]
		public int  m_iCooPointUP;		
		
		 public override long GetDBflag() { return (long.MaxValue); }
	}
}
