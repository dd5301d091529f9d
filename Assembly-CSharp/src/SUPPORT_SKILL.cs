/*
 * A SUPPORT_SKILL table row: a support skill number with three limit types and three limit values.
 */
using Galnevia.Common;

public class SUPPORT_SKILL : ConstDataRow<SUPPORT_SKILL>
{
    public int n_ID;
    public int n_SUPPORT_SKILL;
    public int n_LIMIT_TYPE1;
    public int n_LIMIT_TYPE2;
    public int n_LIMIT_TYPE3;
    public int n_LIMIT_VALUE1;
    public int n_LIMIT_VALUE2;
    public int n_LIMIT_VALUE3;
}
