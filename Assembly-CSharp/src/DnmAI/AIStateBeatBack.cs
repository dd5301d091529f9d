/*
 * Knocks an actor back under AI control. A type-5 notify idles the actor, builds an offset from
 * the notify parameters scaled to the requested distance, adjusts the target with FixedTouchPoint,
 * and tweens the actor object there over half a second. When the tween finishes, or if no tween
 * could be made, End idles the actor again and hands the machine to the next state. Prepare and
 * Start move the status on to start and run, and Run only ends the state early if the machine or
 * its behaviour is gone.
 */
namespace DnmAI
{
    using UnityEngine;

    internal class AIStateBeatBack : StateCreator.CState
    {
        protected float m_fSec;
        /// <summary>
        /// Set once a knockback notify has been handled, so later notifies are ignored until End
        /// clears it.
        /// </summary>
        protected bool m_bGetNotify;
        protected Vector3 m_vTarPos;
        protected DnmAIStateMachine m_DnmMachine;
        protected float m_fDisCRI = 3f;
        protected TweenPosition m_TwPos;

        public override bool Init()
        {
            base.Status = StateCreator.CState.StateStatus.e_PREPARE;
            this.m_DnmMachine = (DnmAIStateMachine) base.Machine;
            // Duration of the knockback tween in seconds.
            this.m_fSec = 0.5f;
            this.m_bGetNotify = false;
            if ((this.m_DnmMachine == null) || (this.m_DnmMachine.m_Behaviour == null))
            {
                return false;
            }
            if (this.m_DnmMachine.m_ActorObj == null)
            {
                return false;
            }
            return true;
        }

        public override void OnNotify(int nNotifyType, int nParamX, int nParamY, float ParamF)
        {
            if (!this.m_bGetNotify)
            {
                switch (nNotifyType)
                {
                    case 5:
                    {
                        this.m_DnmMachine = (DnmAIStateMachine) base.Machine;
                        this.m_fSec = 0.5f;
                        ActorIdleCommand command1 = new ActorIdleCommand {
                            commandType = ActorCommandType.Idle
                        };
                        this.m_DnmMachine.m_Behaviour.DoCmd(command1);
                        // nParamX and nParamY become x and z, but CurPosY also counts toward the
                        // magnitude; the y of the scaled vector is thrown away when the target is
                        // built below.
                        Vector3 v = new Vector3((float) nParamX, this.m_DnmMachine.CurPosY, (float) nParamY);
                        float length = Vector3.Magnitude(v);
                        // A zero-length vector would divide by zero, so the length becomes 1 and
                        // the offset stays zero.
                        if (length <= 0f)
                        {
                            length = 1f;
                        }
                        float distance = ParamF;
                        // A negative distance becomes 0, giving no movement.
                        if (distance < 0f)
                        {
                            distance = 0f;
                        }
                        // Example: nParamX 3, nParamY 4, CurPosY 0, ParamF 2 gives a length of 5
                        // and a d of 0.4, so the offset is (1.2, 0, 1.6).
                        float d = distance / length;
                        v.Scale(new Vector3(d, d, d));
                        Vector3 newPos = this.m_DnmMachine.CurPos + v;
                        this.m_vTarPos = new Vector3(newPos.x, this.m_DnmMachine.CurPosY, newPos.z);
                        this.m_vTarPos = Actor3DBehaviour.FixedTouchPoint(this.m_DnmMachine.CurPos, this.m_vTarPos);
                        this.m_TwPos = UITweener.Begin<TweenPosition>(this.m_DnmMachine.m_ActorObj, this.m_fSec);
                        if (this.m_TwPos != null)
                        {
                            this.m_TwPos.from = this.m_DnmMachine.CurPos;
                            this.m_TwPos.to = this.m_vTarPos;
                            this.m_TwPos.method = UITweener.Method.EaseInOut;
                            // Clearing first stops End from being registered twice on a reused
                            // tweener; the added callback is one-shot.
                            this.m_TwPos.onFinished.Clear();
                            EventDelegate.Add(this.m_TwPos.onFinished, new EventDelegate.Callback(this.End), true);
                        }
                        else
                        {
                            // With no tween there is nothing to wait for, so the state ends at
                            // once.
                            this.End();
                        }
                        this.m_bGetNotify = true;
                        break;
                    }
                }
            }
        }

        public override void Run()
        {
            DnmAIStateMachine machine = (DnmAIStateMachine) base.Machine;
            if ((machine == null) || (machine.m_Behaviour == null))
            {
                this.End();
            }
        }

        public override void Start()
        {
            base.Status = StateCreator.CState.StateStatus.e_RUN;
        }

        public override bool Prepare()
        {
            bool prepared = base.Prepare();
            if (prepared)
            {
                base.Status = StateCreator.CState.StateStatus.e_START;
            }
            return prepared;
        }

        public override void End()
        {
            this.m_fSec = 0f;
            this.m_bGetNotify = false;
            // Removing the callback and disabling the tween stops movement when End is called
            // early, and stops a later finish from calling End again.
            if ((this.m_TwPos != null) && (this.m_TwPos.onFinished != null))
            {
                this.m_TwPos.onFinished.Clear();
                this.m_TwPos.enabled = false;
            }
            if ((this.m_DnmMachine != null) && (this.m_DnmMachine.m_Behaviour != null))
            {
                ActorIdleCommand command1 = new ActorIdleCommand {
                    commandType = ActorCommandType.Idle
                };
                this.m_DnmMachine.m_Behaviour.DoCmd(command1);
            }
            base.ToNextState(base.m_sNextState);
        }

        public override int StateID
        {
            // Always reports 7, whatever the setter stored in m_nStateID.
            get => 
                7;
            set => 
                base.m_nStateID = value;
        }
    }
}
