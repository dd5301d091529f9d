/*
 * Guild and player 64-bit IDs under "a" and "b" plus a nickname under "c", defaulting to empty;
 * FallGuildMemberClassReq lacks the name.
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Guild
{
    public class RiseGuildMemberClassReq : GameServerReq
    {
        [JsonName("a"), DefaultValue(0L)]
        // 公会ID
        public Int64 GuildID;

        [JsonName("b"), DefaultValue(0L)]
        // 玩家ID
        public Int64 PlayerID;

        [JsonName("c"), DefaultValue("")]
        // 玩家呢称
        public String PlayerName;
    }
}
