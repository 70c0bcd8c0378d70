/*
 * Runs arbitrary SQL, or a named embedded script, over a token's DB2 connection and packs the rows
 * and a status text into a MatrixDataSet. Failures from token lookup, opening or the command are
 * added to Message instead of being thrown, so callers must read Message to detect errors.
 */
using System;
using IBM.Data.DB2;
using System.Reflection;
using System.Data;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.DB2;
using BrideDex.Aura.Response;
using EvviVio.Resources;

namespace BrideDex.Bridge.DB2
{
    public class Script
    {
        public static MatrixDataSet Execute(string token, string qry, string nonquery, string schema)
        {
            string script = qry;
            // A "script:" prefix names an embedded resource. Replace drops every "script:"
            // occurrence, so "script:a.sql" loads the resource ending ".Scripts.a.sql" under a
            // fixed namespace prefix.
            if (script.StartsWith("script:"))
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                string resource = string.Format("MySqlProg.Service.Scripts.{0}", script.Replace("script:", ""));
                script = Paths.GetResource(assembly, resource);
            }

            string message = string.Empty;
            DataSet results = new DataSet();

            try
            {
                Wrapper.DB2.Connection connection = Connection.GetTokenConnection(token);
                connection.Open();
                int i = 0;
                try
                {
                    DB2DataAdapter cmd = new DB2DataAdapter(script, connection.DB2Connection);
                    cmd.SelectCommand.CommandTimeout = Config.GetTimeOut();
                    // Only the exact value "N" fills the DataSet. Any other value, including null,
                    // runs ExecuteNonQuery and reports a count such as "3 rows affected".
                    if (nonquery == "N")
                    {
                        cmd.Fill(results);
                        message = results.QueryResult();
                    }
                    else
                    {
                        i = cmd.SelectCommand.ExecuteNonQuery();
                        message += "Query executed successfully\n";
                        message += string.Format("{0} rows affected", i);
                    }
                }
                catch (Exception ex)
                {
                    message += ex.Message;
                }
                finally
                {
                    // Closes the connection after both success and a command failure.
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                message += ex.Message;
            }

            MatrixDataSet ev = new MatrixDataSet()
            {
                Result = results,
                Message = message
            };
            return ev;
        }
    }
}
