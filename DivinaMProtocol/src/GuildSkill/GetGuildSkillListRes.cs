using System.Collections.Generic;
using JsonFx.Json;
using DivinaMProtocol.Common;
using System.ComponentModel;

namespace DivinaMProtocol.GuildSkill
{
    /// <summary>
    /// 公会技能信息返回
    /// </summary>
    public class GetGuildSkillListRes : GameServerRes
    {
        /// <summary>
        /// 公会技能表ID列表
        /// </summary>
        [DefaultValue((string)null)]
        [JsonName("a")]
        public List<int> GuildSkillList;

    }
}
