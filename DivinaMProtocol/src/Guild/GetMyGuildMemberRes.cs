/*
 * Reply with GuildMemberData entries under "a"; the list is null by default, not empty.
 */
using System.Collections.Generic;
using JsonFx.Json;
using System.ComponentModel;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Guild
{
    public class GetMyGuildMemberRes : GameServerRes
    {
        // 公会成员列表
        [JsonName("a"), DefaultValue(null)]
        public List<GuildMemberData> m_GuildMemberList;
    }
}
