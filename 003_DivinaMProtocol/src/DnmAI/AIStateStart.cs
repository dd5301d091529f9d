namespace DnmAI
{
    /// <summary>Before the battle starts: the actor stands until NOTIFY e_StartMachine.</summary>
    internal class AIStateStart : AIStateBase
    {
        public override int StateID { get { return (int)DnmAISTATE.e_STATE_START; } set { m_nStateID = value; } }
    }
}
