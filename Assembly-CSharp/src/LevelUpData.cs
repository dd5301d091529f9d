/// <summary>
/// Snapshot of a card's level, cap, attack, defence, HP and exp. SetData copies these from a card,
/// leaves every field unchanged for a null card, and marks the cheer attribute open once the level
/// reaches SUPPORT_LV_LIMIT.
/// </summary>
public class LevelUpData
{
    public int m_nLV;

    public int m_nMaxLV;

    public int m_nAtk;

    public int m_nDef;

    public int m_nHP;

    public int m_nExp;

    public bool m_bOpenCheerAttribute;

    public bool m_bOpenCheerSkill;

    public void SetData(CardItem RefCard)
    {
        if (RefCard == null)
        {
            return;
        }
        m_nLV = RefCard.Level;
        m_nMaxLV = RefCard.MaxLevel;
        m_nHP = RefCard.HealthPoint;
        m_nAtk = RefCard.Attack;
        m_nDef = RefCard.Defence;
        m_nExp = RefCard.Exp;
        m_bOpenCheerAttribute = m_nLV >= ConstDataUtil.GetIVariable("SUPPORT_LV_LIMIT");
        m_bOpenCheerSkill = RefCard.CheckCheerSkillCondition();
    }
}
