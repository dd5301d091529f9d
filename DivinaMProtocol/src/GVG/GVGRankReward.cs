/*
 * Declares the rank reward messages: an empty request, and a reply listing GVGRankRewardData
 * entries, each a rank range with its rewards.
 */
using System.Collections.Generic;
using JsonFx.Json;
using DivinaMProtocol.Common;
using System.ComponentModel;

namespace DivinaMProtocol.GVG
{
    public class GVGRankRewardReq : GameServerReq
    {
    }
}

namespace DivinaMProtocol.GVG
{
    public class GVGRankRewardRes : GameServerRes
    {
        [DefaultValue(null)]
        [JsonName("a")]
        public List<GVGRankRewardData> listGVGRankRewardDBData;
    }
}
