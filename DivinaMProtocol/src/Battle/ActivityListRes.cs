/*
 * Returns active and recent activities as two ActivityData lists, both starting empty rather than
 * null.
 */
using System.Collections.Generic;
using JsonFx.Json;
using DivinaMProtocol.Common;
namespace DivinaMProtocol.Battle
{
	public class ActivityListRes : GameServerRes
	{
		[JsonName("a")]
		public List<ActivityData> listActiveActivity = new List<ActivityData>();
		
		[JsonName("b")]
		public List<ActivityData> listRecentActivity = new List<ActivityData>();
	}
}
