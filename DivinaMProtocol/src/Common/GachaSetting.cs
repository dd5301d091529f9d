/*
 * Serializable gacha setting: an ID under "a", image URLs under "d" and a message under "c"; key
 * "b" is not used.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
    [Serializable]
    public class GachaSetting
    {
        [JsonName("a")]
        public Int32 id;

        [JsonName("d")]
        public List<String> imageURLs;

        [JsonName("c")]
        public String message;
    }
}
