/*
 * Runs SQL text against the connection behind a token and returns a MatrixDataSet instead of
 * throwing. The text may name an embedded resource through a "script:" prefix. A flag of "N" fills
 * a DataSet, and any other value runs a non-query that reports affected rows. Errors, including an
 * invalid token, end up as text in Message.
 */
using BrideDex.Aura.Response;
using BrideDex.Wrapper.Access;
using System;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using BrideDex.Aura.Instruments;

namespace BrideDex.Bridge.Access
{
    public class Script
    {
        public static MatrixDataSet Execute(string token, string qry, string nonquery)
        {
            string query = qry;

            if (query.StartsWith("script:"))
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // For example, "script:Foo.sql" becomes resource
                // "BrideDex.Bridge.Access.Scripts.Foo.sql". Replace removes every "script:"
                // occurrence, not only the prefix.
                var resourceName = string.Format("BrideDex.Bridge.Access.Scripts.{0}", query.Replace("script:", string.Empty));
                query = Paths.GetResource(assembly, resourceName);
            }

            string result = string.Empty;

            DataSet dataSet = new DataSet();
            try
            {
                // If token resolution or Open fails, the outer catch handles it and the inner
                // finally does not run.
                Wrapper.Access.Connection cnSource = Connection.GetTokenConnection(token);
                cnSource.OleDbConnection.Open();
                try
                {
                    var cmd = new OleDbCommand(query, cnSource.OleDbConnection)
                    {
                        CommandTimeout = Config.GetTimeOut()
                    };
                    // Only the exact string "N" takes the query path. A null value, "Y" or
                    // anything else runs ExecuteNonQuery.
                    if (nonquery == "N")
                    {
                        var adapter = new OleDbDataAdapter(cmd);
                        adapter.Fill(dataSet);
                        result = dataSet.QueryResult();
                    }
                    else
                    {
                        int rows = cmd.ExecuteNonQuery();
                        result += "Query executed successfully\n";
                        result += string.Format("{0} rows affected", rows);
                    }
                }
                catch (Exception ex)
                {
                    // Message then holds the error text, and Result holds whatever dataSet
                    // contains.
                    result += ex.Message;
                }
                finally
                {
                    cnSource.OleDbConnection.Close();
                    cnSource.Close();
                }
            }
            catch (Exception ex)
            {
                result += ex.Message;
            }

            return new MatrixDataSet()
            {
                Message = result,
                Result = dataSet
            };
        }
    }
}
