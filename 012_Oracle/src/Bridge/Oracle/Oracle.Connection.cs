/*
 * Turns Oracle login details into an expiring opaque token and later rebuilds a wrapper connection
 * from that token. GetToken caches the connection parameters under a new ShortGuid value, encrypts
 * that value with the caller's uid to form the token, and caches the uid under the token plus
 * "_UID". GetTokenConnection walks that chain backwards. Every Get* factory wraps a fresh
 * connection from GetTokenConnection in one wrapper type, so all of them need a token from
 * GetToken whose cache entries have not yet expired.
 */
using BrideDex.Aura.Cache;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Oracle;
using System;

namespace BrideDex.Bridge.Oracle
{
    public class Connection
    {
        /// <summary>
        /// Needs both cache entries written by GetToken. If either the uid entry or the parameters
        /// entry is missing, for example after expiry, this throws with MSG_005 instead of
        /// returning null. The connection is only constructed here; Script.Execute calls Open on it
        /// itself.
        /// </summary>
        public static BrideDex.Wrapper.Oracle.Connection GetTokenConnection(string token)
        {
            string uid = State.Get(key: String.Concat(token, "_UID")) as string;
            BrideDex.Wrapper.Oracle.Connection connection = null;

            if (uid != null)
            {
                BrideDex.Wrapper.Oracle.ConnectionParameters connectionParameters = State.Get(
                    key: Encryption.Decrpyt(strValue: token, token: uid)) as BrideDex.Wrapper.Oracle.ConnectionParameters;

                if (connectionParameters != null)
                {
                    connection = new BrideDex.Wrapper.Oracle.Connection(connectionParameters);
                }
            }

            if (connection == null)
            {
                throw new Exception(EvviVio.Resources.Messages.MSG_005);
            }

            return connection;
        }

        /// <summary>
        /// The password arrives encrypted with uid and is decrypted before use. A
        /// windowsAuthentication value of "S" selects Windows authentication; any other value, null
        /// included, selects database authentication. The string returned is the encrypted cache
        /// key, not the plain guid.
        /// </summary>
        public static string
            GetToken(string datasource, string userid, string password, string windowsAuthentication, string uid)
        {
            BackOffice.Service.Authentication.ValidateToken(token: uid, type: 3);
            BrideDex.Wrapper.Oracle.ConnectionParameters parameters = new BrideDex.Wrapper.Oracle.ConnectionParameters()
            {
                User = userid,
                Password = Encryption.Decrpyt(strValue: password, token: uid),
                DataSource = datasource
            };

            if (windowsAuthentication == "S")
            {
                parameters.Authentication = BrideDex.Aura.Enumeration.Authentication.Windows;
                if (parameters.User.Contains("\\"))
                {
                    string[] auth = parameters.User.Split('\\');
                    parameters.Domain = auth[0];
                    parameters.DomainUser = auth[1];
                }
            }
            else
            {
                parameters.Authentication = BrideDex.Aura.Enumeration.Authentication.Database;
            }

            BrideDex.Wrapper.Oracle.Connection connection = new BrideDex.Wrapper.Oracle.Connection(connectionParameters: parameters);
            // Opening first proves the credentials work: if Open throws, nothing is cached and no
            // token is issued.
            connection.Open();
            ShortGuid guid = ShortGuid.NewGuid();
            State.Add(key: guid.Value, value: parameters, expiration: Config.GetTSTimeOut());
            string response = guid.Value;
            connection.Close();

            if (!String.IsNullOrEmpty(value: response))
            {
                response = Encryption.Encrypt(strValue: response, token: uid);
                // This entry is keyed by the encrypted token that callers hold, so
                // GetTokenConnection can find the decryption key from the token alone. It uses the
                // same timeout as the parameters entry.
                State.Add(key: String.Concat(response, "_UID"), value: uid, expiration: Config.GetTSTimeOut());
            }

            return response;
        }

        /// <summary>
        /// Each factory builds a new connection through GetTokenConnection on every call, so an
        /// unknown or expired token throws here before any wrapper object exists.
        /// </summary>
        public static BrideDex.Wrapper.Oracle.User GetUser(string token)
        {
            return new BrideDex.Wrapper.Oracle.User(connection: GetTokenConnection(token: token));
        }

        public static BrideDex.Wrapper.Oracle.Database GetDatabase(string token)
        {
            return new BrideDex.Wrapper.Oracle.Database(connection: GetTokenConnection(token: token));
        }

        public static BrideDex.Wrapper.Oracle.Function GetFunction(string token)
        {
            return new BrideDex.Wrapper.Oracle.Function(connection: GetTokenConnection(token: token));
        }

        public static BrideDex.Wrapper.Oracle.Package GetPackage(string token)
        {
            return new BrideDex.Wrapper.Oracle.Package(connection: GetTokenConnection(token: token));
        }

        public static BrideDex.Wrapper.Oracle.Procedure GetProcedure(string token)
        {
            return new BrideDex.Wrapper.Oracle.Procedure(connection: GetTokenConnection(token: token));
        }

        public static BrideDex.Wrapper.Oracle.Table GetTable(string token)
        {
            return new BrideDex.Wrapper.Oracle.Table(connection: GetTokenConnection(token: token));
        }

        public static BrideDex.Wrapper.Oracle.View GetView(string token)
        {
            return new BrideDex.Wrapper.Oracle.View(connection: GetTokenConnection(token: token));
        }
    }
}
