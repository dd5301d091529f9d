using System.Collections.Generic;

/// <summary>
/// One world of the region file: its login address (Url), status, accepted app version and
/// client builds, and whether text and const data come as pcz files.
/// </summary>
public class RegionSetting
{
    public string Name;
    public string ServerID;
    public string Url;
    public string Ver;
    public byte Status;
    public byte DownloadPCZ;
    public List<int> AccessBuild = new List<int>();
}
