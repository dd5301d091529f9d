/*
 * One row of the GUILD_PET constant data table, three integer columns.
 */
using Galnevia.Common;

public class GUILD_PET : ConstDataRow<GUILD_PET>
{
    public int n_ID;
    public int n_CARD;
    public int n_PET_BUFF;
}
