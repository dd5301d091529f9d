/*
 * The adventurer list starts as an empty list, not null, and has no DefaultValue attribute.
 */
using System.Collections.Generic;
using DivinaMProtocol.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Friend
{
    public class AdventurerListRes : GameServerRes
    {
        [JsonName("a")]
        public List<AdventurerInfo> m_AdventurerList = new List<AdventurerInfo>();
    }
}
