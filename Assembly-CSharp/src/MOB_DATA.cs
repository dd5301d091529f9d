/*
 * Row class of a constant table with columns n_ID and n_LEVEL.
 */
using Galnevia.Common;

public class MOB_DATA : ConstDataRow<MOB_DATA>
{
    public int n_ID;
    public int n_LEVEL;
}
