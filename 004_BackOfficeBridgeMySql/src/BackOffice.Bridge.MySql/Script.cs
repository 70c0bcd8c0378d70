/*
 * Runs a SQL text, or a script resource embedded in this assembly, over the token's cached
 * connection and returns the outcome as a MatrixDataSet. From the connection lookup onward, errors
 * are appended to the response message instead of being thrown.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Aura.Response;
using MySql.Data.MySqlClient;
using System;
using System.Reflection;
using System.Data;

namespace BrideDex.Bridge.MySql
{
    ///<summary>
    ///Script
    ///</summary>
    public class Script
    {
        #region Public members
        /// <summary>
        /// Only the exact value "N" in nonquery fills the DataSet. Any other value, including null,
        /// runs ExecuteNonQuery and reports the affected row count.
        /// </summary>
        public static BrideDex.Aura.Response.MatrixDataSet Execute(string token, string qry, string nonquery, string schema)
        {
            if (qry.StartsWith("script:"))
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // Every "script:" occurrence is removed, so "script:foo.sql" becomes the resource
                // name BrideDex.Bridge.MySql.Scripts.foo.sql. qry must be non-null, because this
                // runs before the try block.
                string resource = string.Format("BrideDex.Bridge.MySql.Scripts.{0}", qry.Replace("script:", ""));
                qry = Paths.GetResource(assembly, resource);
            }
            string message = string.Empty;
            DataSet dataSet = new DataSet();
            try
            {
                // Throws when the token has no cached parameters, and the outer catch turns that
                // into the message.
                BrideDex.Wrapper.MySql.Connection connection = Connection.GetTokenConnection(token);
                connection.Open();
                int rowsAffected = 0;
                try
                {
                    if (!String.IsNullOrEmpty(schema))
                    {
                        connection.MySqlConnection.ChangeDatabase(schema);
                    }
                    MySqlCommand command = new MySqlCommand(qry, connection.MySqlConnection);
                    command.CommandTimeout = Config.GetTimeOut();
                    if (nonquery == "N")
                    {
                        MySqlDataAdapter mySqlDataAdapter = new MySqlDataAdapter(command);
                        mySqlDataAdapter.Fill(dataSet);
                        message = DataTableExtension.QueryResult(dataSet);                        
                    }
                    else
                    {
                        rowsAffected = command.ExecuteNonQuery();
                        message += "Query executed successfully\n";
                        message += String.Format("{0} rows affected", rowsAffected);
                    }
                }
                catch(System.Exception e)
                {
                    // Failures after Open are reported here, and the finally block still closes
                    // the connection.
                    message += e.Message;
                }
                finally
                {
                    connection.Close();
                }
            }
            catch(System.Exception e)
            {
                message += e.Message;
            }
            MatrixDataSet response = new MatrixDataSet
            {
                Result = dataSet
            };
            response.Message = message;
            return response;
        }

        #endregion
    }
}
