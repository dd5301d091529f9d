/// <summary>Small checks shared by the scripts.</summary>
public static class ComMethod
{
    /// <summary>True when a data string holds nothing (null, empty or blanks).</summary>
    public static bool StrIsNullCheck(string sText)
    {
        return string.IsNullOrWhiteSpace(sText);
    }
}
