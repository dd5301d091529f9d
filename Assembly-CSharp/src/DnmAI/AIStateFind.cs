using Creature;

namespace DnmAI
{
    /// <summary>Picks the target (hate, then the roaming script) and goes to fight it or towards it.</summary>
    internal class AIStateFind : AIStateBase
    {
        public override void Run()
        {
            DnmFightModule fight = Singleton<DnmFightModule>.Instance;
            fight.ApplyPassive(Cre);
            CCreature target = fight.FindTarget(AI);
            if (target == null)
            {
                Switch(DnmAISTATE.e_STATE_WAIT);
                return;
            }
            AI.m_nTargetID = target.ID;
            Switch(fight.InRange(AI, target) ? DnmAISTATE.e_STATE_FIGHT : DnmAISTATE.e_STATE_MOVE);
        }
    }
}
