using System.Collections.Generic;
using DivinaMProtocol.Common;

/// <summary>
/// The draw records of one gacha group.
/// </summary>
public class GachaActivityRecord
{
    public List<GachaRecordInfo> records;

    public GachaActivityRecord(List<GachaRecordInfo> records)
    {
        this.records = records;
    }
}
