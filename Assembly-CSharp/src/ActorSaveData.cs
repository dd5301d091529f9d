/// <summary>A party member's HP and SP carried from one scene of a stage to the next.</summary>
public class ActorSaveData
{
    public int m_nHP;
    public int m_nSpPoints;
}
