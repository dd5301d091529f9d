/*
 * One ranking entry with a name, score and rank, serialized by JsonFx under the short keys a, b
 * and c.
 */
using System;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
    [Serializable]
    public class GVGRankInfo
    {
        [DefaultValue(null)]
        [JsonName("a")]
        public string name;

        [DefaultValue(0)]
        [JsonName("b")]
        public int score;

        [JsonName("c")]
        [DefaultValue(0)]
        public int rank;
    }
}
