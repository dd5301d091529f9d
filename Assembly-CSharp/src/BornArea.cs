/// <summary>
/// Spawn points: six inside and six outside (1 to 12), three back and three front jumps (13 to 18),
/// then single points at 30, 40 and 50.
/// </summary>
public enum BornArea
{
	InSide1 = 1,
	InSide2 = 2,
	InSide3 = 3,
	InSide4 = 4,
	InSide5 = 5,
	InSide6 = 6,
	OutSide1 = 7,
	OutSide2 = 8,
	OutSide3 = 9,
	OutSide4 = 10,
	OutSide5 = 11,
	OutSide6 = 12,
	BackJump1 = 13,
	BackJump2 = 14,
	BackJump3 = 15,
	FrontJump1 = 16,
	FrontJump2 = 17,
	FrontJump3 = 18,
    SuddenPt1 = 30,
    AssistPt1 = 40,
    SupportPt = 50,
}
