/*
 * Returns active and recent bonus areas as two BonusAreaData lists, both initialized empty rather
 * than null.
 */
using System.Collections.Generic;
using JsonFx.Json;
using DivinaMProtocol.Common;
namespace DivinaMProtocol.Battle
{
	public class BonusAreaListRes : GameServerRes
	{
		[JsonName("a")]
		public List<BonusAreaData> listActiveBonusArea = new List<BonusAreaData>();
		
		[JsonName("b")]
		public List<BonusAreaData> listRecentBonusArea = new List<BonusAreaData>();
	}
}
