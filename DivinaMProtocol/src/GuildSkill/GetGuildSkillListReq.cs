/*
 * Asks for the skill table IDs of the guild under key a; GetGuildSkillListRes answers.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.GuildSkill
{
    /// <summary>
    /// 公会技能信息请求
    /// </summary>
    public class GetGuildSkillListReq : GameServerReq
    {
        [JsonName("a")]
        [DefaultValue(0L)]
        public long GuildID;
    }
}
