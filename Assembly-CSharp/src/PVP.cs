/*
 * Row class of a constant table with columns n_ID and n_RANKPOINT.
 */
using Galnevia.Common;

public class PVP : ConstDataRow<PVP>
{
    public int n_ID;
    public int n_RANKPOINT;
}
