/*
 * Reply with a GachaRecordInfo list under key "a"; the list is null by default.
 */
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Gacha
{
    public class GetGachaRecordsRes : GameServerRes
    {
        [DefaultValue(null), JsonName("a")]
        public List<GachaRecordInfo> records;
    }
}
