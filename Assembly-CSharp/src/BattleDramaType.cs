/// <summary>
/// Marks whether a battle drama plays at the opening or the ending.
/// </summary>
public enum BattleDramaType
{
    Opening,
    Ending
}
