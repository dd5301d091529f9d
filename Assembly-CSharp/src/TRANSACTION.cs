/*
 * One row of the TRANSACTION table; the exchange and need columns each come in three sets.
 */
using Galnevia.Common;

public class TRANSACTION : ConstDataRow<TRANSACTION>
{
    public int n_ID;
    public int n_TYPE;
    public int n_GROUP;
    public int n_OPENTYPE;
    public int n_STAGENAME;
    public int n_EXCHANGEMAX;
    public int n_EXCHANGESTART;
    public int n_EXCHANGEEND;
    /// <summary>
    /// The first exchange set has no suffix, and the second and third end in _2 and _3. The need
    /// columns instead end in 1, 2 and 3.
    /// </summary>
    public int n_EXCHANGE;
    public int n_EXCHANGE_2;
    public int n_EXCHANGE_3;
    public int n_EXCHANGETYPE;
    public int n_EXCHANGETYPE_2;
    public int n_EXCHANGETYPE_3;
    public int n_EXCHANGENUMBER;
    public int n_EXCHANGENUMBER_2;
    public int n_EXCHANGENUMBER_3;
    public int n_NEED1;
    public int n_NEED2;
    public int n_NEED3;
    public int n_NEEDTYPE1;
    public int n_NEEDTYPE2;
    public int n_NEEDTYPE3;
    public int n_NEEDNUMBER1;
    public int n_NEEDNUMBER2;
    public int n_NEEDNUMBER3;
}
