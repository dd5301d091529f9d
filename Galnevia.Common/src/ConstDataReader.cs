/*
 * Parses UTF-8, tab-separated text into DataTables, indexes them by table id and by name, and
 * answers lookups by table, row id, full id or column values. ReadDataAsync walks the lines: a
 * "#TABLE" line starts a table, the next line names its columns, and the non-empty lines up to the
 * next "#TABLE" become its rows. Each row is built as the DataRow subclass whose class name equals
 * the table name, with matching public fields converted from the cell text. ReadData runs the same
 * steps at once, and tables pile up across reads until Clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Galnevia.Common
{
    /// <summary>
    /// Holds the constant tables read from the data format written by ConstDataBuilder.
    /// A table's rows are built as the DataRow class named like the table, else as plain DataRows.
    /// </summary>
    public class ConstDataReader
    {
        public const int FULL_ID_BASE = 100000;
        public static readonly ConstDataReader Instance = new ConstDataReader();

        public bool isLazyMode;
        /// <summary>
        /// Both indexes point at the same DataTable objects; ReadDataAsync and Clear keep them in
        /// step.
        /// </summary>
        private Dictionary<int, DataTable> tables = new Dictionary<int, DataTable>();
        private Dictionary<string, DataTable> tablesByName = new Dictionary<string, DataTable>();

        public void Clear()
        {
            tables.Clear();
            tablesByName.Clear();
        }

        public void ReadData(byte[] bytes)
        {
            IEnumerator steps = ReadDataAsync(bytes, null);
            // Stepping the enumerator to its end loads every table before ReadData returns.
            while (steps.MoveNext()) { }
        }

        /// <summary>Reads one table per step; run as a coroutine, then onDone is called.</summary>
        public IEnumerator ReadDataAsync(byte[] bytes, Action onDone)
        {
            Dictionary<string, Type> rowTypes = FindRowTypes();
            string[] lines = Encoding.UTF8.GetString(bytes).Split('\n');
            int i = 0;
            while (i < lines.Length)
            {
                string[] head = lines[i++].TrimEnd('\r').Split('\t');
                // Lines outside a table are skipped until a header line; a header needs id and
                // name cells, and int.Parse throws on a non-numeric id.
                if (head[0] != "#TABLE")
                    continue;
                DataTable table = new DataTable { ID = int.Parse(head[1]), Name = head[2] };
                // The line right after a header is always taken as the column line.
                string[] columns = lines[i++].TrimEnd('\r').Split('\t');
                Type type;
                // With no class named like the table, type stays null, every field slot stays null
                // and the rows are plain DataRows read only through Field<T>.
                rowTypes.TryGetValue(table.Name, out type);
                FieldInfo[] fields = new FieldInfo[columns.Length];
                for (int c = 0; type != null && c < columns.Length; c++)
                    fields[c] = type.GetField(columns[c]);
                // IndexOf gives -1 when there is no n_ID column, so the first column serves as the
                // id.
                int idColumn = Math.Max(Array.IndexOf(columns, "n_ID"), 0);
                // Stops at the next header without consuming it, so the outer loop reads that
                // header next.
                for (; i < lines.Length && !lines[i].StartsWith("#TABLE"); i++)
                {
                    string line = lines[i].TrimEnd('\r');
                    if (line.Length == 0)
                        continue;
                    DataRow row = type != null ? (DataRow)Activator.CreateInstance(type) : new DataRow();
                    row.columns = columns;
                    // The two characters backslash and n become a line break before the tab split,
                    // and the converted text is what Field<T> later reads.
                    row.values = line.Replace("\\n", "\n").Split('\t');
                    for (int c = 0; c < fields.Length && c < row.values.Length; c++)
                    {
                        // An empty cell leaves the field at its default (0 or null); a cell that
                        // does not convert throws and stops the read.
                        if (fields[c] != null && row.values[c].Length > 0)
                            fields[c].SetValue(row, Convert.ChangeType(row.values[c], fields[c].FieldType, CultureInfo.InvariantCulture));
                    }
                    table.Rows.Add(row);
                    // Ids are keyed modulo 100000, so 200005 and 5 both key as 5; a later row with
                    // the same key replaces the earlier one in byId but both stay in Rows.
                    table.byId[row.Field<int>(columns[idColumn]) % FULL_ID_BASE] = row;
                }
                tables[table.ID] = table;
                tablesByName[table.Name] = table;
                // One yield per table, so a caller that steps the enumerator loads one table per
                // step.
                yield return null;
            }
            // onDone runs only if the enumerator reaches its end.
            if (onDone != null)
                onDone();
        }

        private static Dictionary<string, Type> FindRowTypes()
        {
            Dictionary<string, Type> types = new Dictionary<string, Type>();
            string common = typeof(DataRow).Assembly.GetName().Name;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Only assemblies that list this library as a reference are searched, so the
                // library's own assembly is not searched.
                if (!Array.Exists(assembly.GetReferencedAssemblies(), n => n.Name == common))
                    continue;
                foreach (Type type in assembly.GetTypes())
                {
                    // IsSubclassOf also matches indirect subclasses such as ConstDataRow<T> rows;
                    // the open generic is left out, and of two classes with the same simple name
                    // the later one found wins.
                    if (type.IsSubclassOf(typeof(DataRow)) && !type.IsAbstract && !type.IsGenericType)
                        types[type.Name] = type;
                }
            }
            return types;
        }

        public DataTable GetTable(int tableId)
        {
            DataTable table;
            tables.TryGetValue(tableId, out table);
            return table;
        }

        public DataTable GetTable(string tableName)
        {
            DataTable table;
            tablesByName.TryGetValue(tableName, out table);
            return table;
        }

        public DataRow GetRow(int tableId, int id)
        {
            DataTable table = GetTable(tableId);
            // Null when the table or the row is missing; the id may be full or half because the
            // table reduces it.
            return table == null ? null : table.GetRow(id);
        }

        public DataRow GetRow(string tableName, int id)
        {
            DataTable table = GetTable(tableName);
            return table == null ? null : table.GetRow(id);
        }

        /// <summary>The first row whose column equals value.</summary>
        public DataRow GetRow(int tableId, string column, int value)
        {
            return GetRow<DataRow>(tableId, new string[] { column }, new object[] { value });
        }

        public T GetRow<T>(int tableId, int id) where T : DataRow
        {
            // Also null when the row is not a T.
            return GetRow(tableId, id) as T;
        }

        public T GetRow<T>(string tableName, int id) where T : DataRow
        {
            return GetRow(tableName, id) as T;
        }

        /// <summary>The first row where every column equals its value.</summary>
        public T GetRow<T>(int tableId, string[] columns, object[] values) where T : DataRow
        {
            T[] rows = GetRows<T>(tableId, columns, values);
            // GetRows gives null for a missing table and an empty array when nothing matches; both
            // become null here, otherwise the earliest row in file order.
            return rows == null || rows.Length == 0 ? null : rows[0];
        }

        public T[] GetRows<T>(int tableId, string column, int value) where T : DataRow
        {
            return GetRows<T>(tableId, new string[] { column }, new object[] { value });
        }

        private T[] GetRows<T>(int tableId, string[] columns, object[] values) where T : DataRow
        {
            DataTable table = GetTable(tableId);
            if (table == null)
                return null;
            return table.Rows.FindAll(row =>
            {
                for (int c = 0; c < columns.Length; c++)
                {
                    // Comparison is by text: 5 matches the cell "5" but not "05", and an empty
                    // cell reads as null and matches no value.
                    if (row.Field<string>(columns[c]) != Convert.ToString(values[c], CultureInfo.InvariantCulture))
                        return false;
                }
                return true;
            }).ConvertAll(row => row as T).ToArray();
        }

        /// <summary>fullId = tableId * 100000 + row id.</summary>
        public T GetRowByFullID<T>(int fullId) where T : DataRow
        {
            // 200005 / 100000 gives table 2, and the table reduces the full id to row key 5.
            return GetRow<T>(fullId / FULL_ID_BASE, fullId);
        }
    }
}
