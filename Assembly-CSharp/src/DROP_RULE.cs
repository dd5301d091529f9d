/// <summary>
/// Drop Reward 的規則類型
/// </summary>
public enum DROP_RULE
{
    /// <summary>
    /// 無關的類型
    /// ps.正常情況下不該出現的類型
    /// </summary>
    eNone = -1,
    /// <summary>
    /// 一般掉落
    /// 無關血量的掉落
    /// 包含殘血的累加
    /// </summary>
    eNormal = 1,
    /// <summary>
    /// 金錢掉落
    /// 關聯血量百分比
    /// 總和為100%
    /// </summary>
    eHPMoney = 2
}
