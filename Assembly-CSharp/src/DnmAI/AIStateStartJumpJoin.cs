namespace DnmAI
{
    /// <summary>Like the move join, but the mob jumps in and lands on the next jump point.</summary>
    internal class AIStateStartJumpJoin : AIStateStartMoveJoin
    {
        private static int ms_nJumpCount = 0;

        public static void OnClear()
        {
            ms_nJumpCount = 0;
        }

        protected override void OnJoin()
        {
            AI.CurPos = Singleton<DnmAIModule>.Instance.GetJumpPos(ms_nJumpCount++);
        }
    }
}
