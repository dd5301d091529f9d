using System;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
    [Serializable]
    public class BannerInfo
    {
        [JsonName("a")]
        public String ImageURL;

        /// <summary>
        /// Type 0 is an activity and 1 is a URL. Val is read according to this type.
        /// </summary>
        [JsonName("b")]
        public Byte Type; // activity:0, url:1, Will add if needed.

        [JsonName("c")]
        public String Val;
    }
}
