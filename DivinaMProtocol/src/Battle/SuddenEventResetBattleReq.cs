/*
 * Sends one sudden event id under key a; GetDBflag returns a fixed constant.
 */
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Battle
{
	public class SuddenEventResetBattleReq : GameServerReq
	{
		[DefaultValue(0)]
		[JsonName("a")]
		public int m_suddenEventID;
		
		public override long GetDBflag() { return (16777248L); }
	}
}
