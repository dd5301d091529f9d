/// <summary>
/// One line of the asset file list: path, size in bytes, content hash, and whether the patch
/// scene must download it before the lobby.
/// </summary>
public class AssetFileInfo
{
    public string Path { get; private set; }
    public int Size { get; private set; }
    public string Hash { get; private set; }
    public bool IsPatchFile { get; private set; }

    public AssetFileInfo(string path, int size, string hash, bool isPatchFile)
    {
        Path = path;
        Size = size;
        Hash = hash;
        IsPatchFile = isPatchFile;
    }
}
