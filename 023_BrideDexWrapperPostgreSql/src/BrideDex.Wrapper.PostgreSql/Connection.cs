/*
 * Wraps one Npgsql connection built from a ConnectionParameters instance. The query classes share
 * this connection through ExecuteQuery, which opens and closes it around each query and switches
 * database when asked. Server is passed to Config.CheckDataSourceAllowed before anything else is
 * set.
 */
using BrideDex.Aura.Instruments;
using Npgsql;

namespace BrideDex.Wrapper.PostgreSql
{
    public class Connection
    {
        public Connection(ConnectionParameters connectionParameters)
        {
            Config.CheckDataSourceAllowed(connectionParameters.Server);
            Parameters = connectionParameters;
            // The initial database is always postgres, and each query picks its own target
            // database later through ChangeDatabase. A non-numeric Port makes int.Parse throw a
            // FormatException here.
            NpgsqlConnectionStringBuilder npgsqlbuilder = new NpgsqlConnectionStringBuilder
            {
                Host = Parameters.Server,
                Port = int.Parse(Parameters.Port),
                Username = Parameters.User,
                Password = Parameters.Password,
                Database = "postgres"
            };
            this.NpgsqlConnection = new NpgsqlConnection(npgsqlbuilder.ToString());
            
        }
        public NpgsqlConnection NpgsqlConnection { get; set; }
        public ConnectionParameters Parameters { get; set; }

        public void Close() {
            try
            {
                NpgsqlConnection.Close();
            }
            catch { }
        }
        public void Open() {
            NpgsqlConnection.Open();
        }

        
    }
}
