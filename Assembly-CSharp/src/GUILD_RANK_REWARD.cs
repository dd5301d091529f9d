/*
 * One row of the GUILD_RANK_REWARD constant data table.
 */
using Galnevia.Common;

public class GUILD_RANK_REWARD : ConstDataRow<GUILD_RANK_REWARD>
{
    public int n_ID;
    public int n_RANK_LIMIT;
    public int n_RANK_MAX;
    public int n_LINKMAIL;
    /// <summary>
    /// Three reward slots follow, numbered 1 to 3, each a TYPE column with two VALUE columns.
    /// </summary>
    public int n_REWARD1_TYPE;
    public int n_REWARD1_VALUE1;
    public int n_REWARD1_VALUE2;
    public int n_REWARD2_TYPE;
    public int n_REWARD2_VALUE1;
    public int n_REWARD2_VALUE2;
    public int n_REWARD3_TYPE;
    public int n_REWARD3_VALUE1;
    public int n_REWARD3_VALUE2;
}
