/*
 * Reply with a GuildDataInfo list under "a", null by default, and SearchTime under "b"; the
 * request sends SearchTime under "d".
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using System.ComponentModel;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Guild
{
    public class RecommendGuildListRes : GameServerRes
    {
        [JsonName("a"), DefaultValue(null)]
        public List<GuildDataInfo> listGuildList;  // 列表
        [DefaultValue(0), JsonName("b")]
        public Int16 SearchTime; // 如果是换一组，带上之前的数，让服务器返回对应的下一组
    }
}
