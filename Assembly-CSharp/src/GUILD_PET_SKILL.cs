/*
 * One row of the GUILD_PET_SKILL constant data table, four integer columns.
 */
using Galnevia.Common;

public class GUILD_PET_SKILL : ConstDataRow<GUILD_PET_SKILL>
{
    public int n_ID;
    public int n_BUFF_GROUP;
    public int n_GUILD_LEVEL;
    public int n_SKILL;
}
