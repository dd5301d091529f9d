/// <summary>
/// Support display state: none, or three actors have died.
/// </summary>
public enum GVG_SHOWSUPPORT
{
    None = 0,
    Died3Actor = 1, //已死亡達3人
}
