namespace DivinaMProtocol
{

  /// <summary>
  /// 公会提升类型
  /// </summary>
  public enum GuildType
  {

    /// <summary>
    /// 绿钻
    /// </summary>
    DiamondNum = 1,
    /// <summary>
    /// 扫荡精力消耗
    /// </summary>
    APDecrease = 2,
    /// <summary>
    /// 经验值
    /// </summary>
    EXPIncrease = 3,
    /// <summary>
    /// Implicitly 4, one past the last bonus; not a real guild bonus kind.
    /// </summary>
    Count,
  }
}
