/*
 * A constant-data row of six public integer fields, declared with no methods or checks of its own.
 */
using System;
using Galnevia.Common;

public class HarvestModule : ConstDataRow<HarvestModule>
{
    public Int32 n_ID;
    public Int32 n_HarvestLv;
    public Int32 n_HarvestMember;
    public Int32 n_HarvestSpeedPlus;
    public Int32 n_HarvestCapacityPlus;
    public Int32 n_Harvest2exp;

}
