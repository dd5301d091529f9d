/*
 * Answer to GVGEndReq, carrying a single integer point value under key a.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.GVG
{
    public class GVGEndRes : GameServerRes
    {
        [DefaultValue(0)]
        [JsonName("a")]
        public int Point;
    }
}
