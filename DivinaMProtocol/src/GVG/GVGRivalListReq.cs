/*
 * Asks for the members of a rival guild, sending a guild ID and the rival guild's ID.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.GVG
{
    public class GVGRivalListReq : GameServerReq
    {
        [DefaultValue(0L)]
        [JsonName("a")]
        public long GuildID;

        [DefaultValue(0L)]
        [JsonName("b")]
        public long RivalGuildID;
    }
}
