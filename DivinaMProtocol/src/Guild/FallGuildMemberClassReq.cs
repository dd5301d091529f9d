/*
 * Guild ID under "a" and player ID under "b", the same keys as RiseGuildMemberClassReq minus its
 * name field.
 */
using System;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Guild
{
    public class FallGuildMemberClassReq : GameServerReq
    {
        [JsonName("a"), DefaultValue(0L)]
        // 公会ID
        public Int64 GuildID;

        [JsonName("b"), DefaultValue(0L)]
        // 玩家ID
        public Int64 PlayerID;
    }
}
