namespace DnmAI
{
    /// <summary>No enemy to fight: the actor stands and looks again every half second.</summary>
    internal class AIStateWait : AIStateBase
    {
        public override void Start()
        {
            Idle();
            base.Start();
        }

        public override void Run()
        {
            m_fSec += UnityEngine.Time.deltaTime;
            if (m_fSec >= 0.5f)
            {
                Switch(DnmAISTATE.e_STATE_FIND);
            }
        }
    }
}
