/*
 * Sends a list of long assister ids under key a, starting empty; GetDBflag returns 1.
 */
using System.Collections.Generic;
using JsonFx.Json;

namespace DivinaMProtocol.Assist
{
	public class AssistBattleHelpReq : GameServerReq
	{
		[JsonName("a")]
		public List<long> listRequireAssister = new List<long>();
		
		public override long GetDBflag() { return (1L); }
	}
}
