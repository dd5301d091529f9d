/*
 * Accepts an applicant: guild ID under "a" and player ID under "b", both 64-bit and defaulting to
 * 0.
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Guild
{
    public class ConfirmGuildApplyReq : GameServerReq
    {
        [JsonName("a"), DefaultValue(0L)]
        // 公会的 id
        public Int64 GuildID;

        [JsonName("b"), DefaultValue(0L)]
        // 申请玩家的 id
        public Int64 PlayerID;
    }
}
