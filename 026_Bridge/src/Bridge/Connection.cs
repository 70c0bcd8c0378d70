/*
 * Issues and redeems opaque tokens that stand for MongoDB connection parameters kept in State,
 * then uses them for database listings and raw commands. GetToken checks the caller's uid, stores
 * the parameters under a new ShortGuid, and returns that guid encrypted with the uid. It also
 * records the uid under the token plus "_UID". GetTokenConnection reverses this: it finds the uid
 * by token, decrypts the token back to the guid key, and builds a connection. Database and Script
 * resolve the token on every call, so each needs a token from GetToken that is still present in
 * State.
 */
using BackOffice.Service;
using BrideDex.Aura.Cache;
using AuthenticationSystem = BrideDex.Aura.Enumeration.AuthenticationSystem;
using BrideDex.Aura.Instruments;
using BrideDex.Aura.Response;
using BrideDex.Wrapper.MongoDB;
using MongoDB.Bson;
using System;
using System.Data;
using Messages = EvviVio.Resources.Messages;

namespace BrideDex.Bridge.MongoDB {
    public class Connection {
        public static Wrapper.MongoDB.Connection GetTokenConnection(string token)
        {
            // The uid stored when the token was issued is the decryption key; if no entry exists,
            // connection stays null.
            string uid = State.Get(token + "_UID") as string;
            Wrapper.MongoDB.Connection connection = null;
            if (uid != null)
            {
                ConnectionParameters parameters = State.Get(Encryption.Decrpyt(token, uid)) as ConnectionParameters;
                if (parameters != null)
                {
                    connection = new Wrapper.MongoDB.Connection(parameters);
                }
            }
            // An unknown token and missing parameters both end here with MSG_005, so callers never
            // receive a null connection.
            if (connection == null)
            {
                throw (new Exception(Messages.MSG_005));
            }
            return connection;
        }
        public static string GetToken(string url, string userid, string password, string cluster, string uid)
        {
            Authentication.ValidateToken(uid, (int)AuthenticationSystem.SITE);
            // The password arrives encrypted with the same uid and is decrypted before it is
            // stored, so State holds the decrypted password.
            ConnectionParameters parameters = new Wrapper.MongoDB.ConnectionParameters()
            {
                User = userid,
                Password = Encryption.Decrpyt(password, uid),
                ServerUrl = url,
                Cluster = cluster
            };
            Wrapper.MongoDB.Connection conn = new Wrapper.MongoDB.Connection(parameters);

            ShortGuid shortGuid = ShortGuid.NewGuid();
            // Parameters are keyed by the raw guid and only the encrypted form goes to the caller,
            // so a token resolves only by decrypting it with its uid.
            State.Add(shortGuid.Value, parameters, Config.GetTSTimeOut());
            string retVal = shortGuid.Value;
            if (!String.IsNullOrEmpty(retVal))
            {
                retVal = Encryption.Encrypt(retVal, uid);
                // This entry is keyed by the encrypted token, which is the value
                // GetTokenConnection later receives.
                State.Add(retVal + "_UID", uid, Config.GetTSTimeOut());
            }
            return retVal;
        }
        public static Wrapper.MongoDB.Database GetDatabase(string token)
        {
            return new Wrapper.MongoDB.Database(GetTokenConnection(token));
        }
    }
    public static class Database
    {
        public static System.Data.DataTable Databases(string token)
        {
            return Connection.GetDatabase(token).Databases();
        }
        public static System.Data.DataTable Collections(string token, string dbName)
        {
            return Connection.GetDatabase(token).Collections(dbName);
        }
        public static System.Data.DataTable Users(string token, string dbName)
        {
            return Connection.GetDatabase(token).Users(dbName);
        }
        public static System.Data.DataTable Browse(string token, string dbName, string collName)
        {
            return Connection.GetDatabase(token).Browse(dbName, collName);
        }
        public static System.Data.DataTable Indexes(string token, string dbName, string collName)
        {
            return Connection.GetDatabase(token).Indexes(dbName, collName);
        }
    }
    public class Script
    {
        /// <summary>
        /// Sends qry as a database command to dbName and returns the reply as formatted JSON in
        /// Message; Result is always an empty DataSet.
        /// </summary>
        public static MatrixDataSet Execute(string token, string qry, string nonquery, string dbName)
        {
          
            string message = string.Empty;
            DataSet rDS = new DataSet();
            try
            {
                var conn = Connection.GetTokenConnection(token);
                
                // The inner catch covers command and formatting errors, and the outer one covers
                // token lookup, so every error becomes text in Message instead of an exception.
                try
                {                   
                    message = Converter.FormatJson((conn.MongoClient.GetDatabase(dbName).RunCommand<BsonDocument>( qry ).ToJson()));                    
                }
                catch (Exception ex)
                {
                    message += ex.Message;
                }
            }
            catch (Exception ex)
            {
                message += ex.Message;
            }
            return new MatrixDataSet() { Result = rDS, Message = message };
        }
    }
}
