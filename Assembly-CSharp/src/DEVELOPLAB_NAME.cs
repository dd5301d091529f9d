/*
 * Row of DEVELOPLAB_NAME, whose table GetRowData<T> finds by this class name.
 */
using Galnevia.Common;

public class DEVELOPLAB_NAME : ConstDataRow<DEVELOPLAB_NAME>
{
    public int n_ID;
    public string s_NAME;
    public string s_TIP;
}
