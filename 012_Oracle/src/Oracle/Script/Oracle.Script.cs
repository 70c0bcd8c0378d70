/*
 * Runs free SQL against the token's connection and returns the last DataSet together with a text
 * message in a MatrixDataSet. Execute resolves the query text, opens the connection, hands each
 * statement to ExecuteSql and closes the connection in a finally block. Errors from the connection
 * lookup onwards are appended to Message rather than thrown.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Aura.Response;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Reflection;
using System.Linq;

namespace BrideDex.Bridge.Oracle
{
    public class Script
    {
        public static BrideDex.Aura.Response.MatrixDataSet Execute(string token, string qry, string nonquery, string schema)
        {
            string query = qry;
            // A query such as "script:name.sql" is replaced by the embedded resource
            // BrideDex.Bridge.Oracle.Scripts.name.sql. This lookup runs before the try block, so
            // any exception from it is not caught here.
            if (query.StartsWith("script:"))
            {
                Assembly execAssembly = Assembly.GetExecutingAssembly();
                string resource = $"BrideDex.Bridge.Oracle.Scripts.{query.Replace("script:", string.Empty)}";
                query = Paths.GetResource(assembly: execAssembly, resource: resource);
            }

            string result = string.Empty;
            System.Data.DataSet dataset = new System.Data.DataSet();
            try
            {
                Wrapper.Oracle.Connection conn = Connection.GetTokenConnection(token: token);
                conn.Open();
                try
                {
                    ExecuteSql(query: query, connection: conn, nonquery: nonquery, dataset: out dataset, result: out result);
                }
                catch (OracleException oex)
                {
                    // On ORA-00911 or ORA-00933, or whenever the text contains ';', the query is
                    // split on ';' and the non-blank pieces run one by one. ExecuteSql resets both
                    // out values at its start, so only the last piece's DataSet and text survive.
                    // If a piece fails, the remaining pieces are skipped and Message holds only
                    // that error.
                    if (oex.Number == 911 || oex.Number == 933 || query.Contains(value: ";"))
                    {
                        var splitted = query.Split(';').Where(a => !string.IsNullOrWhiteSpace(value: a)).ToList();
                        try
                        {
                            foreach (string q in splitted)
                            {
                                ExecuteSql(query: q, connection: conn, nonquery: nonquery, dataset: out dataset, result: out result);
                            }
                        }
                        catch (Exception e)
                        {
                            result += e.Message;
                        }
                    }
                    else
                    {
                        result += oex.Message;
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                result += ex.Message;
            }

            BrideDex.Aura.Response.MatrixDataSet response = new BrideDex.Aura.Response.MatrixDataSet() { Result = dataset };
            response.Message = result;
            return response;
        }

        private static void ExecuteSql(string query, Wrapper.Oracle.Connection connection, string nonquery, out System.Data.DataSet dataset, out string result)
        {
            dataset = new System.Data.DataSet();
            result = string.Empty;
            OracleCommand cmd = new OracleCommand(cmdText: query, conn: connection.OracleConnection);
            cmd.CommandTimeout = Config.GetTimeOut();

            // "N" fills the DataSet and summarises it with QueryResult. Any other value runs a
            // non-query; for example, 3 changed rows give "Query executed successfully" and "3
            // rows affected" on two lines.
            if (nonquery == "N")
            {
                OracleDataAdapter da = new OracleDataAdapter(selectCommand: cmd);
                da.Fill(dataSet: dataset);
                result = dataset.QueryResult();
            }
            else
            {
                int affectedRows = cmd.ExecuteNonQuery();
                result += "Query executed successfully\n";
                result += string.Format("{0} rows affected", affectedRows);
            }
        }
    }
}
