/*
 * Empty reply to GVGSignUpReq, adding nothing to GameServerRes.
 */
using JsonFx.Json;

namespace DivinaMProtocol.GVG
{
    public class GVGSignUpRes : GameServerRes
    {
    }
}
