/*
 * Returns the rival guild's members as GVGRivalMemberData entries under key a, answering
 * GVGRivalListReq.
 */
using System.ComponentModel;
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.GVG
{
    public class GVGRivalListRes : GameServerRes
    {
        [DefaultValue(null)]
        [JsonName("a")]
        public System.Collections.Generic.List<GVGRivalMemberData> RivalGuildMemberList;
    }
}
