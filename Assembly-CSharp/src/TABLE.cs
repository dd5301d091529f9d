/// <summary>
/// Column names read through DataRow.Field.
/// </summary>
public static class TABLE
{
    public const string n_DROP_RECOMMEND = "n_DROP_RECOMMEND";
    public const string s_NAME = "s_NAME";
    public const string s_NOTE = "s_NOTE";
    public const string s_MODEL_ID = "s_MODEL_ID";
}
