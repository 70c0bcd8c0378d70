/*
 * Runs an arbitrary SQL batch for a session token and wraps the outcome in a MatrixDataSet holding
 * a DataSet and a message. A qry starting with "script:" is replaced by an embedded resource of
 * this assembly before anything runs. Connection failures and command failures are both caught and
 * their text appended to Message, so callers read Message rather than catch exceptions. The prefix
 * check and resource lookup sit outside the try, so an exception there propagates.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Aura.Response;
using BrideDex.Wrapper.Sql;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;

namespace BrideDex.Bridge.Sql
{
    public class Script
    {
        public static MatrixDataSet Execute(string token, string qry, string nonquery, string database = null)
        {
            string script = qry;
            // Replace removes every "script:" in the text, not only the prefix, and the rest is
            // appended to a fixed namespace to form the resource name. For example,
            // "script:Foo.sql" looks up a resource whose name ends in ".Scripts.Foo.sql".
            if (script.StartsWith("script:"))
            {
                Assembly _assembly = Assembly.GetExecutingAssembly();
                string name = String.Format("OracleProg.Service.Scripts.{0}", script.Replace("script:", ""));
                script = Paths.GetResource(_assembly, name);
            }

            String message = string.Empty;
            DataSet ds = new DataSet();
            int result;

            try
            {
                Wrapper.Sql.Connection connection = Connection.GetTokenConnection(token);
                connection.Open();


                // A batch with no database given runs in master.
                if (string.IsNullOrEmpty(database))
                {
                    database = "master";
                }

                // ChangeDatabase needs an open connection, which is why Open is called first.
                connection.SqlConnection.ChangeDatabase(database);

                result = 0;

                try
                {
                    SqlCommand command = new SqlCommand(script, connection.SqlConnection);
                    // The configured value is applied as CommandTimeout, which SqlCommand measures
                    // in seconds.
                    command.CommandTimeout = Config.GetTimeOut();
                    // Only the exact string "N" reads result sets. Any other value, including
                    // null, runs the batch as a non-query.
                    if (nonquery == "N")
                    {
                        SqlDataAdapter da = new SqlDataAdapter(command);
                        // Fill adds one DataTable per result set the batch returns, and the
                        // message is taken from QueryResult on the filled set.
                        da.Fill(ds);
                        message = ds.QueryResult();
                    }
                    else
                    {
                        // SqlCommand returns -1 for statements other than INSERT, UPDATE and
                        // DELETE, which produces the message "-1 rows affected".
                        result = command.ExecuteNonQuery();
                        message += "Query executed successfully\n";
                        message += string.Format("{0} rows affected", result);
                    }
                }
                catch (Exception exc)
                {
                    // Command errors are appended after any text already in message.
                    message += exc.Message;
                }
                finally
                {
                    // Runs even when the command failed.
                    connection.Close();
                }
            }
            catch (Exception exc)
            {
                // Catches failures in resolving the token, opening the connection or switching
                // databases. The result has the same MatrixDataSet shape, with the DataSet left
                // empty.
                message += exc.Message;
            }

            return new MatrixDataSet { Result = ds, Message = message };
        }
    }
}
