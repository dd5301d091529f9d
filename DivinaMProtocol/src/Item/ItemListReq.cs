/*
 * Asks for the item list and adds no fields to GameServerReq.
 */
using DivinaMProtocol.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Item
{
	public class ItemListReq : GameServerReq
	{
	}
}
