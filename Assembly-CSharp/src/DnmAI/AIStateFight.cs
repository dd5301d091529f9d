/*
 * Starts with the timer at ACT_SEC, so with action speed 1 or more the first action fires on the
 * first in-range frame; goes back to finding when the target is gone or out of range, and holds
 * while dizzy.
 */
using Creature;

namespace DnmAI
{
    /// <summary>Acts on the target once per action interval while it stays in range.</summary>
    internal class AIStateFight : AIStateBase
    {
        public override void Start()
        {
            Idle();
            m_fSec = DnmFightModule.ACT_SEC;
            base.Start();
        }

        public override void Run()
        {
            DnmFightModule fight = Singleton<DnmFightModule>.Instance;
            CCreature target = AI.Target;
            if (target == null || !fight.InRange(AI, target, 1.2f))
            {
                Switch(DnmAISTATE.e_STATE_FIND);
                return;
            }
            m_fSec += UnityEngine.Time.deltaTime;
            // The interval is ACT_SEC divided by the action speed, floored at 0.1, so an action
            // speed of 2 halves it.
            if (IsDizzy || m_fSec < DnmFightModule.ACT_SEC / System.Math.Max(0.1f, Cre.m_BaseData.f_ACT_SPEED))
            {
                return;
            }
            m_fSec = 0f;
            fight.DoAction(AI, target);
        }
    }
}
