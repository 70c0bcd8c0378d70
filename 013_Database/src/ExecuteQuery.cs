/*
 * Runs one query against a Connection and returns its rows in a DataTable. The metadata classes
 * rely on it for all their reads. The connection is opened for the call, optionally switched to
 * another database, and closed in the finally block even when the query throws.
 */
using BrideDex.Aura.Instruments;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;

namespace BrideDex.Wrapper.PostgreSql
{
    public static class ExecuteQuery
    {
        internal static DataTable GetDataTable(this Connection con, string query, string database = null, Dictionary<string, object> parameters = null)
        {
            DataTable dt = new DataTable();

            var npgCon = con.NpgsqlConnection;
            // Npgsql's Open throws if the connection is already open. The finally block closes it
            // on every exit, so calls made one after another can reuse it.
            npgCon.Open();

            try
            {
                if (!string.IsNullOrEmpty(database))
                {
                    npgCon.ChangeDatabase(database);
                }

                NpgsqlCommand myCommand = new NpgsqlCommand(query, npgCon)
                {
                    CommandTimeout = Config.GetTimeOut(),
                };
                // All result columns are read as text, so values such as OIDs arrive as strings.
                myCommand.AllResultTypesAreUnknown = true;

                if (parameters != null)
                {
                    foreach (var kv in parameters)
                    {
                        // A uint value is bound as the PostgreSQL oid type. Other values get a
                        // type inferred from their CLR type.
                        if (kv.Value is uint)
                        {
                            myCommand.Parameters.AddWithValue(kv.Key, NpgsqlTypes.NpgsqlDbType.Oid, kv.Value);
                        }
                        else
                        {
                            myCommand.Parameters.AddWithValue(kv.Key, kv.Value);
                        }
                    }
                }

                NpgsqlDataAdapter da = new NpgsqlDataAdapter(myCommand);
                da.Fill(dt);
            }
            finally
            {
                try
                {
                    npgCon.Close();
                }
                catch (Exception)
                {
                }
            }

            return dt;
        }
    }
}
