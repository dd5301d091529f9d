/*
 * One GUILD_TALENT constant data row; every column is an int except s_EFFECT_ICON, a string.
 */
using Galnevia.Common;

public class GUILD_TALENT : ConstDataRow<GUILD_TALENT>
{
    public int n_ID;
    public int n_TYPE;
    public int n_EFFECT_TYPE;
    public int n_EFFECT_VALUE;
    public int n_COORDINATE_X;
    public int n_COORDINATE_Y;
    public int n_FRONT_1;
    public int n_NEED_POINTS;
    public int n_TALENT_AMOUNT;
    public string s_EFFECT_ICON;
}
