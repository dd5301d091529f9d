/*
 * Request with no fields; GetDBflag returns a fixed constant.
 */
using JsonFx.Json;

namespace DivinaMProtocol.Assist
{
	public class AssistBattleFinderRetrieveReq : GameServerReq
	{
		public override long GetDBflag() { return (1275068416L); }
	}
}
