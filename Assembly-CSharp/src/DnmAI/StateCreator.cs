/*
 * Keeps a machine's states in a dictionary keyed by class name, with one current state. Switching
 * to a state only makes it current and calls Init, which puts it in e_PREPARE. After that, each
 * RunState call advances it one phase: Prepare, then Start, then Run on every later call. A state
 * in e_END, or one whose phase method leaves Status unchanged, is not advanced further by
 * RunState.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DnmAI
{
    /// <summary>
    /// A state machine component with named states. The current state is stepped through
    /// Init (e_PREPARE), Prepare (e_START), Start (e_RUN) and Run until it ends or hands over.
    /// </summary>
    public class StateCreator : MonoBehaviour
    {
        public class CState
        {
            public enum StateStatus { e_PREPARE, e_START, e_RUN, e_END }

            protected int m_nStateID;
            public string m_sNextState;
            public StateStatus Status { get; set; }
            public StateCreator Machine { get; set; }

            public virtual int StateID
            {
                get { return m_nStateID; }
                set { m_nStateID = value; }
            }

            public virtual bool Init()
            {
                Status = StateStatus.e_PREPARE;
                return true;
            }

            public virtual bool Prepare()
            {
                // Without a machine, Prepare returns false and leaves Status at e_PREPARE, so
                // RunState calls it again each time.
                if (Machine == null)
                {
                    return false;
                }
                Status = StateStatus.e_START;
                return true;
            }

            public virtual void Start()
            {
                Status = StateStatus.e_RUN;
            }

            public virtual void Run()
            {
            }

            public virtual void End()
            {
            }

            public virtual void OnNotify(int nNotifyType, int nParamX, int nParamY, float ParamF)
            {
            }

            public virtual void OnLoad()
            {
            }

            /// <summary>
            /// Only the current state hands over, so a late callback of a state that was already
            /// left (a knock-back tween ending after death) changes nothing.
            /// </summary>
            public void ToNextState(string sStateName)
            {
                if (Machine != null && Machine.m_CurState == this)
                {
                    Machine.ToNextState(sStateName);
                }
            }
        }

        protected Dictionary<string, CState> m_dicState = new Dictionary<string, CState>();
        protected CState m_CurState = null;

        public void AddState(CState st, string sNextState)
        {
            // A state added to a second machine is rebound to it, and a later state of the same
            // class replaces the earlier one because the key is the type name.
            st.Machine = this;
            st.m_sNextState = sNextState;
            m_dicState[st.GetType().Name] = st;
        }

        public bool GetState(string sStateName, out CState st)
        {
            st = null;
            // A null name returns false here instead of reaching TryGetValue, which throws on a
            // null key.
            return sStateName != null && m_dicState.TryGetValue(sStateName, out st);
        }

        public bool GetCurState(ref CState st)
        {
            st = m_CurState;
            return st != null;
        }

        public void ToNextState(string sStateName)
        {
            CState st;
            if (GetState(sStateName, out st))
            {
                ToNextState(st, this);
            }
        }

        /// <summary>
        /// Re-entering the current state restarts it from e_PREPARE; the previous state gets no End
        /// call here.
        /// </summary>
        public void ToNextState(CState st, StateCreator creator)
        {
            if (st == null)
            {
                return;
            }
            st.Machine = creator;
            m_CurState = st;
            st.Init();
        }

        /// <summary>
        /// One phase per call: after a switch, Prepare runs on the first call, Start on the second
        /// and Run from the third on.
        /// </summary>
        protected void RunState()
        {
            if (m_CurState == null)
            {
                return;
            }
            switch (m_CurState.Status)
            {
                case CState.StateStatus.e_PREPARE:
                    m_CurState.Prepare();
                    break;
                case CState.StateStatus.e_START:
                    m_CurState.Start();
                    break;
                case CState.StateStatus.e_RUN:
                    m_CurState.Run();
                    break;
            }
        }
    }
}
