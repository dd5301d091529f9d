/// <summary>
/// Battle UI slot ids: two skills, one special skill, three items.
/// </summary>
public enum ID_BattleUI
{
	Skill1 = 1,
	Skill2 = 2,
	SpSkill = 3,
	Item1 = 4,
	Item2 = 5,
	Item3 = 6
}
