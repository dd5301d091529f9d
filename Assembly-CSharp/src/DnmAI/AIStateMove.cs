using Creature;

namespace DnmAI
{
    /// <summary>Walks towards the target until it is in attack range; looks for a better target every second.</summary>
    internal class AIStateMove : AIStateBase
    {
        public override void Run()
        {
            CCreature target = AI.Target;
            m_fSec += UnityEngine.Time.deltaTime;
            if (target == null || m_fSec >= 1f)
            {
                Switch(DnmAISTATE.e_STATE_FIND);
                return;
            }
            if (Singleton<DnmFightModule>.Instance.InRange(AI, target))
            {
                Switch(DnmAISTATE.e_STATE_FIGHT);
                return;
            }
            if (IsDizzy)
            {
                Idle();
                return;
            }
            MoveTo(DnmFightModule.PosOf(target));
        }
    }
}
