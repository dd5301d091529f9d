/*
 * Reply returning one 32-bit member count under key "a", defaulting to 0.
 */
using System;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Guild
{
    public class ConfirmGuildApplyRes : GameServerRes
    {
        // 确认加入公会成员
        // 当前公会的人数
        [JsonName("a"), DefaultValue(0)]
        public Int32 GuildMemberNum;
    }
}
