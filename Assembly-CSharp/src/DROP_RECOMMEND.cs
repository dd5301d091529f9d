/*
 * A const-data row type whose only own field is the integer n_ID.
 */
using Galnevia.Common;

public class DROP_RECOMMEND : ConstDataRow<DROP_RECOMMEND>
{
    public int n_ID;
}
