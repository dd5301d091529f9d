namespace DnmAI
{
    /// <summary>Before the battle starts: the actor stands until NOTIFY e_StartMachine.</summary>
    internal class AIStateStart : AIStateBase
    {
    }
}
