/*
 * Returns the ranking as a list of GVGRankInfo entries, each with a name, score and rank, under
 * key a.
 */
using JsonFx.Json;
using DivinaMProtocol.Common;
using System.Collections.Generic;
using System.ComponentModel;

namespace DivinaMProtocol.GVG
{
    public class GVGRankListRes : GameServerRes
    {
        [JsonName("a")]
        [DefaultValue(null)]
        public List<GVGRankInfo> listGVGRank;
    }
}
