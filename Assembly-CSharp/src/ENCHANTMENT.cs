using Galnevia.Common;

// 마법부여를 정의
public class ENCHANTMENT : ConstDataRow<ENCHANTMENT>
{
	/// <summary>
	/// Rows are typed through ConstDataRow with this class as its parameter.
	/// </summary>
	public int n_ID;				// 마법부여 ID
	public int n_MOB;				// 마법부여 몬스터
	public float f_TIME;				// 지속 시간
	public string s_CASTLOOP;				// 시전 이펙트
}
