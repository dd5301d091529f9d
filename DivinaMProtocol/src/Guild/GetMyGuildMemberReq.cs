/*
 * Sends the guild's 64-bit ID under "a", defaulting to 0.
 */
using System;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Guild
{
    public class GetMyGuildMemberReq : GameServerReq
    {
        [JsonName("a"), DefaultValue(0L)]
        public Int64 GuildID;
    }
}
