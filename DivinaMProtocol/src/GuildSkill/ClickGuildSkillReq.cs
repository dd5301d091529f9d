/*
 * Activates a guild skill, sending the guild ID and a skill table ID; ClickGuildSkillRes returns
 * the list of activated skill IDs.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.GuildSkill
{
    /// <summary>
    /// 激活公会技能
    /// </summary>
    public class ClickGuildSkillReq : GameServerReq
    {
        [DefaultValue(0L)]
        [JsonName("a")]
        public long GuildID;

        /// <summary>
        /// 公会技能表ID
        /// </summary>
        [JsonName("b")]
        [DefaultValue(0)]
        public int GuildSkill;
    }
}
