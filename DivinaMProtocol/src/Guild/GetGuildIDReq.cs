/*
 * Request carrying one guild ID under key a; GetGuildIDRes replies in the same form.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Guild
{
    public class GetGuildIDReq : GameServerReq
    {
        [JsonName("a")]
        [DefaultValue(0L)]
        public long GuildID;
    }
}
