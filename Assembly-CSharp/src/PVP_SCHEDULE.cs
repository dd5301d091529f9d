/*
 * Row class of a constant table; schedule times are stored as strings.
 */
using Galnevia.Common;

public class PVP_SCHEDULE : ConstDataRow<PVP_SCHEDULE>
{
    public int n_ID;
    public int n_TYPE;
    public string s_START_TIME;
    public string s_END_TIME;
}
