/*
 * A constant data row pairing an int id with a name string.
 */
using Galnevia.Common;

public class ACHIEVEMENT_TIP : ConstDataRow<ACHIEVEMENT_TIP>
{
    public int n_ID;
    public string s_NAME;
}
