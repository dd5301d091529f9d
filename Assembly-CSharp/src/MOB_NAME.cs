/*
 * Row class of a constant table pairing n_ID with string s_NAME.
 */
using Galnevia.Common;

public class MOB_NAME : ConstDataRow<MOB_NAME>
{
    public int n_ID;
    public string s_NAME;
}
