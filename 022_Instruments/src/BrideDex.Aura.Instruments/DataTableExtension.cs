using System;
using System.Data;
using System.Text;

namespace BrideDex.Aura.Instruments
{
    public static class DataTableExtension
    {
        /// <summary>
        /// Names the table's columns, in their order, with the headers a client shows.
        /// </summary>
        public static DataTable AssignHeader(this DataTable table, params string[] headers)
        {
            for (var i = 0; i < headers.Length && i < table.Columns.Count; i++)
            {
                table.Columns[i].ColumnName = headers[i];
            }
            return table;
        }

        /// <summary>
        /// Adds a column whose Hide property ("S": hidden) a client reads from its extended properties.
        /// </summary>
        public static DataColumn AddExtendedColumn(this DataColumnCollection columns, string name, string hide) =>
            columns.AddExtendedColumn(name, typeof(string), null, hide);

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
