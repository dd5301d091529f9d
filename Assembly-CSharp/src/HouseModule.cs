/*
 * A constant-data row of three public integer fields and no methods.
 */
using System;
using Galnevia.Common;

public class HouseModule : ConstDataRow<HouseModule>
{
    public Int32 n_ID;
    public Int32 n_HouseLv;
    public Int32 n_HouseCapacity;

}
