/*
 * A WORKSHOP data row; WorkshopItem reads its other columns by name through Field.
 */
using Galnevia.Common;

public class WORKSHOP : ConstDataRow<WORKSHOP>
{
    public int n_ID;
}
