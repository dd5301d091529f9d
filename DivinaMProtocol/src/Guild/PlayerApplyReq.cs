/*
 * Request with no fields of its own; PlayerApplyRes answers with a guild list.
 */
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Guild
{
    public class PlayerApplyReq : GameServerReq
    {
    }
}
