using System.Collections.Generic;
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.GuildSkill
{
    /// <summary>
    /// 激活公会技能返回
    /// </summary>
    public class ClickGuildSkillRes : GameServerRes
    {
        /// <summary>
        /// 激活的公会技能表ID
        /// </summary>
        [DefaultValue(null)]
        [JsonName("a")]
        public List<int> GuildSkillList;
    }
}
