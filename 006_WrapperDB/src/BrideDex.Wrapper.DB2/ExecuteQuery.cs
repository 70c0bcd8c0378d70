/*
 * Runs one parameterised query on the DB2 connection held by a Connection and returns all rows in
 * a new DataTable. It opens the connection for the call and closes it afterwards.
 */
using System.Collections.Generic;
using System.Data;
using IBM.Data.DB2;
using BrideDex.Aura.Instruments;

namespace BrideDex.Wrapper.DB2
{
    /// <summary>
    /// Class ExecuteQuery.
    /// </summary>
    public static class ExecuteQuery
    {
        /// <summary>
        /// Gets the data table.
        /// </summary>
        /// <param name="con">The con.</param>
        /// <param name="query">The query.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>DataTable.</returns>
        internal static DataTable GetDataTable(Connection con, string query, Dictionary<string, object> parameters = null)
        {
            var dataTable = new DataTable();
            var connection = con.DB2Connection;
            // Opened outside the try, so if Open throws there is no Close attempt.
            connection.Open();
            try
            {
                var command = new DB2Command(query, connection)
                {
                        CommandTimeout = Config.GetTimeOut()
                    };
                // A null dictionary, as passed by Schemas and TableSpaces, runs the query with no
                // parameters.
                if (parameters != null)
                {
                    foreach (var parameter in parameters)
                    {
                        command.Parameters.Add(parameter.Key, parameter.Value);
                    }
                }

                var adapter = new DB2DataAdapter(command);
                adapter.Fill(dataTable);
            }
            finally
            {
                // A failure in Close is swallowed so that it cannot replace an exception already
                // thrown by Fill.
                try
                {
                    connection.Close();
                }
                catch
                {
                    // ignored
                }
            }

            return dataTable;
        }
    }
}
