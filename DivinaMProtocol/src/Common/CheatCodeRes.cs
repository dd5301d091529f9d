/*
 * Reply to CheatCodeReq; it declares no fields of its own.
 */
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
    public class CheatCodeRes : GameServerRes
    {
    }
}
