/*
 * Returns a player ID field under the same key "a" as the request.
 */
using System;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Friend
{
    public class RejectFriendApplyRes : GameServerRes
    {
        [DefaultValue(0L), JsonName("a")]
        public Int64 m_nPlayerID;
    }
}
