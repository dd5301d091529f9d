/*
 * Row class of a constant-data table, one int field per column, each column read through
 * ConstDataRow.
 */
using Galnevia.Common;

public class LEVEL_DATA : ConstDataRow<LEVEL_DATA>
{
    public int n_ID;
    public int n_TOTALEXP;
    public int n_EXP;
    public int n_MAX_ACT;
    public int n_MAX_COST;
    public int n_GUILD_TOTALEXP;
    public int n_GUILD_MEMBER;
    public int n_PET_MONEY;
    public int n_PET_EXP;
    public int n_PET_TOTALEXP;
}
