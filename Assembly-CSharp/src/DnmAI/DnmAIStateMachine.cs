/*
 * Drives one battle actor. Setup binds the creature and actor object, registers its states under
 * their class names with the state each hands over to, and parks it in the start state. The
 * module's notifications reach OnNotify, which handles start, death, load and buff clearing itself
 * and then passes every code on to the current state. UpdateMachine ticks the creature's buffs and
 * skill cooldowns only once started, then steps the current state through StateCreator.RunState.
 * The static creature pool is shared by all machines for target lookups, and OnClear empties it.
 */
using System.Collections.Generic;
using UnityEngine;
using Creature;

namespace DnmAI
{
    /// <summary>
    /// The AI of one battle actor: its creature, actor object and states. DnmAIModule steps it
    /// every frame and hands it the battle notifications (NOTIFY codes).
    /// </summary>
    public class DnmAIStateMachine : StateCreator
    {
        /// <summary>
        /// CUT_IN is the same code as NOTIFY.e_StartBoss, so a handler switching on either name
        /// receives the same notification.
        /// </summary>
        public static class AI_NOTIFY_TYPE
        {
            public const int CUT_IN = (int)NOTIFY.e_StartBoss;
        }

        // Indexed by DnmAISTATE; states a machine lacks are not switched to.
        private static readonly string[] ms_StateName = { "AIStateStart", "AIStateWait", "AIStateFind", "AIStateMove", "AIStateFight",
            "AIStateEscape", "AIStateLeave", "AIStateBeatBack", "AIStateEnd", "AIStateWin", "AIStateSupportStartMoveJoin" };

        /// <summary>The creatures that can be targeted, shared by every machine.</summary>
        public static Dictionary<long, CCreature> m_CreaturePool = null;

        /// <summary>
        /// When set, its local position is the machine's position and the creature's stored
        /// position is ignored.
        /// </summary>
        public GameObject m_ActorObj = null;
        public ActorBehaviourAdapter m_Behaviour = null;
        public bool m_bShowDieFx = true;
        /// <summary>
        /// Set by the first e_StartMachine; until then UpdateMachine does not tick buffs or
        /// cooldowns.
        /// </summary>
        public bool m_bStart = false;
        /// <summary>
        /// Key into m_CreaturePool that Target resolves on each read, so a dead or removed target
        /// reads as null while this id stays set.
        /// </summary>
        public long m_nTargetID = 0;
        protected CCreature m_Creature = null;

        public CCreature MyCreature { get { return m_Creature; } }
        public long MyCreatureID { get { return m_Creature == null ? 0L : m_Creature.ID; } }

        /// <summary>
        /// Reads the actor object's local position, then the creature's stored position, then zero;
        /// the setter only moves the actor object, so with none attached a write is dropped.
        /// </summary>
        public Vector3 CurPos
        {
            get
            {
                if (m_ActorObj != null)
                {
                    return m_ActorObj.transform.localPosition;
                }
                return m_Creature == null ? Vector3.zero : m_Creature.m_Attribute.m_vCurPos;
            }
            set
            {
                if (m_ActorObj != null)
                {
                    m_ActorObj.transform.localPosition = value;
                }
            }
        }

        public float CurPosY { get { return CurPos.y; } }
        public float CurPosZ { get { return CurPos.z; } }

        public CCreature Target
        {
            get
            {
                CCreature cre = null;
                if (m_CreaturePool != null)
                {
                    m_CreaturePool.TryGetValue(m_nTargetID, out cre);
                }
                return cre != null && cre.IsAlive ? cre : null;
            }
        }

        /// <summary>
        /// Drops the pool for every machine at once; Target and DnmFightModule.ListTargets then
        /// find nothing until a new pool is assigned.
        /// </summary>
        public static void OnClear()
        {
            m_CreaturePool = null;
        }

        /// <summary>
        /// The second AddState argument is the state a state hands over to: BeatBack and the join
        /// states name AIStateFind, the others none. Only a Move or Jump join type adds a join
        /// state, and EnterFirstState looks for exactly those two names.
        /// </summary>
        public virtual void Setup(CCreature cre, GameObject actorObj)
        {
            m_Creature = cre;
            m_ActorObj = actorObj;
            AddState(new AIStateStart(), null);
            AddState(new AIStateWait(), null);
            AddState(new AIStateFind(), null);
            AddState(new AIStateMove(), null);
            AddState(new AIStateFight(), null);
            AddState(new AIStateBeatBack(), ms_StateName[(int)DnmAISTATE.e_STATE_FIND]);
            AddState(new AIStateEnd(), null);
            AddState(new AIStateWin(), null);
            if (cre.m_Attribute.m_nJoinType == (int)JoinType.Move)
            {
                AddState(new AIStateStartMoveJoin(), ms_StateName[(int)DnmAISTATE.e_STATE_FIND]);
            }
            else if (cre.m_Attribute.m_nJoinType == (int)JoinType.Jump)
            {
                AddState(new AIStateStartJumpJoin(), ms_StateName[(int)DnmAISTATE.e_STATE_FIND]);
            }
            // Setup ends in Start, because e_StartMachine only calls EnterFirstState for a machine
            // still in that state.
            SwitchState(DnmAISTATE.e_STATE_START);
        }

        /// <summary>
        /// Values outside ms_StateName are ignored, and StateCreator.ToNextState ignores a name
        /// with no registered state, so switching to a state this machine lacks leaves the current
        /// one running.
        /// </summary>
        public void SwitchState(DnmAISTATE eState)
        {
            if (eState >= 0 && (int)eState < ms_StateName.Length)
            {
                ToNextState(ms_StateName[(int)eState]);
            }
        }

        /// <summary>
        /// Compares the current state's class name with the table entry, which matches because
        /// AddState keys states by that same class name.
        /// </summary>
        public bool IsInState(DnmAISTATE eState)
        {
            return m_CurState != null && m_CurState.GetType().Name == ms_StateName[(int)eState];
        }

        /// <summary>The state a machine takes when the battle starts.</summary>
        private void EnterFirstState()
        {
            CState st = null;
            // A join state from Setup comes first. Otherwise only a creature already in the game
            // and not dead goes to Find, and any other creature stays in Start.
            // AIStateSupportStartMoveJoin is not one of these names, so it is not entered here.
            if (GetState("AIStateStartMoveJoin", out st) || GetState("AIStateStartJumpJoin", out st))
            {
                ToNextState(st, this);
            }
            else if (m_Creature != null && m_Creature.JoinGame && !m_Creature.IsDead())
            {
                SwitchState(DnmAISTATE.e_STATE_FIND);
            }
        }

        public virtual void OnNotify(int nNotifyType, int nParamX, int nParamY, float ParamF)
        {
            switch (nNotifyType)
            {
                case (int)NOTIFY.e_StartMachine:
                    // Runs once: a second e_StartMachine changes nothing here, and a machine
                    // already moved out of Start keeps its state.
                    if (!m_bStart)
                    {
                        m_bStart = true;
                        if (IsInState(DnmAISTATE.e_STATE_START))
                        {
                            EnterFirstState();
                        }
                    }
                    break;
                case (int)NOTIFY.e_GoToDie:
                    // Forces death by setting HP to 0 and switching to End; a creature that is
                    // already dead is left as it is.
                    if (m_Creature != null && m_Creature.IsAlive)
                    {
                        m_Creature.HP = 0;
                        SwitchState(DnmAISTATE.e_STATE_END);
                    }
                    break;
                case (int)NOTIFY.e_OnLoad:
                    // Reaches every registered state, not only the current one.
                    foreach (CState st in m_dicState.Values)
                    {
                        st.OnLoad();
                    }
                    break;
                case (int)NOTIFY.e_DelBuff:
                    if (m_Creature != null)
                    {
                        m_Creature.m_BuffSet.DelAllBuff();
                    }
                    break;
            }
            // Every code, including those handled above, then goes to the current state; for
            // e_StartMachine that is the state just entered.
            if (m_CurState != null)
            {
                m_CurState.OnNotify(nNotifyType, nParamX, nParamY, ParamF);
            }
        }

        public virtual void UpdateMachine(float fSec)
        {
            // Buff and cooldown timers only run after start, but RunState runs anyway, so the
            // start state steps through its phases before the battle begins.
            if (m_Creature != null && m_bStart)
            {
                m_Creature.m_BuffSet.Update(fSec);
                m_Creature.m_SkillCD.Update(fSec);
            }
            RunState();
        }
    }
}
