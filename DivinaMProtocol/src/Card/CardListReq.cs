/*
 * Request with no fields of its own and no GetDBflag override.
 */
using JsonFx.Json;

namespace DivinaMProtocol.Card
{
	public class CardListReq : GameServerReq
	{
	}
}
