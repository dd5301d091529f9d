/*
 * A constant-data row mixing integer and float fields, declared without methods; it passes itself
 * as the type argument to ConstDataRow.
 */
using System;
using Galnevia.Common;

public class STRENGTHEN_MAIN : ConstDataRow<STRENGTHEN_MAIN>
{
    public Int32 n_ID;
    public Int32 n_IMMOLATION_1;
    public Int32 n_IMMOLATION_2;
    public Int32 n_IMMOLATION_3;
    public Int32 n_IMMOLATION_4;
    public Int32 n_IMMOLATION_5;
    public Int32 n_IMMOLATION_6;
    /// <summary>
    /// The two VALUE fields are the only floats; every other field is a 32-bit integer.
    /// </summary>
    public float f_VALUE_1;
    public float f_VALUE_2;
    public Int32 n_COST_1;
    public Int32 n_COST_2;
    public Int32 n_COST_3;
    public Int32 n_COST_4;
    public Int32 n_COST_5;
    public Int32 n_COST_6;
    public Int32 n_COST_7;
    public Int32 n_COST_8;
    public Int32 n_COST_9;
    public Int32 n_COST_10;

}
