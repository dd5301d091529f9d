/*
 * Upgrades a long Target with long material ids. MaterialList starts null, so a caller must assign
 * it before adding entries; GetDBflag returns a fixed constant.
 */
using System.Collections.Generic;
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Card
{
	public class UpgradeCardReq : GameServerReq
	{
		[DefaultValue(0L)]
		[JsonName("a")]
		public long Target;
		
		[DefaultValue(null)]
		[JsonName("b")]
		public List<long> MaterialList;
		public override long GetDBflag() { return (33554600L); }
	}
}
