/*
 * Upgrade response carrying one float, multiply, beyond the GameServerRes base.
 */
using System.ComponentModel;
using JsonFx.Json;
using DivinaMProtocol.Common;
namespace DivinaMProtocol.Card
{
	public class UpgradeCardRes : GameServerRes
	{
		[DefaultValue(0)]
		[JsonName("a")]
		public float multiply;
		
		
	}
}
