/*
 * Request with no fields of its own and no GetDBflag override.
 */
using JsonFx.Json;

namespace DivinaMProtocol.Battle
{
	public class DailyStageRecordReq : GameServerReq
	{
	}
}
