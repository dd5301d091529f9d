/*
 * Returns the world tree state under key a.
 */
using JsonFx.Json;

namespace DivinaMProtocol.WorldTree
{
    public class GetWorldTreeInfoRes : GameServerRes
    {
        [JsonName("a")]
        public WorldTreeInfo Info;
    }
}
