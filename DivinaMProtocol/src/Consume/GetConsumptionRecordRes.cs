/*
 * Reply mapping string keys to 16-bit counts under key "a"; the dictionary defaults to null.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using Galnevia.Common;
using System.ComponentModel;

namespace DivinaMProtocol.Consume
{
    public class GetConsumptionRecordRes : GameServerRes
    {
        [JsonName("a"), DefaultValue(null)]
        public Dictionary<string, Int16> dicConsumptionRecord;
    }
}
