/// <summary>
/// EscStatus tracks existence, escape or death; EscType names the escape trigger kinds.
/// </summary>
public enum EscStatus
{
	None = 0,
	Exist = 1,
	Esc = 2,
	Dead = 3,
}
 

public enum EscType
{
	None = 0,
	HP = 1,
	Avatar = 2,
	MobNum = 3,
	Assist = 4,
}
