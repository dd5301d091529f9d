/*
 * A constant data row: an id, a result and four role columns.
 */
using Galnevia.Common;

public class ASSEMBLE : ConstDataRow<ASSEMBLE>
{
    public int n_ID;
    public int n_RESULT;
    public int n_ROLE1;
    public int n_ROLE2;
    public int n_ROLE3;
    public int n_ROLE4;
}
