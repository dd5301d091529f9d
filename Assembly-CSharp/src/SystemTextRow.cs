/// <summary>
/// Text rows, with DEVELOPLAB_NAME numbered as its ConstDataTables member.
/// </summary>
public enum SystemTextRow
{
    DEVELOPLAB_NAME = ConstDataTables.DEVELOPLAB_NAME,
}
