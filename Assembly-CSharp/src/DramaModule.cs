/// <summary>
/// Story texts as shown: a line break written out as "\n" in the data becomes a real one.
/// </summary>
public static class DramaModule
{
    public static string FormatDramaText(string text)
    {
        return text.Replace("\\n", "\n");
    }
}
