/*
 * Turns login details into an encrypted session token, and turns a token back into a new SQL
 * connection and the object wrappers built on it. GetToken checks the caller's uid, decrypts the
 * password with it and proves the credentials by opening a connection. It then stores the
 * parameters in State under a new short GUID, and stores the uid under the encrypted GUID plus
 * "_UID", both with the configured timeout. GetTokenConnection walks back through the same two
 * entries: token+"_UID" gives the uid, decrypting the token with that uid gives the GUID, and the
 * GUID gives the parameters. Every Get* factory goes through GetTokenConnection, so each call
 * builds a new connection object and fails the same way when the token's entries are not in State.
 */
using System;
using BrideDex.Aura.Cache;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;

namespace BrideDex.Bridge.Sql
{
    public class Connection
    {
        private const String VALIDATE_KEY = "ValidateDeviceId";

        /// <summary>
        /// Needs both State entries written by GetToken. A token whose "_UID" entry is missing, or
        /// whose decrypted key holds no ConnectionParameters, throws an Exception carrying MSG_005.
        /// </summary>
        public static Wrapper.Sql.Connection GetTokenConnection(String token)
        {
            Wrapper.Sql.Connection connection = null;
            // The uid is the key that decrypts the token, so it must be found first. The as-cast
            // yields null when the entry is absent or holds something other than a String.
            String uid = State.Get(token + "_UID") as String;

            if (uid != null)
            {
                // Decrypting the token with its uid recovers the GUID key under which GetToken
                // stored the parameters.
                ConnectionParameters parameters = State.Get(Encryption.Decrpyt(token, uid)) as ConnectionParameters;
                if (parameters != null)
                {
                    // A new wrapper is built from the stored parameters on every call; this method
                    // does not call Open on it.
                    connection = new Wrapper.Sql.Connection(parameters);
                }
            }

            if (connection == null)
            {
                // The same exception is thrown for a missing uid and for missing parameters, so
                // callers cannot tell the two apart by its message.
                throw new Exception(EvviVio.Resources.Messages.MSG_005);
            }

            return connection;
        }

        /// <summary>
        /// The same uid must be used later with the returned token, because it both decrypts the
        /// incoming password and encrypts the key that is returned.
        /// </summary>
        public static String GetToken(String datasource, String userid, String password, String windowsAuthentication, String uid)
        {
            // This check runs ahead of any decryption or connection attempt.
            BackOffice.Service.Authentication.ValidateToken(uid, 2);

            ConnectionParameters parameters = new ConnectionParameters();
            parameters.User = userid;
            // The password arrives encrypted with uid and is decrypted here, so the parameters
            // saved in State hold the decrypted value.
            parameters.Password = Encryption.Decrpyt(password, uid);
            parameters.DataSource = datasource;
            // Only the exact string "S" selects Windows authentication. Any other value, including
            // null or "s", selects SQL Server authentication.
            if (windowsAuthentication == "S")
            {
                parameters.Authentication = Aura.Enumeration.Authentication.WindowsAuthentication;
                if (parameters.User.Contains(@"\"))
                {
                    string[] user = parameters.User.Split('\\');
                    parameters.Domain = user[0];
                    parameters.DomainUser = user[1];
                }
            }
            else
            {
                parameters.Authentication = Aura.Enumeration.Authentication.SqlServerAuthentication;
            }

            Wrapper.Sql.Connection sqlConnection = new Wrapper.Sql.Connection(parameters);
            // Opening the connection proves the credentials. If it throws, the exception
            // propagates before anything has been added to State.
            sqlConnection.SqlConnection.Open();

            ShortGuid guid = ShortGuid.NewGuid();
            // The parameters are keyed by the plain GUID value, which is never returned; only its
            // encrypted form leaves this method.
            State.Add(guid.Value, parameters, Config.GetTSTimeOut());
            string token = guid.Value;
            sqlConnection.Close();

            // Only a non-empty key is encrypted and given a matching uid entry.
            if (!String.IsNullOrEmpty(token))
            {
                token = Encryption.Encrypt(token, uid);
                // This uid entry, keyed by the encrypted token plus "_UID", is the first thing
                // GetTokenConnection reads.
                State.Add(token + "_UID", uid, Config.GetTSTimeOut());
            }

            return token;
        }
        /// <summary>
        /// The factories from here down share one shape: resolve the token to a new connection,
        /// then hand its SqlConnection to a new wrapper of the named kind. None of them reuses a
        /// connection from an earlier call.
        /// </summary>
        public static Wrapper.Sql.Database GetDatabase(String token)
        {
            return new Wrapper.Sql.Database(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.Table GetTable(String token)
        {
            return new Wrapper.Sql.Table(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.View GetView(String token)
        {
            return new Wrapper.Sql.View(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.Synonym GetSynonym(String token)
        {
            return new Wrapper.Sql.Synonym(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.StoredProcedure GetStoredProcedure(String token)
        {
            return new Wrapper.Sql.StoredProcedure(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.Function GetFunction(String token)
        {
            return new Wrapper.Sql.Function(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.Trigger GetDatabaseTrigger(String token)
        {
            return new Wrapper.Sql.Trigger(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.Assemblies GetAssembly(String token)
        {
            return new Wrapper.Sql.Assemblies(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.Types GetTypes(String token)
        {
            return new Wrapper.Sql.Types(GetTokenConnection(token).SqlConnection);
        }
        public static Wrapper.Sql.Rule GetRule(String token)
        {
            return new Wrapper.Sql.Rule(GetTokenConnection(token).SqlConnection);
        }
        public static Wrapper.Sql.Default GetDefault(String token)
        {
            return new Wrapper.Sql.Default(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.SqlLogs GetSqlLogs(String token)
        {
            return new Wrapper.Sql.SqlLogs(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.Login GetLogin(String token)
        {
            return new Wrapper.Sql.Login(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.Credential GetCredentials(String token)
        {
            return new Wrapper.Sql.Credential(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.ServerRole GetServerRole(String token)
        {
            return new Wrapper.Sql.ServerRole(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.CryptographicProvider GetCryptographicProviders(String token)
        {
            return new Wrapper.Sql.CryptographicProvider(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.Audit GetAudits(String token)
        {
            return new Wrapper.Sql.Audit(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.ServerAuditSpecification GetServerAuditSpecification(String token)
        {
            return new Wrapper.Sql.ServerAuditSpecification(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.User GetUser(String token)
        {
            return new Wrapper.Sql.User(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.Role GetRole(String token)
        {
            return new Wrapper.Sql.Role(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.Schema GetSchema(String token)
        {
            return new Wrapper.Sql.Schema(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.AsymmetricKeys GetAsymmetricKeys(String token)
        {
            return new Wrapper.Sql.AsymmetricKeys(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.SymmetricKeys GetSymmetricKeys(String token)
        {
            return new Wrapper.Sql.SymmetricKeys(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.Certificates GetCertificates(String token)
        {
            return new Wrapper.Sql.Certificates(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.DatabaseAuditSpecification GetDatabaseAuditSpecification(String token)
        {
            return new Wrapper.Sql.DatabaseAuditSpecification(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.BackupDevice GetBackupDevice(String token)
        {
            return new Wrapper.Sql.BackupDevice(GetTokenConnection(token).SqlConnection);
        }

        /// <summary>
        /// Every static member of Agent resolves its token through this factory.
        /// </summary>
        public static Wrapper.Sql.SQLServerAgent GetAgent(string token)
        {
            return new Wrapper.Sql.SQLServerAgent(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.Alerts GetAlert(string token)
        {
            return new Wrapper.Sql.Alerts(GetTokenConnection(token).SqlConnection);
        }
    }
}
