/*
 * Applicants come back as AdventurerInfo entries under "a"; the list defaults to null.
 */
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Guild
{
    public class GetGuildApplyListRes : GameServerRes
    {
        [JsonName("a"), DefaultValue(null)]
        public List<AdventurerInfo> listGuildApplyList;
    }
}
