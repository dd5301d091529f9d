using System;
using System.Globalization;

namespace Galnevia.Common
{
    /// <summary>
    /// One row of a constant table: the raw column values, plus the public fields of a typed row
    /// class (field name = column name) filled from them.
    /// </summary>
    public class DataRow
    {
        internal string[] columns;
        internal string[] values;

        public T Field<T>(string columnName)
        {
            int i = Array.IndexOf(columns, columnName);
            if (i < 0 || i >= values.Length || values[i].Length == 0)
                return default(T);
            return (T)Convert.ChangeType(values[i], typeof(T), CultureInfo.InvariantCulture);
        }

        public DataRow ShallowCopy()
        {
            return (DataRow)MemberwiseClone();
        }
    }
}
