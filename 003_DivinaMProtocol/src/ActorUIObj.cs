using UnityEngine;

/// <summary>A party member's circle on the battle screen, as plain state, with its SP gauge.</summary>
public class ActorUIObj
{
    public class SpSkillData
    {
        public int m_nCurSPPoints;
        public int m_nMaxSPPoints;
        public bool m_bReady;

        public bool IsFull { get { return m_nCurSPPoints >= m_nMaxSPPoints; } }

        public void UpdateUIState()
        {
            m_bReady = IsFull;
        }
    }

    public long m_nActorID;
    public Vector3 m_vPos;
    public bool m_bActive;
    public bool m_bInitActive;
    public bool m_bShow;
    public float m_fAlpha = 1f;
    public SpSkillData m_SpSkillData;

    public void SetActive(bool bActive)
    {
        m_bActive = bActive;
    }
}
