namespace DnmAI
{
    /// <summary>
    /// The machine of a party member. A supporter waiting off-field does not run until the first
    /// ally falls (NOTIFY e_StartJoinSupport with its slot), then walks in.
    /// </summary>
    public class DnmMachinePlayer : DnmAIStateMachine
    {
        public bool m_bRunBaseUpdate = true;

        public override void Setup(Creature.CCreature cre, UnityEngine.GameObject actorObj)
        {
            base.Setup(cre, actorObj);
            if (!cre.JoinGame && cre.m_Attribute.m_nIndex == (int)TEAM.eSupport)
            {
                AddState(new AIStateSupportStartMoveJoin(), "AIStateFind");
                m_bRunBaseUpdate = false;
            }
        }

        public override void OnNotify(int nNotifyType, int nParamX, int nParamY, float ParamF)
        {
            if (nNotifyType == (int)NOTIFY.e_StartJoinSupport && nParamX == m_Creature.m_Attribute.m_nIndex
                && !m_Creature.JoinGame && !m_Creature.IsDead() && !m_bRunBaseUpdate)
            {
                m_bRunBaseUpdate = true;
                SwitchState(DnmAISTATE.e_STATE_SUPP_START);
            }
            base.OnNotify(nNotifyType, nParamX, nParamY, ParamF);
        }

        public override void UpdateMachine(float fSec)
        {
            if (m_bRunBaseUpdate)
            {
                base.UpdateMachine(fSec);
            }
        }
    }
}
