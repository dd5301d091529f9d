/// <summary>
/// Boss fight mode.
/// </summary>
public enum BossType
{
    eScene = 0, //一般模式的Boss戰
    eSuddenEvent = 1, //突襲模式的Boss戰
    eAssist = 2, //支援模式的Boss戰
}
