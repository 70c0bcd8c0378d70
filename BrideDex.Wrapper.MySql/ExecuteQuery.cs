/*
 * Runs SQL on a wrapper Connection. GetDataTable fills a DataTable from a query with optional
 * named parameters, Execute runs a script for its effects, and Quote makes a backquoted MySQL
 * identifier. Both runners open the connection themselves and close it through Connection.Close in
 * finally, even when the command fails.
 */
using BrideDex.Aura.Instruments;
using MySql.Data.MySqlClient;
using System.Collections.Generic;
using System.Data;

namespace BrideDex.Wrapper.MySql
{
    public static class ExecuteQuery
    {
        internal static DataTable GetDataTable(Connection con, string query, Dictionary<string, object> parameters = null)
        {
            DataTable dt = new DataTable();
            MySqlConnection c = con.MySqlConnection;
            c.Open();
            try
            {
                MySqlCommand cmd = new MySqlCommand(query, c)
                {
                    CommandTimeout = Config.GetTimeOut()
                };
                if (parameters != null)
                {
                    foreach (KeyValuePair<string, object> kv in parameters)
                    {
                        cmd.Parameters.AddWithValue(kv.Key, kv.Value);
                    }
                }
                new MySqlDataAdapter(cmd).Fill(dt);
            }
            finally
            {
                con.Close();
            }
            return dt;
        }

        internal static void Execute(Connection con, string script)
        {
            MySqlConnection c = con.MySqlConnection;
            c.Open();
            try
            {
                new MySqlCommand(script, c) { CommandTimeout = Config.GetTimeOut() }.ExecuteNonQuery();
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Backquotes inside the name are doubled, so my`tbl becomes `my``tbl`; null is treated as
        /// an empty name.
        /// </summary>
        internal static string Quote(string name) => "`" + (name ?? string.Empty).Replace("`", "``") + "`";
    }
}
