/*
 * One GUILD_PET_TIP row: five string columns, s_EAT1 to s_EAT3 and s_START1 to s_START2.
 */
using Galnevia.Common;

public class GUILD_PET_TIP : ConstDataRow<GUILD_PET_TIP>
{
    public int n_ID;
    public string s_EAT1;
    public string s_EAT2;
    public string s_EAT3;
    public string s_START1;
    public string s_START2;
}
