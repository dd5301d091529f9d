/*
 * Withdraws an application to the guild whose 64-bit ID is under "a".
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Guild
{
    public class CancelGuildApplyReq : GameServerReq
    {
        [JsonName("a"), DefaultValue(0L)]
        public Int64 GuildID;
    }
}
