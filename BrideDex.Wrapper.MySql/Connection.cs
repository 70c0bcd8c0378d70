/*
 * Wraps one MySqlConnection built from ConnectionParameters, after the server has been passed to
 * Config.CheckDataSourceAllowed. The connection string is built once, in the constructor, so later
 * changes to Parameters do not reach it. Open and Close are the calls ExecuteQuery makes around
 * each command.
 */
using BrideDex.Aura.Instruments;
using MySql.Data.MySqlClient;

namespace BrideDex.Wrapper.MySql
{
    public class Connection
    {
        public Connection(ConnectionParameters connectionParameters)
        {
            Config.CheckDataSourceAllowed(connectionParameters.Server);
            Parameters = connectionParameters;
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder
            {
                Server = Parameters.Server,
                Port = uint.Parse(Parameters.Port),
                UserID = Parameters.User,
                Password = Parameters.Password
            };
            // The client's character set, else the one the Bridge server is configured with.
            string charSet = string.IsNullOrEmpty(Parameters.CharSet) ? Aura.Instruments.Bridge.Config.Load().MySqlCharSet : Parameters.CharSet;
            if (!string.IsNullOrEmpty(charSet))
            {
                builder.CharacterSet = charSet;
            }
            MySqlConnection = new MySqlConnection(builder.ToString());
        }
        public MySqlConnection MySqlConnection { get; set; }
        public ConnectionParameters Parameters { get; set; }

        public void Close()
        {
            try
            {
                MySqlConnection.Close();
            }
            catch { }
        }
        public void Open()
        {
            MySqlConnection.Open();
        }
    }
}
