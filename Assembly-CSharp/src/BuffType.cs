/// <summary>
/// Powers of two, so types can be combined as flags.
/// </summary>
public enum BuffType
{
	eNone = 0,          // 無作用(主要是SLG自動技使用)
	eEffectDirect = 1,  // 瞬間效果
	eEffectOverTime = 2,// 時間效果
	eEffectKeep = 4, // 保持效果
}
