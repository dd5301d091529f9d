using System.Collections.Generic;

/// <summary>
/// An asset file list: its version and the files by path.
/// </summary>
public class AssetVersionInfo
{
    public int Version { get; private set; }
    public Dictionary<string, AssetFileInfo> FileMap { get; private set; }

    public AssetVersionInfo(int version)
    {
        Version = version;
        FileMap = new Dictionary<string, AssetFileInfo>();
    }

    public void AddFileInfo(AssetFileInfo info)
    {
        FileMap[info.Path] = info;
    }

    public bool Contains(string path)
    {
        return FileMap.ContainsKey(path);
    }

    public AssetFileInfo GetFileInfo(string path)
    {
        AssetFileInfo info;
        FileMap.TryGetValue(path, out info);
        return info;
    }

    public void RemoveFileInfo(string path)
    {
        FileMap.Remove(path);
    }

    /// <summary>
    /// The remote files that the local list lacks or holds with another size or hash.
    /// </summary>
    public static AssetVersionInfo Diff(AssetVersionInfo local, AssetVersionInfo remote)
    {
        var diff = new AssetVersionInfo(remote.Version);
        foreach (AssetFileInfo info in remote.FileMap.Values)
        {
            AssetFileInfo old = local.GetFileInfo(info.Path);
            if (old == null || old.Size != info.Size || old.Hash != info.Hash)
            {
                diff.AddFileInfo(info);
            }
        }
        return diff;
    }

    /// <summary>
    /// The files of both lists; a file in both is taken from b.
    /// </summary>
    public static AssetVersionInfo Merge(AssetVersionInfo a, AssetVersionInfo b)
    {
        var merged = new AssetVersionInfo(b.Version);
        foreach (AssetFileInfo info in a.FileMap.Values)
        {
            merged.AddFileInfo(info);
        }
        foreach (AssetFileInfo info in b.FileMap.Values)
        {
            merged.AddFileInfo(info);
        }
        return merged;
    }
}
