namespace DnmAI
{
    /// <summary>The machine of a boss: a mob with its boss kind and look.</summary>
    public class DnmMachineBoss : DnmAIStateMachine
    {
        public class BossData
        {
            public Creature.CCreature.CAvatar m_PreAvatar;
            public int m_nBossType;
        }

        public BossData m_BossData = null;
    }
}
