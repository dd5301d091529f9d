/*
 * Empty reply to AutoItemEquipReq, adding nothing to GameServerRes.
 */
using JsonFx.Json;

namespace DivinaMProtocol.Item
{
	public class AutoItemEquipRes : GameServerRes
	{
	}
}
