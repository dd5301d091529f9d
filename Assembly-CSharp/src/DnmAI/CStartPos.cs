namespace DnmAI
{
    /// <summary>A party member's start position on the field.</summary>
    public class CStartPos
    {
        public long m_nID;
        public UnityEngine.Vector3 m_vPos;
    }
}
