/*
 * A RANK_UP_TIP table row: an ID with its name text.
 */
using Galnevia.Common;

public class RANK_UP_TIP : ConstDataRow<RANK_UP_TIP>
{
    public int n_ID;
    public string s_NAME;
}
