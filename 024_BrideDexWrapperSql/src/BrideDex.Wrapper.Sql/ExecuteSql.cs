using Microsoft.SqlServer.Management.Common;
using System.Data;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// Runs a query on an SMO server connection and answers its first result.
    /// </summary>
    public class ExecuteSql
    {
        private readonly ServerConnection connection;

        public ExecuteSql(ServerConnection connection)
        {
            this.connection = connection;
        }

        public DataTable ExecuteWithResults(string query)
        {
            DataSet result = connection.ExecuteWithResults(query);
            return result.Tables.Count > 0 ? result.Tables[0] : new DataTable();
        }
    }
}
