/*
 * Asks for the current rank of the guild given under key a.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.GVG
{
    public class MyGVGRankReq : GameServerReq
    {
        [DefaultValue(0L)]
        [JsonName("a")]
        public long GuildID;
    }
}
