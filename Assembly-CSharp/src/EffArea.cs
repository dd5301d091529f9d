/// <summary>
/// 0:區域效果無限制;
/// 1:圓形區域效果;
/// 2:四角型區域效果
/// </summary>
public enum EffArea
{
    /// <summary>
    /// Area shape for an effect.
    /// </summary>
    eNone = 0,       //不限定範圍
    eCircle = 1,     //圓形區域影響
    eRect = 2,       //長方形區域影響
}
