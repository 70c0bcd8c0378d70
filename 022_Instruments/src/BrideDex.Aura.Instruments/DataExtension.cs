using System.Data;
using System.Text;

namespace BrideDex.Aura.Instruments
{
    public static class DataExtension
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
