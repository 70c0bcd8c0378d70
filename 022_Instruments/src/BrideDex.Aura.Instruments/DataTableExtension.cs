using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace BrideDex.Aura.Instruments
{
    public static class DataTableExtension
    {
        /// <summary>
        /// Gives the table's columns, in their order, the headers a client shows (as captions; the names stay).
        /// </summary>
        public static DataTable AssignHeader(this DataTable table, params string[] fieldNames)
        {
            for (var i = 0; i < fieldNames.Length && i < table.Columns.Count; i++)
            {
                table.Columns[i].Caption = fieldNames[i];
            }
            return table;
        }

        /// <summary>
        /// One column of values: named <paramref name="name"/>, shown as <paramref name="header"/>.
        /// </summary>
        public static DataTable ToDataTable(this IEnumerable<string> values, string header, string name)
        {
            var table = new DataTable();
            table.Columns.Add(name).Caption = header;
            foreach (var value in values)
            {
                table.Rows.Add(value);
            }
            return table;
        }

        /// <summary>
        /// Rows of values, in the order of the columns: each column shown as its key and named as its value.
        /// </summary>
        public static DataTable ToDataTable(this IEnumerable<string[]> rows, OrderedDictionary<string, string> columns)
        {
            var table = new DataTable();
            foreach (var column in columns)
            {
                table.Columns.Add(column.Value).Caption = column.Key;
            }
            foreach (var row in rows)
            {
                table.Rows.Add(row.Take(columns.Count).Cast<object>().ToArray());
            }
            return table;
        }

        /// <summary>
        /// Adds a column whose Hide property ("S": hidden) a client reads from its extended properties.
        /// </summary>
        public static DataColumn AddExtendedColumn(this DataColumnCollection columns, string columnName, string columnType) =>
            columns.AddExtendedColumn(columnName, typeof(string), null, columnType);

        public static DataColumn AddExtendedColumn(this DataColumnCollection columns, string name, Type type, object defaultValue, string hide)
        {
            var column = columns.Add(name, type);
            if (defaultValue != null)
            {
                column.DefaultValue = defaultValue;
            }
            column.ExtendedProperties["Hide"] = hide;
            return column;
        }

        /// <summary>
        /// The message of a query: how many rows each result answered.
        /// </summary>
        public static string QueryResult(this DataSet dataSet)
        {
            var message = new StringBuilder("Query executed successfully\n");
            foreach (DataTable table in dataSet.Tables)
            {
                message.AppendFormat("{0} rows returned\n", table.Rows.Count);
            }
            return message.ToString();
        }
    }
}
