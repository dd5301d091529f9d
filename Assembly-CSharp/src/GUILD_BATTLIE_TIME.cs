/*
 * One row of the GUILD_BATTLIE_TIME constant data table.
 */
using Galnevia.Common;

public class GUILD_BATTLIE_TIME : ConstDataRow<GUILD_BATTLIE_TIME>
{
    public int n_ID;
    public string s_DAILY_START;
    public string s_DAILY_END;
}
