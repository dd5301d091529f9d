/*
 * Sends a guild ID under "a" and a 16-bit guild type under "b", both defaulting to 0.
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Guild
{
    public class UpdateGuildTypeByIDReq : GameServerReq
    {
        [JsonName("a"), DefaultValue(0L)]
        public Int64 GuildID;

        [JsonName("b"), DefaultValue(0)]
        public Int16 GuildType;
    }
}
