namespace DnmAI
{
    /// <summary>
    /// A mob of a later wave (or a boss that enters late) waits off-field until its time runs out,
    /// its team is called in (NOTIFY e_StartJoinMob with its team) or its side has nobody left on
    /// the field; then it joins the fight.
    /// </summary>
    internal class AIStateStartMoveJoin : AIStateBase
    {
        protected bool m_bCall;

        public override bool Init()
        {
            bool bOK = base.Init();
            m_bCall = false;
            ResetBornSec();
            Cre.JoinGame = false;
            return bOK;
        }

        public void ResetBornSec()
        {
            m_fSec = Cre.WaitBornSec;
        }

        public override void OnNotify(int nNotifyType, int nParamX, int nParamY, float ParamF)
        {
            if (nNotifyType == (int)NOTIFY.e_StartJoinMob && nParamX == Cre.m_Attribute.m_nTeam)
            {
                m_bCall = true;
            }
        }

        public override void Run()
        {
            m_fSec -= UnityEngine.Time.deltaTime;
            if (m_fSec > 0f && !m_bCall && Singleton<DnmFightModule>.Instance.ListTargets(Cre, false).Count > 0)
            {
                return;
            }
            OnJoin();
            Singleton<DnmAIModule>.Instance.JoinCreature(Cre);
            ToNextState(m_sNextState);
        }

        protected virtual void OnJoin()
        {
        }
    }
}
