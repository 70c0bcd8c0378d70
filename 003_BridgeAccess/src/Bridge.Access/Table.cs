/*
 * Token-based table metadata lookups, plus Browse, which reads a whole table through
 * Script.Execute and names the result after the table.
 */
using BrideDex.Aura.Response;
using System.Data;

namespace BrideDex.Bridge.Access
{
    public class Table
    {
        public static DataTable Columns(string token, string table) => Connection.GetTable(token).Columns(table);
        
        public static DataTable IndexColumns(string token, string table, string index) => Connection.GetTable(token).IndexColumns(table, index);

        public static DataTable Indexes(string token, string table) => Connection.GetTable(token).Indexes(table);

        public static DataTable Tables(string token) => Connection.GetTable(token).Tables();

        public static MatrixDataSet Browse(string token, string table)
        {
            // Doubling "]" keeps a name such as a]b inside the brackets as [a]]b]. A null table
            // gives "SELECT * FROM []", which fails inside Execute and comes back in Message.
            string query = string.Format("SELECT * FROM [{0}]", table?.Replace("]", "]]"));
            var res = Script.Execute(token, query, "N");
            // The DataSet has no tables when the query failed. Otherwise the first table is
            // renamed to the requested name.
            if (res.Result.Tables.Count > 0)
            {
                res.Result.Tables[0].TableName = table;
            }
            return res;
        }
    }
}
