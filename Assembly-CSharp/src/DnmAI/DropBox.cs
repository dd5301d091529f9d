namespace DnmAI
{
    /// <summary>The battle's drop box; it keeps nothing.</summary>
    public class DropBox
    {
        public static void OnClear()
        {
        }
    }
}
