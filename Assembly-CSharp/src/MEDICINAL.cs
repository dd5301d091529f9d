/*
 * Row class of a constant table with columns n_ID and n_SKILL_ID.
 */
using Galnevia.Common;

public class MEDICINAL : ConstDataRow<MEDICINAL>
{
    public int n_ID;
    public int n_SKILL_ID;
}
