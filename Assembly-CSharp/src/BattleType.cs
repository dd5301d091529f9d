/// <summary>
/// Battle categories numbered 1 to 6 and 8, with no member for 7.
/// </summary>
public enum BattleType
{
    Normal = 1,
    Activity = 2,
    Living = 3,
    PVP = 4,
    ASSIST = 5,
    GVG = 6,
    BRANCH = 8,
}
