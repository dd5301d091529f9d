/*
 * Empty reply to ItemEquipReq, adding nothing to GameServerRes.
 */
using JsonFx.Json;

namespace DivinaMProtocol.Item
{
	public class ItemEquipRes : GameServerRes
	{
	}
}
