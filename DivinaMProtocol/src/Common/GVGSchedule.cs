/*
 * Extends ActivityBase with a season number serialized under JSON key a.
 */
using System;
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Common
{
    [Serializable]
    public class GVGSchedule : ActivityBase
    {
        [JsonName("a")]
        [DefaultValue((int)0)]
        public int m_iSeasonID;
    }
}
