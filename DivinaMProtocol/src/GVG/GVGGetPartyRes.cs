/*
 * Returns the requested PartyInfo under key a, answering GVGGetPartyReq.
 */
using JsonFx.Json;
using DivinaMProtocol.Common;
using System.ComponentModel;

namespace DivinaMProtocol.GVG
{
    public class GVGGetPartyRes : GameServerRes
    {
        [DefaultValue(null)]
        [JsonName("a")]
        public PartyInfo PartyData;
    }
}
