/*
 * Returns that guild's rank as an int under key a.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.GVG
{
    public class MyGVGRankRes : GameServerRes
    {
        [DefaultValue(0)]
        [JsonName("a")]
        public int mMyRank;
    }
}
