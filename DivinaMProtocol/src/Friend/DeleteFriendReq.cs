/*
 * Names the friend to remove by 64-bit player ID; GetDBflag is inherited.
 */
using System;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Friend
{
    public class DeleteFriendReq : GameServerReq
    {
        [DefaultValue(0L), JsonName("a")]
        public Int64 m_nPlayerID;
    }
}
