/*
 * Runs one SQL statement and returns all of its rows as a DataTable. It opens the shared
 * connection, switches to the named database when one is given, and closes the connection in a
 * finally block so that a failed query still releases it.
 */
using BrideDex.Aura.Instruments;
using Npgsql;
using NpgsqlTypes;
using System.Collections.Generic;
using System.Data;

namespace BrideDex.Wrapper.PostgreSql
{
    public static class ExecuteQuery
    {

        internal static DataTable GetDataTable(Connection con, string query, string database = null, Dictionary<string, object> parameters = null)
        {
            DataTable dt = new DataTable();
            NpgsqlConnection c = con.NpgsqlConnection;
            // Open is called for every query, so the connection must be closed when this runs, and
            // one already opened through Connection.Open makes Npgsql throw here.
            c.Open();
            try
            {
                if (!string.IsNullOrEmpty(database))
                {
                    c.ChangeDatabase(database);
                }

                NpgsqlCommand cmd = new NpgsqlCommand(query, c)
                {
                    CommandTimeout = Config.GetTimeOut()
                };
                // With all result types unknown, Npgsql returns every column as text, so callers
                // receive string values rather than typed ones.
                cmd.AllResultTypesAreUnknown = true;
                if (parameters != null)
                {
                    foreach (KeyValuePair<string, object> kv in parameters)
                    {
                        // uint values are bound with the Oid type, and for any other value Npgsql
                        // infers the type from the CLR value.
                        if (kv.Value is uint)
                        {
                            cmd.Parameters.AddWithValue(kv.Key, NpgsqlDbType.Oid, kv.Value);
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue(kv.Key, kv.Value);
                        }
                    }
                }
                NpgsqlDataAdapter r = new NpgsqlDataAdapter(cmd);
                r.Fill(dt);
            }
            finally
            {
                try
                {
                    c.Close();
                }
                catch { }
            }
            return dt;
        }

    }
}
