/// <summary>
/// An item a workshop can make: its WORKSHOP row and the ITEM_DATA row of n_ITEM_ID.
/// </summary>
public class WorkshopItem
{
    public WORKSHOP dataRef;
    public ITEM_DATA itemDataRef;

    public WorkshopItem(WORKSHOP row)
    {
        dataRef = row;
        itemDataRef = ConstDataUtil.GetRowData<ITEM_DATA>(ConstDataTables.ITEM_DATA, row.Field<int>("n_ITEM_ID"));
    }
}
