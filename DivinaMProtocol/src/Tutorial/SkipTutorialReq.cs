/*
 * Names the tutorial to skip by its int id under key a.
 */
using JsonFx.Json;

namespace DivinaMProtocol.Tutorial
{
    public class SkipTutorialReq : GameServerReq
    {
        [JsonName("a")]
        public int tutorialID;
    }
}
