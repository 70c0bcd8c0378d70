/*
 * Runs a SQL text or a named embedded script on the connection behind a session token. It packs
 * the rows, or the affected-row count, together with a message into a MatrixDataSet. Failures in
 * resolving the token, opening, switching database or executing are caught and added to the
 * message instead of being thrown, so callers must check the message and the table count.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Aura.Response;
using Npgsql;
using System;
using System.Data;
using System.Reflection;

namespace BrideDex.Bridge.PostgreSql
{ 
    public class Script
    {
        public static MatrixDataSet Execute(string token, string qry, string nonquery, string schema)
        {
            string query = qry;

            // A "script:" prefix loads an embedded resource instead: "script:a.sql" becomes
            // "MySqlProg.Service.Scripts.a.sql". Replace drops every occurrence of the prefix, not
            // just the leading one.
            if (query.StartsWith("script:"))
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                string file = string.Format("MySqlProg.Service.Scripts.{0}", query.Replace("script:", ""));
                query = Paths.GetResource(assembly, file);
            }

            string message = string.Empty;
            DataSet ds = new DataSet();

            try
            {
                BrideDex.Wrapper.PostgreSql.Connection connection = Connection.GetTokenConnection(token);
                connection.Open();

                int affected = 0;

                try
                {
                    if (!string.IsNullOrEmpty(schema))
                    {
                        connection.NpgsqlConnection.ChangeDatabase(schema);
                    }

                    NpgsqlCommand command = new NpgsqlCommand(query, connection.NpgsqlConnection)
                    {
                        CommandTimeout = Config.GetTimeOut()
                    };

                    // Only the exact string "N" fills the DataSet; any other value, null included,
                    // runs ExecuteNonQuery and reports the count.
                    if (nonquery == "N")
                    {
                        NpgsqlDataAdapter da = new NpgsqlDataAdapter(command);
                        da.Fill(ds);
                        message = ds.QueryResult();
                    }
                    else
                    {
                        affected = command.ExecuteNonQuery();
                        message += "Query executed successfully\n";
                        message += string.Format("{0} rows affected", affected);
                    }
                }
                catch (Exception ex)
                {
                    message += ex.Message;
                }
                finally
                {
                    // Once Open has succeeded, the connection is closed on every path through the
                    // inner block.
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                message += ex.Message;
            }

            return new MatrixDataSet()
            {
                Message = message,
                Result = ds
            };
        }
    }
}
