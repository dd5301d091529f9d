/*
 * One row of the TRANSACTION_NAME table: an id and its s_GROUP text.
 */
using Galnevia.Common;

public class TRANSACTION_NAME : ConstDataRow<TRANSACTION_NAME>
{
    public int n_ID;
    public string s_GROUP;
}
