/*
 * Asks for the skill effects in force for the guild whose ID is under key a.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.GuildSkill
{
    /// <summary>
    ///返回公会NPC技能数据
    /// </summary>
    public class GetGuildSkillFuncListReq : GameServerReq
    {
        [DefaultValue(0L)]
        [JsonName("a")]
        public long GuildID;
    }
}
