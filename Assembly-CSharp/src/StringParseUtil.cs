/// <summary>
/// Fills a text's placeholders $V1, $V2, ... with the values in order.
/// </summary>
public static class StringParseUtil
{
    public static string Parse(string template, params object[] values)
    {
        // From the last, so that $V1 does not eat the start of $V10.
        for (int i = values.Length - 1; i >= 0; i--)
        {
            template = template.Replace("$V" + (i + 1), System.Convert.ToString(values[i]));
        }
        return template;
    }
}
