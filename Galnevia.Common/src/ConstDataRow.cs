namespace Galnevia.Common
{
    /// <summary>
    /// Base of the typed row classes; the reader builds a table's rows as the class named like the table.
    /// </summary>
    public class ConstDataRow<T> : DataRow where T : ConstDataRow<T>
    {
    }
}
