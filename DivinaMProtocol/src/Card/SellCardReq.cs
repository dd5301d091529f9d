/*
 * Sells one card named by a long Target; GetDBflag returns a fixed constant.
 */
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Card
{
	public class SellCardReq : GameServerReq
	{
		[DefaultValue(0L)]
		[JsonName("a")]
		public long Target;
		public override long GetDBflag() { return (70368777732224L); }
	}	
}
