/// <summary>
/// GVG rival kinds; PLAYER_TYPE is an alias equal to Player, zero.
/// </summary>
public enum GVGRivalType
{
	Player = 0,
	NPC = 1,
	Empty_Player = 2, //空位
	BossRaid = 3,
	PLAYER_TYPE = Player,
}
