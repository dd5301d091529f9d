/*
 * Resets a guild's skills, given its ID; ResetGuildSkillRes replies with no fields of its own.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.GuildSkill
{
    /// <summary>
    /// 重置公会技能
    /// </summary>
    public class ResetGuildSkillReq : GameServerReq
    {
        [DefaultValue(0L)]
        [JsonName("a")]
        public long GuildID;
    }
}
