/// <summary>
/// Target choice for auto skills; numbers must stay stable.
/// </summary>
public enum AutoCmd
{
	None = 0,
	NearEnemy = 1, //最近敵人
	FarEnemy = 2, //最遠敵人
	RandomAtkEnemy = 3, //隨機敵人
	EnemyTargetHP = 4, //隨機敵人目標
	FindBoss = 5, //尋找導師(優先於目標與追身邊的人)
	FindKnight = 6, //尋找領主
	FindFighter = 7, //尋找鬥士
	FindMaster = 8, //尋找魔王
	FindPriest = 9, //尋找神官
	FindMagicArea = 10, //尋找法陣
	FindEnemyHP = 11, //尋找敵人HP%?
	FindManyAtk = 12, // 尋找最多
	FindKnightTarget = 13, // 尋找領主target
	FindFighterTarget = 14, //尋找鬥士target
	FindMasterTarget = 15, //尋找魔王target
	FindRandomEnemy = 16, // 隨機target攻擊
	HPLessFriend= 17,//尋找血量少於friend攻擊
	BossTarget = 18, //SlgAIRunTimeAttackBossTarget
	Random = 19, //隨機攻擊
	LowLV = 20, //最低等級角色攻擊
}
