/*
 * Turns DB2 login details into an opaque session token and turns that token back into connection
 * objects. GetToken checks the credentials by opening a connection and caches the
 * ConnectionParameters in State under a fresh short GUID. It returns that GUID encrypted with the
 * caller's uid, and also stores token+"_UID" so the uid can be recovered later. GetTokenConnection
 * reverses both lookups, and each Get* factory wraps the new, unopened connection in a catalog
 * wrapper. Both State entries use Config.GetTSTimeOut().
 */
using BackOffice.Service;
using BrideDex.Aura.Cache;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.DB2;
using EvviVio.Resources;
using System;

namespace BrideDex.Bridge.DB2
{
    public class Connection
    {
        /// <summary>
        /// Looks up the uid first because it is needed to decrypt the token back into the State
        /// key. If either lookup misses, as with an unknown or expired token, this throws with
        /// Messages.MSG_005 instead of returning null.
        /// </summary>
        public static Wrapper.DB2.Connection GetTokenConnection(string token)
        {
            string uid = State.Get(token + "_UID") as string;
            Wrapper.DB2.Connection connection = null;

            if (uid != null)
            {
                ConnectionParameters parameters = State.Get(Encryption.Decrpyt(token, uid)) as ConnectionParameters;
                if (parameters != null)
                {
                    connection = new Wrapper.DB2.Connection(parameters);
                }
            }

            if (connection == null)
                throw new Exception(Messages.MSG_005);
            return connection;
        }

        public static string GetToken(string server, long port, string database, string userid, string password, string uid)
        {
            Authentication.ValidateToken(uid, 5);
            ConnectionParameters parameters = new ConnectionParameters()
            {
                User = userid,
                Password = Encryption.Decrpyt(password, uid),
                Server = server,
                Port = port.ToString(System.Globalization.CultureInfo.InvariantCulture),
                Database = database
            };

            Wrapper.DB2.Connection connection = new Wrapper.DB2.Connection(parameters);
            // Opening here checks the credentials; if it throws, nothing has been stored yet and
            // no token is issued.
            connection.DB2Connection.Open();
            ShortGuid shrtid = ShortGuid.NewGuid();
            State.Add(shrtid.Value, parameters, Config.GetTSTimeOut());
            string token = shrtid.Value;
            connection.Close();
            // Only a non-empty key is encrypted and given its uid entry, which is the key
            // GetTokenConnection later passes to Encryption.Decrpyt.
            if (!string.IsNullOrEmpty(token))
            {
                token = Encryption.Encrypt(token, uid);
                State.Add(token + "_UID", uid, Config.GetTSTimeOut());
            }
            return token;
        }

        public static Wrapper.DB2.Database GetDatabase(string token)
        {
            return new Wrapper.DB2.Database(GetTokenConnection(token));
        }

        public static Wrapper.DB2.Function GetFunction(string token)
        {
            return new Wrapper.DB2.Function(GetTokenConnection(token));
        }

        public static Wrapper.DB2.Procedure GetProcedure(string token)
        {
            return new Wrapper.DB2.Procedure(GetTokenConnection(token));
        }

        public static Wrapper.DB2.Table GetTable(string token)
        {
            return new Wrapper.DB2.Table(GetTokenConnection(token));
        }

        public static Wrapper.DB2.Type GetType(string token)
        {
            return new Wrapper.DB2.Type(GetTokenConnection(token));
        }

        public static Wrapper.DB2.View GetView(string token)
        {
            return new Wrapper.DB2.View(GetTokenConnection(token));
        }
    }
}
