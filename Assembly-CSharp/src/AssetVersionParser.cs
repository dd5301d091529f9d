using System;
using System.Text;

/// <summary>
/// The asset file list as UTF-8 text: the version number on the first line, then one file a line,
/// "path TAB size TAB hash TAB patch" where patch is 1 for a file the patch scene downloads.
/// </summary>
public class AssetVersionParser : IAssetVersionParser
{
    public AssetVersionInfo Parse(byte[] bytes)
    {
        string[] lines = ReadLines(bytes);
        int version;
        if (lines == null || !int.TryParse(lines[0], out version))
        {
            return null;
        }
        var info = new AssetVersionInfo(version);
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split('\t');
            info.AddFileInfo(new AssetFileInfo(cells[0], int.Parse(cells[1]), cells[2], cells[3] == "1"));
        }
        return info;
    }

    public int GetVersion(byte[] bytes)
    {
        string[] lines = ReadLines(bytes);
        int version;
        return lines != null && int.TryParse(lines[0], out version) ? version : 0;
    }

    public byte[] ToBytes(AssetVersionInfo info)
    {
        var text = new StringBuilder().Append(info.Version).Append('\n');
        foreach (AssetFileInfo file in info.FileMap.Values)
        {
            text.Append(file.Path).Append('\t').Append(file.Size).Append('\t').Append(file.Hash).Append('\t').Append(file.IsPatchFile ? "1" : "0").Append('\n');
        }
        return Encoding.UTF8.GetBytes(text.ToString());
    }

    private static string[] ReadLines(byte[] bytes)
    {
        if (bytes == null || bytes.Length == 0)
        {
            return null;
        }
        return Encoding.UTF8.GetString(bytes).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
    }
}
