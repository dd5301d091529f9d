/*
 * Applicants come back as AdventurerInfo entries under key "a"; the list is null by default.
 */
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Friend
{
    public class FriendApplyListRes : GameServerRes
    {
        [DefaultValue(null), JsonName("a")]
        public List<AdventurerInfo> m_FriendApplyList;
    }
}
