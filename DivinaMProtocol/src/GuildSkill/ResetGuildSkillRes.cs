using JsonFx.Json;

namespace DivinaMProtocol.GuildSkill
{
    /// <summary>
    /// 重置公会技能返回
    /// </summary>
    public class ResetGuildSkillRes : GameServerRes
    {
    }
}
