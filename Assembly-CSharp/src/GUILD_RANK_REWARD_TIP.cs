/*
 * One GUILD_RANK_REWARD_TIP row: an n_ID and one string column.
 */
using Galnevia.Common;

public class GUILD_RANK_REWARD_TIP : ConstDataRow<GUILD_RANK_REWARD_TIP>
{
    public int n_ID;
    public string s_CONTENT;
}
