/*
 * Leaves the guild whose 64-bit ID is under "a".
 */
using System;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Guild
{
    public class DropOutGuildReq : GameServerReq
    {
        [JsonName("a"), DefaultValue(0L)]
        public Int64 GuildID;
    }
}
