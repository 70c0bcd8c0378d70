/*
 * Runs one SQL statement against a Connection and returns all of its rows in a new DataTable;
 * every query class in this namespace goes through it.
 */
using System.Collections.Generic;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using BrideDex.Aura.Instruments;

namespace BrideDex.Wrapper.Oracle
{
    public static class ExecuteQuery
    {
        
        internal static DataTable GetDataTable(Connection con, string query, Dictionary<string, object> parameters = null)
        {
            DataTable result = new DataTable();
            OracleConnection con1 = con.OracleConnection;
            // Opened here and closed in finally, so each call is a full open/close cycle and the
            // Connection is left closed afterwards, even when the query fails.
            con1.Open();
            try
            {

                // Only one trailing semicolon is removed, turning "SELECT 1 FROM DUAL;" into
                // "SELECT 1 FROM DUAL", because Oracle rejects a statement sent with its
                // terminator.
                if (query.EndsWith(";"))
                {
                    query = query.Substring(0, query.Length - 1);
                }
                
                OracleCommand cmd = new OracleCommand(query, con1);

                // A value of -1 makes ODP.NET fetch LONG columns, such as DATA_DEFAULT in
                // Table.Columns, in full.
                cmd.InitialLONGFetchSize = -1;
                
                if (parameters != null)
                {
                    // BindByName is not set, so ODP.NET binds these parameters by position, and
                    // the entries must follow the order of the placeholders in the SQL.
                    foreach (KeyValuePair<string, object> entry in parameters)
                    {
                        cmd.Parameters.Add(entry.Key, entry.Value);
                    }
                }

                OracleDataAdapter dataAdap = new OracleDataAdapter(cmd);
                
                dataAdap.Fill(result);
            }
            finally
            {
                try
                {
                    con1.Close();
                }
                catch { }
            }
            return result;
        }
    }
}
