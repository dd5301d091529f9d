/// <summary>
/// One stage of the world map: its STAGE row and the state the player's level and progress give
/// it. Progress is the highest cleared stage (half id), one value for normal and one for elite
/// stages.
/// </summary>
public class StageItem : ILocationData
{
    public STAGE Data { get; private set; }
    public bool IsClear { get; private set; }
    public bool IsAvaiable { get; private set; }
    public bool IsNew { get { return IsAvaiable && !IsClear; } }
    public bool IsVisited { get { return IsAvaiable && IsClear; } }
    public int LocationID { get { return ConstDataUtil.FullToHalf(Data.n_ID); } }

    public StageItem(STAGE data)
    {
        Data = data;
    }

    public StageType Type { get { return (StageType)Data.n_TYPE; } }

    /// <summary>
    /// Cleared when its id is within the progress of its kind; open when the level suffices and
    /// its condition stage (if any) is cleared.
    /// </summary>
    public void UpdateState(int playerLevel, int progress, int progressElite)
    {
        int reached = Type == StageType.Elite ? progressElite : progress;
        IsClear = LocationID <= reached;
        IsAvaiable = playerLevel >= Data.n_LEVEL && (Data.n_CONDITION_ID <= 0 || ConstDataUtil.FullToHalf(Data.n_CONDITION_ID) <= reached);
    }

    /// <summary>The action points the stage costs.</summary>
    public int CalculateCost()
    {
        return Data.n_COST;
    }
}
