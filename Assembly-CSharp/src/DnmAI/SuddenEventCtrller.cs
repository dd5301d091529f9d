using UnityEngine;

namespace DnmAI
{
    /// <summary>
    /// The event actor of a range sudden event (SuddenType.EventBox): once the battle starts it and
    /// the event panel stay up for the event's seconds (SUDDEN n_VALUE_1), then leave.
    /// </summary>
    public class SuddenEventCtrller : DnmAIStateMachine
    {
        public static GameObject m_PanelEventObj = null;
        private float m_fShowSec = 0f;

        public static new void OnClear()
        {
            m_PanelEventObj = null;
        }

        public void MakeUpAI()
        {
            SUDDEN sudden = ModuleBase<SaveDataMgr>.Instance.GetSuddenData((int)SuddenType.EventBox);
            m_fShowSec = sudden == null ? 0f : sudden.n_VALUE_1;
            NGUITools.SetActive(m_ActorObj, false);
        }

        public override void OnNotify(int nNotifyType, int nParamX, int nParamY, float ParamF)
        {
            if (nNotifyType == (int)NOTIFY.e_StartMachine && !m_bStart && m_fShowSec > 0f)
            {
                m_bStart = true;
                NGUITools.SetActive(m_ActorObj, true);
                NGUITools.SetActive(m_PanelEventObj, true);
            }
        }

        public override void UpdateMachine(float fSec)
        {
            if (!m_bStart || m_fShowSec <= 0f)
            {
                return;
            }
            m_fShowSec -= fSec;
            if (m_fShowSec <= 0f)
            {
                NGUITools.SetActive(m_ActorObj, false);
                NGUITools.SetActive(m_PanelEventObj, false);
            }
        }
    }
}
