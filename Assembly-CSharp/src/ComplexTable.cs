/// <summary>
/// Gives three table kinds the values of their ConstDataTables entries.
/// </summary>
public enum ComplexTable
{
    C_CARD = ConstDataTables.CARD_DATA,
    I_ITEM = ConstDataTables.ITEM_DATA,
    II_ILLUSTRATIONS = ConstDataTables.IIIUSTRATIONS,
}
