/*
 * Response adding no fields beyond the GameServerRes base.
 */
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Assist
{
	public class AssistBattleFinderRetrieveRes : GameServerRes
	{
 
	}
}
