/// <summary>
///  使用check模式紀錄資料有可能調整的值的時期
/// </summary>
public enum DataState
{
    /// <summary>
    /// 尚未進行check來改變資料之前
    /// </summary>
    eBefore = 0,
    /// <summary>
    /// 已經經過check來改變資料之後
    /// </summary>
    eAfter = 1
}
