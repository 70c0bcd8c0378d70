/*
 * Wraps an Npgsql connection built from a ConnectionParameters object. The constructor checks the
 * server with Config.CheckDataSourceAllowed, turns the parameters into a connection string, and
 * keeps both objects. The GetDataTable extension later opens and closes the wrapped connection
 * around each query.
 */
using BrideDex.Aura.Instruments;
using Npgsql;
using System;

namespace BrideDex.Wrapper.PostgreSql
{
    public class Connection
    {
        public Connection(ConnectionParameters connectionParameters)
        {
            Config.CheckDataSourceAllowed(connectionParameters.Server);
            Parameters = connectionParameters;
            var builder = new NpgsqlConnectionStringBuilder
            {
                Host = Parameters.Server,
                Port = int.Parse(Parameters.Port),
                Username = Parameters.User,
                Password = Parameters.Password,
                Database = Parameters.Database,
            };
            NpgsqlConnection = new NpgsqlConnection(builder.ToString());
        }

        public NpgsqlConnection NpgsqlConnection { get; set; }

        public ConnectionParameters Parameters { get; set; }

        public void Close()
        {
            // Any exception from closing is discarded, so Close does not throw to its caller.
            try
            {
                NpgsqlConnection.Close();
            }
            catch (Exception)
            {
            }
        }

        public void Open()
        {
            NpgsqlConnection.Open();
        }
    }
}
