/*
 * Asks for the guild-versus-guild ranking and adds no fields to GameServerReq.
 */
using JsonFx.Json;

namespace DivinaMProtocol.GVG
{
    public class GVGRankListReq : GameServerReq
    {
    }
}
