/*
 * A gallery entry's row: n_ID keys fragments, n_EXCHANGE_ID the card shown.
 */
using Galnevia.Common;

public class IIIUSTRATIONS : ConstDataRow<IIIUSTRATIONS>
{
    public int n_ID;
    public int n_EXCHANGE_ID;
}
