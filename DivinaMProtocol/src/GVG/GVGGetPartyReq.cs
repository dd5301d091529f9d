/*
 * Asks for a guild's party, identified by the guild ID under key a.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.GVG
{
    public class GVGGetPartyReq : GameServerReq
    {
        [JsonName("a")]
        [DefaultValue(0L)]
        public long GuildID;
    }
}
