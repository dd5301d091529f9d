/*
 * A RANK_UP table row: an ID, a player rank and an icon name.
 */
using Galnevia.Common;

public class RANK_UP : ConstDataRow<RANK_UP>
{
    public int n_ID;
    public int n_PLAYER_RANK;
    public string s_ICON;
}
