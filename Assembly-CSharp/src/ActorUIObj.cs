/// <summary>A party member's circle on the battle screen, as plain state, with its SP gauge.</summary>
public class ActorUIObj
{
    public class SpSkillData
    {
        public int m_nCurSPPoints;
        public int m_nMaxSPPoints;

        public bool IsFull { get { return m_nCurSPPoints >= m_nMaxSPPoints; } }

        public void UpdateUIState()
        {
        }
    }

    public bool m_bInitActive;
    public SpSkillData m_SpSkillData;

    public void SetActive(bool bActive)
    {
    }
}
