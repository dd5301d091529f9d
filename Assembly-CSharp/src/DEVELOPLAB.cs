/*
 * Row of the DEVELOPLAB constant table, which GetRowData<T> finds by this class name.
 */
using Galnevia.Common;

public class DEVELOPLAB : ConstDataRow<DEVELOPLAB>
{
    public int n_ID;
    public int n_DEVCOST;
    public int n_PLAYERLV;
    public int n_DEVTYPE_NEED;
    public int n_DEVLV_NEED;
}
