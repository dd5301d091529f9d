/*
 * A STRENGTHEN_INFO table row: an experience cap, HP, ATK and DEF values and a card level.
 */
using Galnevia.Common;

public class STRENGTHEN_INFO : ConstDataRow<STRENGTHEN_INFO>
{
    public int n_ID;
    public int n_EXPERIENCE_MAX;
    public int n_STRENGTHE_HP;
    public int n_STRENGTHE_ATK;
    public int n_STRENGTHE_DEF;
    public int n_CARD_LV;
}
