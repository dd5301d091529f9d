/*
 * One GACHA constant data row, looked up by activity id; n_COIN_TYPE 0 reads as diamonds.
 */
using Galnevia.Common;

public class GACHA : ConstDataRow<GACHA>
{
    public int n_ID;
    public int n_GROUPID;
    public int n_COIN;
    public int n_CONTINUOUS_COIN;
    public int n_OMELET;
    public int n_COIN_TYPE;
    public string s_ICON;
    public string s_banner;
}
