/*
 * Returns guilds as GuildDataInfo summaries under key a, answering PlayerApplyReq.
 */
using System.Collections.Generic;
using JsonFx.Json;
using DivinaMProtocol.Common;
using System.ComponentModel;

namespace DivinaMProtocol.Guild
{
    public class PlayerApplyRes : GameServerRes
    {
        [JsonName("a")]
        [DefaultValue(null)]
        public List<GuildDataInfo> listGuildList;
    }
}
