/*
 * Request with no fields; GetDBflag returns a fixed constant.
 */
using JsonFx.Json;

namespace DivinaMProtocol.Assist
{
	public class AssistBattleGiveupReq : GameServerReq
	{
 		public override long GetDBflag() { return (134217728L); }
	}
}
