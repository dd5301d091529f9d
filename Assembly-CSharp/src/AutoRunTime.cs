/// <summary>
/// Condition kinds for auto skills; starts at 1.
/// </summary>
enum AutoRunTime
{
	eCdEnd = 1, //可施放
	eDuration = 2, //持續時間
	ePerHP = 3,
	eManyEnemy = 4,
	eTargetBoss = 5,
}
