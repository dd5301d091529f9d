using Galnevia.Common;

/// <summary>
/// Stored as a byte.
/// </summary>
public enum EnhanceSuccessType : byte
{
    /// <summary>
    /// 失敗
    /// </summary>
    FAIL = 0,
    /// <summary>
    /// 成功
    /// </summary>
    GOOD = 1,
    /// <summary>
    /// 優
    /// </summary>
    EXCELLENT = 2,
    /// <summary>
    /// 超
    /// </summary>
    SUPER = 3
}
