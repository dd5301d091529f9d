/*
 * One row of the TEACH table, one field per column.
 */
using Galnevia.Common;

public class TEACH : ConstDataRow<TEACH>
{
    public int n_ID;
    public int n_CONDITION_TYPE;
    public int n_VALUE_1;
    public string s_TEACHBOARD;
}
