/*
 * Returns a map from string keys to short values, starting empty.
 */
using System.Collections.Generic;
using JsonFx.Json;

namespace DivinaMProtocol.Battle
{
	public class DailyStageRecordRes : GameServerRes
	{
		[JsonName("a")]
		public Dictionary<string, short> dicStageRecord = new Dictionary<string, short>();	
	}
}
