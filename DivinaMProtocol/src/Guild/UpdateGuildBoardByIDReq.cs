/*
 * Sends a guild ID under "a" and new board text under "b", defaulting to empty.
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Guild
{
    public class UpdateGuildBoardByIDReq : GameServerReq
    {
        [JsonName("a"), DefaultValue(0L)]
        public Int64 GuildID;

        [JsonName("b"), DefaultValue("")]
        public String GuildBoard;
    }
}
