/*
 * Holds one table's rows in file order and an id index filled by ConstDataReader. Lookups reduce
 * any id modulo 100000, so a full id and its half id find the same row, and enumeration walks the
 * rows in file order.
 */
using System.Collections;
using System.Collections.Generic;

namespace Galnevia.Common
{
    /// <summary>
    /// One constant table: its rows in file order and by row id (the n_ID column, half id).
    /// </summary>
    public class DataTable : IEnumerable<DataRow>
    {
        public int ID;
        public string Name;
        public List<DataRow> Rows = new List<DataRow>();
        internal Dictionary<int, DataRow> byId = new Dictionary<int, DataRow>();

        public bool IsReadable { get { return Rows.Count > 0; } }

        public DataRow GetRow(int id)
        {
            DataRow row;
            byId.TryGetValue(id % ConstDataReader.FULL_ID_BASE, out row);
            return row;
        }

        public T GetRow<T>(int id) where T : DataRow
        {
            return GetRow(id) as T;
        }

        public List<T> ListRows<T>() where T : DataRow
        {
            List<T> list = new List<T>();
            // Rows of another class are added as null entries, so the list keeps the count and
            // order of Rows.
            foreach (DataRow row in Rows)
                list.Add(row as T);
            return list;
        }

        public IEnumerator<DataRow> GetEnumerator()
        {
            return Rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Rows.GetEnumerator();
        }
    }
}
