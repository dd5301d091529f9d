/// <summary>
/// Table names passed to ConstDataReader.GetRow / GetTable.
/// </summary>
public static class PACKNAME
{
    public const string STAGE = "STAGE";
    public const string STAGE_NAME = "STAGE_NAME";
    public const string AREA_NAME = "AREA_NAME";
    public const string DROP_RECOMMEND = "DROP_RECOMMEND";
}
