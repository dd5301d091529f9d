/*
 * Empty reply to ItemSellReq, adding nothing to GameServerRes.
 */
using DivinaMProtocol.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Item
{
    public class ItemSellRes : GameServerRes
    {
    }
}
