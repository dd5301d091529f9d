/*
 * Maps the guild's talent IDs through the talent table to skill IDs, and returns a new list on
 * each call, empty when no talent list is set.
 */
using System.Collections.Generic;

public partial class GuildTalentModule
{
    /// <summary>The skills (SKILL_DATA ids) the guild's unlocked talents give, whatever their function.</summary>
    public List<int> GetAllGuildSkillList()
    {
        List<int> list = new List<int>();
        if (m_listGuildSkill == null)
            return list;
        foreach (int gid in m_listGuildSkill)
        {
            GUILD_TALENT row = ConstDataUtil.DataReader.GetRow<GUILD_TALENT>(TABLE_GUILD_TALENT, gid);
            // Talents without a row, or whose effect points into another table, add nothing.
            if (row != null && ConstDataUtil.GetTableID(row.n_EFFECT_VALUE) == TABLE_SKILL_DATA)
                list.Add(row.n_EFFECT_VALUE);
        }
        return list;
    }
}
