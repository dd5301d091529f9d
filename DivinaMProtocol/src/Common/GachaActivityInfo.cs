/*
 * Gacha activity record with no JsonName attributes, so its JSON keys are the field names
 * themselves.
 */
using System;
using System.Collections.Generic;

namespace DivinaMProtocol.Common
{
    /// <summary>
    /// use Json.deserialize<GachaActivityInfo[]>(string)
    /// </summary>
    public class GachaActivityInfo
    {
        public Int32 id;
        public Int32 startTime;
        public Int32 endTime;
        public Int32 groupID;
        public List<Int32> displayCards;
    }
}
