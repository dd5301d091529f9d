/*
 * Player ID is key "a" and guild ID "b", the reverse of the order in the other guild requests.
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Guild
{
    public class ForceMemberToLeaveReq : GameServerReq
    {
        [JsonName("a"), DefaultValue(0L)]
        public Int64 PlayerID;

        [JsonName("b"), DefaultValue(0L)]
        public Int64 GuildID;
    }
}
