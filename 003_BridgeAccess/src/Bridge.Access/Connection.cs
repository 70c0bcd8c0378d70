/*
 * Issues opaque tokens for Access database connections and turns them back into wrapper objects.
 * GetToken checks the credentials by opening a connection once, caches the parameters under a
 * fresh id, and returns that id encrypted with the caller's uid. The Get* factories all resolve a
 * token through GetTokenConnection, which reverses those two cache lookups.
 */
using BrideDex.Aura.Cache;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Access;
using System;
using EvviVio.Resources;

namespace BrideDex.Bridge.Access
{
    public class Connection
    {
        public static Wrapper.Access.Database GetDatabase(string token) => new Wrapper.Access.Database(GetTokenConnection(token));

        public static Wrapper.Access.Query GetQuery(string token) => new Wrapper.Access.Query(GetTokenConnection(token));

        public static Wrapper.Access.Relation GetRelation(string token) => new Wrapper.Access.Relation(GetTokenConnection(token));

        public static Wrapper.Access.Table GetTable(string token) => new Wrapper.Access.Table(GetTokenConnection(token));

        public static string GetToken(string database, string userid, string password, string dbpassword, string uid)
        {
            BackOffice.Service.Authentication.ValidateToken(uid, 8);
            ConnectionParameters cp = new ConnectionParameters()
            {
                User = userid,
                Password = Encryption.Decrpyt(password, uid),
                DatabasePassword = Encryption.Decrpyt(dbpassword, uid),
                Database = database
            };
            Wrapper.Access.Connection connection = new Wrapper.Access.Connection(cp);
            string tokenString = null;
            try
            {
                // Opening only proves that the credentials work. If it throws, finally closes the
                // connection, the exception leaves GetToken, and nothing is cached.
                connection.Open();
                
                var guidString = ShortGuid.NewGuid();
                // Both cache entries use the same timeout from Config, so the token stops working
                // once either entry expires.
                State.Add(guidString.Value, cp, Config.GetTSTimeOut());
                tokenString = guidString.Value;
            }
            finally
            {
                connection.Close();
            }
            if (!string.IsNullOrEmpty(tokenString))
            {
                // The caller gets the encrypted id. The uid is stored under that encrypted string
                // plus "_UID" because GetTokenConnection needs the uid before it can decrypt the
                // token.
                tokenString = Encryption.Encrypt(tokenString, uid);
                State.Add(tokenString + "_UID", uid, Config.GetTSTimeOut());
            }
            return tokenString;
        }

        public static Wrapper.Access.Connection GetTokenConnection(string token)
        {
            // There are two lookups: token plus "_UID" gives the uid, and Decrpyt(token, uid)
            // gives the cache key of the ConnectionParameters.
            string uid = State.Get(token + "_UID") as string;
            Wrapper.Access.Connection tokenConnection = null;
            if (uid != null)
            {
                if (State.Get(Encryption.Decrpyt(token, uid)) is ConnectionParameters cp) tokenConnection = new Wrapper.Access.Connection(cp);
            }
            // An unknown or expired token throws here, and so does a token that decrypts to a key
            // with no parameters. Each successful call builds a new Connection object.
            if (tokenConnection == null) throw new Exception(Messages.MSG_005);
            return tokenConnection;
        }
    }
}
