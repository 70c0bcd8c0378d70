/*
 * Turns PostgreSQL credentials into a cached session token and turns that token back into wrapper
 * connection objects. GetToken checks the uid, proves the credentials by opening and closing a
 * connection, and stores the parameters in State under a fresh ShortGuid key. It returns that key
 * encrypted with the uid, and it caches the uid under the encrypted token plus "_UID".
 * GetTokenConnection reverses these two lookups, and every Get* factory builds its wrapper on a
 * new connection from it. Both State entries use Config.GetTSTimeOut, so a token stops resolving
 * once they leave the cache.
 */
using BackOffice.Service;
using BrideDex.Aura.Cache;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.PostgreSql;
using Newtonsoft.Json.Linq;
using System;
using EvviVio.Resources;

namespace BrideDex.Bridge.PostgreSql
{ 
    public class Connection
    {
        /// <summary>
        /// Resolves in two steps: the token finds the uid, then decrypting the token with that uid
        /// gives the ShortGuid key that holds the parameters. An unknown or expired token, or a
        /// missing parameter entry, ends in an exception carrying Messages.MSG_005 instead of a
        /// null return.
        /// </summary>
        public static BrideDex.Wrapper.PostgreSql.Connection GetTokenConnection(string token)
        {
            ConnectionParameters connectParams = null;
            string uid = State.Get(token + "_UID") as string;

            if (uid != null)
            {
                connectParams = State.Get(Encryption.Decrpyt(token, uid)) as ConnectionParameters;
            }

            if (connectParams == null)
            {
                throw new Exception(Messages.MSG_005);
            }

            return new BrideDex.Wrapper.PostgreSql.Connection(connectParams);
        }

        public static string GetToken(string server, long port, string userid, string database, string password, string uid)
        {
            Authentication.ValidateToken(uid, 4);

            // The password arrives encrypted with the uid and is stored decrypted. A null, empty
            // or whitespace database falls back to "postgres", and the port is formatted
            // culture-invariantly.
            ConnectionParameters cParams = new ConnectionParameters()
            {
                User = userid,
                Password = Encryption.Decrpyt(password, uid),
                Server = server,
                Port = port.ToString(System.Globalization.CultureInfo.InvariantCulture),
                Database = string.IsNullOrWhiteSpace(database) ? "postgres" : database
            };


            BrideDex.Wrapper.PostgreSql.Connection connection = new BrideDex.Wrapper.PostgreSql.Connection(cParams);
            // Opening here tests the credentials; if Open throws, nothing has been added to State
            // yet.
            connection.NpgsqlConnection.Open();

            ShortGuid sg = ShortGuid.NewGuid();
            State.Add(sg.Value, cParams, Config.GetTSTimeOut());
            string token = sg.Value;
            connection.Close();

            // The token handed out is the encrypted key, so the _UID entry must be keyed by that
            // encrypted form for GetTokenConnection to find it.
            if (!string.IsNullOrEmpty(token))
            {
                token = Encryption.Encrypt(token, uid);
                Aura.Cache.State.Add(token + "_UID", uid, Config.GetTSTimeOut());
            }

            return token;
        }

        /// <summary>
        /// Same flow as the overload above, except that the database is always "postgres".
        /// </summary>
        public static string GetToken(string server, long port, string userid, string password, string uid)
        {
            Authentication.ValidateToken(uid, 4);

            ConnectionParameters cParams = new ConnectionParameters()
            {
                User = userid,
                Password = Encryption.Decrpyt(password, uid),
                Server = server,
                Port = port.ToString(System.Globalization.CultureInfo.InvariantCulture),
                Database = "postgres"
            };


            BrideDex.Wrapper.PostgreSql.Connection connection = new BrideDex.Wrapper.PostgreSql.Connection(cParams);
            connection.NpgsqlConnection.Open();

            ShortGuid sg = ShortGuid.NewGuid();
            State.Add(sg.Value, cParams, Config.GetTSTimeOut());
            string token = sg.Value;
            connection.Close();

            if (!string.IsNullOrEmpty(token))
            {
                token = Encryption.Encrypt(token, uid);
                Aura.Cache.State.Add(token + "_UID", uid, Config.GetTSTimeOut());
            }

            return token;
        }

        public static BrideDex.Wrapper.PostgreSql.Database GetDatabase(string token)
        {
            return new BrideDex.Wrapper.PostgreSql.Database(GetTokenConnection(token));
        }

        public static BrideDex.Wrapper.PostgreSql.User GetUser(string token)
        {
            return new BrideDex.Wrapper.PostgreSql.User(GetTokenConnection(token));
        }

        public static BrideDex.Wrapper.PostgreSql.Function GetFunction(string token)
        {
            return new BrideDex.Wrapper.PostgreSql.Function(GetTokenConnection(token));
        }

        public static BrideDex.Wrapper.PostgreSql.Table GetTable(string token)
        {
            return new BrideDex.Wrapper.PostgreSql.Table(GetTokenConnection(token));
        }

        public static BrideDex.Wrapper.PostgreSql.View GetView(string token)
        {
            return new BrideDex.Wrapper.PostgreSql.View(GetTokenConnection(token));
        }
    }
}
