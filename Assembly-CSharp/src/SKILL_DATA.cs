/*
 * A SKILL_DATA row: a skill's cost, range, cooldown and range modifier.
 */
using Galnevia.Common;

public class SKILL_DATA : ConstDataRow<SKILL_DATA>
{
    public int n_ID;
    public int n_COST;
    public int n_SKILL_RANG;
    public int n_COOLDOWN;
    public int n_MODIFY_RANGE;
}
