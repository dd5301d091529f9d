/*
 * Returns one AdventurerInfo under "a", which is null by default.
 */
using System.ComponentModel;
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Friend
{
    public class SearchPlayerRes : GameServerRes
    {
        [JsonName("a"), DefaultValue(null)]
        public AdventurerInfo m_AdventurerInfo;
    }
}
