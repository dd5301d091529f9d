/*
 * Returns one int id under key a, with no declared default.
 */
using JsonFx.Json;

namespace DivinaMProtocol.Tutorial
{
    public class EndTutorialRes : GameServerRes
    {
        [JsonName("a")]
        public int id;
    }
}
