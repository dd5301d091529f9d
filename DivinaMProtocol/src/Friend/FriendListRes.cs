/*
 * Friends come back as AdventurerInfo entries under key "a"; the list defaults to null.
 */
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Friend
{
    public class FriendListRes : GameServerRes
    {
        [JsonName("a"), DefaultValue(null)]
        public List<AdventurerInfo> m_FriendList;
    }
}
