/*
 * Places the supporter at the SupportPt born point, out of play, then walks it to the last actor
 * start point; once within 1 unit or after 5 seconds, whichever comes first, it joins the fight
 * and moves to the next state.
 */
namespace DnmAI
{
    /// <summary>The supporter runs in from its off-field spot and joins the party's fight.</summary>
    internal class AIStateSupportStartMoveJoin : AIStateBase
    {
        private UnityEngine.Vector3 m_vEntry;

        public override bool Init()
        {
            bool bOK = base.Init();
            DnmAIModule module = Singleton<DnmAIModule>.Instance;
            Cre.JoinGame = false;
            AI.CurPos = module.GetBornPos((int)BornArea.SupportPt);
            m_vEntry = module.GetSupportEntryPos();
            return bOK;
        }

        public override void Run()
        {
            m_fSec += UnityEngine.Time.deltaTime;
            if (m_fSec < 5f && DnmFightModule.Dist(AI.CurPos, m_vEntry) > 1f)
            {
                MoveTo(m_vEntry);
                return;
            }
            Singleton<DnmAIModule>.Instance.JoinCreature(Cre);
            ToNextState(m_sNextState);
        }
    }
}
