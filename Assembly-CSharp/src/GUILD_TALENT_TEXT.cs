/*
 * One GUILD_TALENT_TEXT row: an n_ID and two string columns.
 */
using Galnevia.Common;

public class GUILD_TALENT_TEXT : ConstDataRow<GUILD_TALENT_TEXT>
{
    public int n_ID;
    public string s_TALENT_TITLE;
    public string s_TALENT_CONTENT;
}
