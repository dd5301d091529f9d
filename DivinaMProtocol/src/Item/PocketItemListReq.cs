/*
 * Asks for the pocket items and adds no fields to GameServerReq.
 */
using DivinaMProtocol.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Item
{
	public class PocketItemListReq : GameServerReq
	{
	}
}
