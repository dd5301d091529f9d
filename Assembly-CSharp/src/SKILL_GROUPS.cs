/*
 * A constant-data row of four integer fields, with no methods or validation.
 */
using System;
using Galnevia.Common;

public class SKILL_GROUPS : ConstDataRow<SKILL_GROUPS>
{
    public Int32 n_ID;
    public Int32 n_GROUP;
    public Int32 n_SKILL;
    public Int32 n_RATE;

}
