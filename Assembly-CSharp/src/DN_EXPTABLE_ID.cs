/// <summary>
/// Names a data table ID by reusing the matching ConstDataTables value.
/// </summary>
public enum DN_EXPTABLE_ID
{
    TEACH = ConstDataTables.TEACH,
}
