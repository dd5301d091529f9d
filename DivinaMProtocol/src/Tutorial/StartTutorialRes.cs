/*
 * Returns the executing tutorial id under key a; TutorialInfo carries it under key b.
 */
using JsonFx.Json;

namespace DivinaMProtocol.Tutorial
{
    public class StartTutorialRes : GameServerRes
    {
        [JsonName("a")]
        public int executingID;
    }
}
