/// <summary>
/// Kinds of ConstDataUtil.GetVariableText (3, the grade, is passed as a literal by its callers).
/// </summary>
public static class UIVariable
{
    public const int ROLE = 1;
    public const int MAGIC_FIELD = 2;
}
