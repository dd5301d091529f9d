/*
 * Groups the stages of one StageType and sums up their states: clear only when every stage is, and
 * available, new or visited when any stage is.
 */
using System.Collections.Generic;

/// <summary>
/// The stages of one kind (normal, elite...) shown together; its location id is the kind.
/// </summary>
public class SceneItem : ILocationData
{
    public StageType SceneType { get; private set; }
    public List<StageItem> LocationList { get; private set; }

    public SceneItem(StageType type, List<StageItem> stages)
    {
        SceneType = type;
        LocationList = stages;
    }

    public int LocationID { get { return (int)SceneType; } }
    /// <summary>
    /// TrueForAll is true on an empty list, so a kind with no stages counts as clear, while Exists
    /// makes it not available.
    /// </summary>
    public bool IsClear { get { return LocationList.TrueForAll(x => x.IsClear); } }
    public bool IsAvaiable { get { return LocationList.Exists(x => x.IsAvaiable); } }
    public bool IsNew { get { return LocationList.Exists(x => x.IsNew); } }
    public bool IsVisited { get { return LocationList.Exists(x => x.IsVisited); } }

    public void UpdateState(int playerLevel, int progress, int progressElite)
    {
        foreach (StageItem stage in LocationList)
            stage.UpdateState(playerLevel, progress, progressElite);
    }
}
