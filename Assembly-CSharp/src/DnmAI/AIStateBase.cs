/*
 * Base for the battle states: gives each state typed access to its DnmAIStateMachine and creature,
 * a seconds counter cleared by Init, and helpers that send idle or move commands to the actor
 * behaviour, doing nothing when there is none.
 */
using UnityEngine;
using Creature;

namespace DnmAI
{
    /// <summary>What the battle states share: their machine and creature, a timer and the actor commands.</summary>
    internal class AIStateBase : StateCreator.CState
    {
        protected float m_fSec;

        protected DnmAIStateMachine AI { get { return (DnmAIStateMachine)Machine; } }
        protected CCreature Cre { get { return AI.MyCreature; } }

        public override bool Init()
        {
            m_fSec = 0f;
            return base.Init();
        }

        protected void Switch(DnmAISTATE eState)
        {
            AI.SwitchState(eState);
        }

        protected void Idle()
        {
            if (AI.m_Behaviour != null)
            {
                AI.m_Behaviour.DoCmd(new ActorIdleCommand { commandType = ActorCommandType.Idle });
            }
        }

        protected void MoveTo(Vector3 vPos)
        {
            if (AI.m_Behaviour == null)
            {
                return;
            }
            // Move speed is the base speed scaled by the move-speed buff in percent: f_SPEED 1.5
            // with a +20 buff gives 1.5 × 120 / 100 = 1.8.
            AI.m_Behaviour.m_Behaviour.moveSpeed = Cre.m_BaseData.f_SPEED * (100 + Cre.m_BuffSet.GetValue(EffectKeep.eMoveSpeed)) / 100f;
            AI.m_Behaviour.DoCmd(new ActorMoveCommand { commandType = ActorCommandType.Move, targetPosition = new Vector2(vPos.x, vPos.z) });
        }

        protected bool IsDizzy { get { return Cre.m_BuffSet.Has(EffectKeep.eDizzy); } }
    }
}
