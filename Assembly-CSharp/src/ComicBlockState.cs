/// <summary>
/// Implicit values from 0 in this order.
/// </summary>
public enum ComicBlockState
{
    Locked, //上鎖
    Unlock, //解鎖
    Readed, //已讀
}
