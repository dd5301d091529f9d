using System.Collections.Generic;

/// <summary>The items usable in battle: the medicines the territory makes at its level, by slot, and the skill each casts.</summary>
public class BattleItemManager : ModuleBase<BattleItemManager>
{
    public int GetSkillID(int nIndex)
    {
        List<MEDICINAL> list = ModuleBase<TerritoryModule>.Instance.ListMedicinalItemByTypeInNowLv();
        return list != null && nIndex >= 0 && nIndex < list.Count ? list[nIndex].n_SKILL_ID : 0;
    }
}
