using BackOffice.Service;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.MySql;
using System.Globalization;
using EvviVio.Resources;

namespace BrideDex.Bridge.MySql
{
    /// <summary>
    /// class for the managing connections
    /// </summary>
    public class Connection
    {

        #region Token DB Connection

        /// <summary>
        /// method for getting a connection for the specified token
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public static BrideDex.Wrapper.MySql.Connection GetTokenConnection(string token)
        {
            // GetToken stores the uid in the cache under token + "_UID". If that entry is missing
            // or has expired, uid is null and the method throws below.
            string uid = BrideDex.Aura.Cache.State.Get(token + "_UID") as string;
            BrideDex.Wrapper.MySql.Connection connection = null;
            if (uid != null)
            {
                // Decrypting the token with its uid gives back the short guid key under which
                // GetToken cached the connection parameters.
                BrideDex.Wrapper.MySql.ConnectionParameters csa = BrideDex.Aura.Cache.State.Get(Encryption.Decrpyt(token, uid)) as BrideDex.Wrapper.MySql.ConnectionParameters;
                if (csa != null)
                {
                    // Each call builds a new wrapper connection from the cached parameters.
                    connection = new BrideDex.Wrapper.MySql.Connection(csa);
                }
            }
            // A missing uid and a missing parameter entry both end here, so callers never receive
            // null.
            if (connection == null)
            {
                throw new System.Exception(EvviVio.Resources.Messages.MSG_005);
            }
            return connection;
        }


        /// <summary>
        /// method for getting the token
        /// </summary>
        /// <param name="server"></param>
        /// <param name="port"></param>
        /// <param name="userid"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static string GetToken(string server, long port, string userid, string charset, string password, string uid)
        {
            // The uid is validated before any connection is attempted.
            Authentication.ValidateToken(uid, 1);
            BrideDex.Wrapper.MySql.ConnectionParameters connectionString = new BrideDex.Wrapper.MySql.ConnectionParameters
            {
                User = userid,
                Password = BrideDex.Aura.Instruments.Encryption.Decrpyt(password, uid),
                Server = server,
                Port = port.ToString(CultureInfo.InvariantCulture),
                CharSet = charset
            };

            BrideDex.Wrapper.MySql.Connection connection = new BrideDex.Wrapper.MySql.Connection(connectionString);
            // Opening the connection first tests the parameters. If Open throws, nothing is cached
            // and no token is issued.
            connection.MySqlConnection.Open();

            BrideDex.Aura.Instruments.ShortGuid guid = BrideDex.Aura.Instruments.ShortGuid.NewGuid();
            // The parameters, including the decrypted password, are keyed by the raw guid. They
            // use the same timeout as the uid entry below, so both expire together.
            BrideDex.Aura.Cache.State.Add(guid.Value, connectionString, BrideDex.Aura.Instruments.Config.GetTSTimeOut());

            string temporaryToken = guid.Value;
            connection.Close();

            // If the guid value were empty, it would be returned unencrypted with no uid entry,
            // and GetTokenConnection would reject it.
            if (System.String.IsNullOrEmpty(temporaryToken) == false)
            {
                // Only the encrypted guid leaves this method. GetTokenConnection reverses this
                // with the same uid to find the parameters.
                temporaryToken = BrideDex.Aura.Instruments.Encryption.Encrypt(temporaryToken, uid);
                BrideDex.Aura.Cache.State.Add(temporaryToken + "_UID", uid, BrideDex.Aura.Instruments.Config.GetTSTimeOut());
            }
            return temporaryToken;
        }

        /// <summary>
        /// method for getting a database object based on token
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public static BrideDex.Wrapper.MySql.Database GetDatabase(string token)
        {
            // An unknown or expired token throws here, before any wrapper object is built.
            BrideDex.Wrapper.MySql.Connection connection = Connection.GetTokenConnection(token);
            return new BrideDex.Wrapper.MySql.Database(connection);
        }

        /// <summary>
        /// method for getting a table object based on token
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public static BrideDex.Wrapper.MySql.Table GetTable(string token)
        {
            BrideDex.Wrapper.MySql.Connection connection = Connection.GetTokenConnection(token);
            return new BrideDex.Wrapper.MySql.Table(connection);
        }

        /// <summary>
        /// method for getting a view object based on token
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public static BrideDex.Wrapper.MySql.View GetView(string token)
        {
            BrideDex.Wrapper.MySql.Connection connection = Connection.GetTokenConnection(token);
            return new BrideDex.Wrapper.MySql.View(connection);
        }

        /// <summary>
        /// method for getting a procedure object based on token
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public static BrideDex.Wrapper.MySql.Procedure GetProcedure(string token)
        {
            BrideDex.Wrapper.MySql.Connection connection = Connection.GetTokenConnection(token);
            return new BrideDex.Wrapper.MySql.Procedure(connection);
        }

        /// <summary>
        /// method for getting a function object based on token
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public static BrideDex.Wrapper.MySql.Function GetFunction(string token)
        {
            BrideDex.Wrapper.MySql.Connection connection = Connection.GetTokenConnection(token);
            return new BrideDex.Wrapper.MySql.Function(connection);
        }

        /// <summary>
        /// method for getting a user object based on token
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public static BrideDex.Wrapper.MySql.User GetUser(string token)
        {
            BrideDex.Wrapper.MySql.Connection connection = Connection.GetTokenConnection(token);
            return new BrideDex.Wrapper.MySql.User(connection);
        }

        #endregion
    }
}
