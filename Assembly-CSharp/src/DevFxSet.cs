/// <summary>
/// FxSet names three effect sets; FxType numbers seven effect phases from one to seven.
/// </summary>
public enum FxSet
{
	nRunEsc = 1,
	nSkyFall = 2,
	nCleanMob = 3,
}
 
public enum FxType
{
	FxCastLoop = 1,
	FxCastOut = 2,
	FxProjectile = 3,
	FxHit = 4,
	Fx2ndHit = 5,
	FxContinuous = 6,
	FxStatus = 7,
}
