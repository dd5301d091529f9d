/*
 * Reply carrying a single 64-bit guild ID under key a.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Guild
{
    public class GetGuildIDRes : GameServerRes
    {
        [JsonName("a")]
        [DefaultValue(0L)]
        public long GuildID;
    }
}
