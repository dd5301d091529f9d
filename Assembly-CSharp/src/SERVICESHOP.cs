/*
 * A SERVICESHOP table row: an ID with its service type number.
 */
using Galnevia.Common;

public class SERVICESHOP : ConstDataRow<SERVICESHOP>
{
    public int n_ID;
    public int n_SERVICE_TYPE;
}
