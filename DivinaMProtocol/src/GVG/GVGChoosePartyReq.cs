/*
 * Request that sends a guild ID and a PartyInfo for guild-versus-guild fights, under keys a and b.
 */
using JsonFx.Json;
using DivinaMProtocol.Common;
using System.ComponentModel;

namespace DivinaMProtocol.GVG
{
    public class GVGChoosePartyReq : GameServerReq
    {
        [DefaultValue(0L)]
        [JsonName("a")]
        public long GuildID;

        [DefaultValue(null)]
        [JsonName("b")]
        public PartyInfo PartyData;
    }
}
