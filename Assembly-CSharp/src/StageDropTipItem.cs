/// <summary>
/// One stage of the drop tip list and whether it is cleared.
/// </summary>
public class StageDropTipItem
{
	public int StageID;
	public bool Clear;

	public StageDropTipItem(int stageID, bool clear)
	{
		StageID = stageID;
		Clear = clear;
	}
}
