/*
 * Reply to ReplaceLeaderSkillReq; it declares no fields of its own.
 */
using JsonFx.Json;

namespace DivinaMProtocol.WorldTree
{
    public class ReplaceLeaderSkillRes : GameServerRes
    {
    }
}
