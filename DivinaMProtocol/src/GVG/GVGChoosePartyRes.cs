/*
 * Empty reply to GVGChoosePartyReq, adding nothing to GameServerRes.
 */
using JsonFx.Json;

namespace DivinaMProtocol.GVG
{
    public class GVGChoosePartyRes : GameServerRes
    {
    }
}
