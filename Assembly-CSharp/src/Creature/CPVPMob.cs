namespace Creature
{
    /// <summary>A rival player's card fighting on the enemy side (PVP and guild war).</summary>
    public class CPVPMob : CActor
    {
        public CPVPMob()
        {
            m_nFaction = (int)FACTION.eEnemy;
        }
    }
}
