using System;
using System.Collections.Generic;
using DivinaMProtocol;

/// <summary>
/// One facility at its level. Its DEVELOPLAB rows are those whose n_DEVTYPE is the facility type,
/// one per level (n_DEVLV); a row's materials are n_MATERIAL_i / n_MATERIAL_NUM_i (i = 1 to 3).
/// </summary>
public class FacilityItem
{
    private const int MATERIAL_SLOTS = 3;

    public event Action<int> LevelChangeEvent;

    public FacilityType Type { get; private set; }
    public int Level { get; private set; }

    public FacilityItem(FacilityType type, int level)
    {
        Type = type;
        Level = level;
    }

    public DEVELOPLAB NowLevelData { get { return GetDataByLevel(Level); } }

    public bool IsMaxLevel { get { return GetDataByLevel(Level + 1) == null; } }

    public DEVELOPLAB GetDataByLevel(int level)
    {
        return ConstDataUtil.DataReader.GetRow<DEVELOPLAB>((int)ConstDataTables.DEVELOPLAB, new string[] { "n_DEVTYPE", "n_DEVLV" }, new object[] { (int)Type, level });
    }

    public List<MaterialData> ListMaterials()
    {
        List<MaterialData> list = new List<MaterialData>();
        DEVELOPLAB row = NowLevelData;
        for (int i = 1; row != null && i <= MATERIAL_SLOTS; i++)
        {
            int itemId = row.Field<int>("n_MATERIAL_" + i);
            if (itemId > 0)
                list.Add(new MaterialData { ItemID = itemId, Number = row.Field<int>("n_MATERIAL_NUM_" + i) });
        }
        return list;
    }

    /// <summary>A copy that does not share the level listeners.</summary>
    public FacilityItem ShallowCopy()
    {
        FacilityItem copy = (FacilityItem)MemberwiseClone();
        copy.LevelChangeEvent = null;
        return copy;
    }

    public void UpdateLevel(int level)
    {
        if (Level == level)
            return;
        Level = level;
        if (LevelChangeEvent != null)
            LevelChangeEvent(level);
    }
}
