/*
 * A SUDDEN table row; SaveDataMgr fetches these by the stage pack's event IDs.
 */
using Galnevia.Common;

public class SUDDEN : ConstDataRow<SUDDEN>
{
    public int n_ID;
    public int n_VALUE_1;
    public int n_VALUE_2;
    public int n_VALUE_3;
}
