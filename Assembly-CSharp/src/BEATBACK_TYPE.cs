/// <summary>
/// Knockback result kind.
/// </summary>
public enum BEATBACK_TYPE
{
	eNone = 0,      // 無反撥效果(死亡在內)
	eBeatBack = 1,  // 反撥
	eDontBack = 2,  // 無反撥
}
