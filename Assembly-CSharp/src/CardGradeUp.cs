/*
 * One row of constant data made of public integer fields; the class adds no methods of its own.
 */
using System;
using Galnevia.Common;

public class CardGradeUp : ConstDataRow<CardGradeUp>
{
    public Int32 n_ID;
    public Int32 n_GRADE_GROUP;
    public Int32 n_costCoin;
    /// <summary>
    /// The factor and amount fields come in five numbered pairs.
    /// </summary>
    public Int32 n_factor_1;
    public Int32 n_amount_1;
    public Int32 n_factor_2;
    public Int32 n_amount_2;
    public Int32 n_factor_3;
    public Int32 n_amount_3;
    public Int32 n_factor_4;
    public Int32 n_amount_4;
    public Int32 n_factor_5;
    public Int32 n_amount_5;

}
