namespace DnmAI
{
    /// <summary>The side of this actor has won: it plays its win pose until the fight goes on again (a revival).</summary>
    internal class AIStateWin : AIStateBase
    {
        public override void Start()
        {
            if (AI.m_Behaviour != null)
            {
                AI.m_Behaviour.DoCmd(new ActorCommand { commandType = ActorCommandType.Win });
            }
            base.Start();
        }

        public override void Run()
        {
            if (Singleton<DnmAIModule>.Instance.m_nFightResult == FightResult.eUnknow)
            {
                Switch(DnmAISTATE.e_STATE_FIND);
            }
        }
    }
}
