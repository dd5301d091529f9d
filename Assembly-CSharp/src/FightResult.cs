/// <summary>
/// Fight outcome: unknown, win, lose or equal.
/// </summary>
public enum FightResult
{
	eUnknow = 0,
	eWin = 1,
	eLose = 2,
	eEqual = 3,
}
