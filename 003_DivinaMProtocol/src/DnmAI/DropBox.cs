using System.Collections.Generic;

namespace DnmAI
{
    /// <summary>The drops that popped up in this battle, in order.</summary>
    public class DropBox
    {
        public static List<BattleDropData> ms_listDrop = new List<BattleDropData>();

        public static void OnClear()
        {
            ms_listDrop.Clear();
        }
    }
}
