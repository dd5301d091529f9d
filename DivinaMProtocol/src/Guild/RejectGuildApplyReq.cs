/*
 * Rejects an applicant: guild ID under "a" and player ID under "b", the same keys
 * ConfirmGuildApplyReq uses.
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Guild
{
    public class RejectGuildApplyReq : GameServerReq
    {
        [JsonName("a"), DefaultValue(0L)]
        // 公会的 id
        public Int64 GuildID;

        [JsonName("b"), DefaultValue(0L)]
        // 申请玩家的 id
        public Int64 PlayerID;
    }
}
