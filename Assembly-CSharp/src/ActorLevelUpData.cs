/// <summary>
/// Holds before and after LevelUpData snapshots for one card ID. The two checks report whether the
/// cheer attribute or cheer skill flag differs between the snapshots, and return false when either
/// snapshot is null.
/// </summary>
public class ActorLevelUpData
{
    public long m_nUniqueID;

    public LevelUpData m_BeforeData;

    public LevelUpData m_AfterData;

    public ActorLevelUpData()
    {
        m_BeforeData = new LevelUpData();
        m_AfterData = new LevelUpData();
    }

    public bool CheckOpenCheerAttribute()
    {
        if (m_BeforeData == null || m_AfterData == null)
        {
            return false;
        }
        return m_BeforeData.m_bOpenCheerAttribute != m_AfterData.m_bOpenCheerAttribute;
    }

    public bool CheckOpenCheerSkill()
    {
        if (m_BeforeData == null || m_AfterData == null)
        {
            return false;
        }
        return m_BeforeData.m_bOpenCheerSkill != m_AfterData.m_bOpenCheerSkill;
    }
}
