namespace DnmAI
{
    /// <summary>The side of this actor has won: it plays its win pose.</summary>
    internal class AIStateWin : AIStateBase
    {
        public override int StateID { get { return (int)DnmAISTATE.e_STATE_WIN; } set { m_nStateID = value; } }

        public override void Start()
        {
            if (AI.m_Behaviour != null)
            {
                AI.m_Behaviour.DoCmd(new ActorCommand { commandType = ActorCommandType.Win });
            }
            base.Start();
        }
    }
}
