using System;
using BrideDex.Aura.Cache;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;

namespace BrideDex.Bridge.Sql
{
    public class Connection
    {
        private const String VALIDATE_KEY = "ValidateDeviceId";

        public static Wrapper.Sql.Connection GetTokenConnection(String token)
        {
            Wrapper.Sql.Connection connection = null;
            String uid = State.Get(token + "_UID") as String;

            if (uid != null)
            {
                ConnectionParameters parameters = State.Get(Encryption.Decrpyt(token, uid)) as ConnectionParameters;
                if (parameters != null)
                {
                    connection = new Wrapper.Sql.Connection(parameters);
                }
            }

            if (connection == null)
            {
                throw new Exception(EvviVio.Resources.Messages.MSG_005);
            }

            return connection;
        }

        public static String GetToken(String datasource, String userid, String password, String windowsAuthentication, String uid)
        {
            BackOffice.Service.Authentication.ValidateToken(uid, 2);

            ConnectionParameters parameters = new ConnectionParameters();
            parameters.User = userid;
            parameters.Password = Encryption.Decrpyt(password, uid);
            parameters.DataSource = datasource;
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
            sqlConnection.SqlConnection.Open();

            ShortGuid guid = ShortGuid.NewGuid();
            State.Add(guid.Value, parameters, Config.GetTSTimeOut());
            string token = guid.Value;
            sqlConnection.Close();

            if (!String.IsNullOrEmpty(token))
            {
                token = Encryption.Encrypt(token, uid);
                State.Add(token + "_UID", uid, Config.GetTSTimeOut());
            }

            return token;
        }
        public static Wrapper.Sql.Database GetDatabase(String token)
        {
            return new Wrapper.Sql.Database(GetTokenConnection(token).SqlConnection);
        }

        public static Table GetTable(String token)
        {
            return new Table(GetTokenConnection(token).SqlConnection);
        }

        public static View GetView(String token)
        {
            return new View(GetTokenConnection(token).SqlConnection);
        }

        public static Synonym GetSynonym(String token)
        {
            return new Synonym(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.StoredProcedure GetStoredProcedure(String token)
        {
            return new Wrapper.Sql.StoredProcedure(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.Function GetFunction(String token)
        {
            return new Wrapper.Sql.Function(GetTokenConnection(token).SqlConnection);
        }

        public static Trigger GetDatabaseTrigger(String token)
        {
            return new Trigger(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.Assemblies GetAssembly(String token)
        {
            return new Wrapper.Sql.Assemblies(GetTokenConnection(token).SqlConnection);
        }

        public static Types GetTypes(String token)
        {
            return new Types(GetTokenConnection(token).SqlConnection);
        }
        public static Wrapper.Sql.Rule GetRule(String token)
        {
            return new Wrapper.Sql.Rule(GetTokenConnection(token).SqlConnection);
        }
        public static Wrapper.Sql.Default GetDefault(String token)
        {
            return new Wrapper.Sql.Default(GetTokenConnection(token).SqlConnection);
        }

        public static SqlLogs GetSqlLogs(String token)
        {
            return new SqlLogs(GetTokenConnection(token).SqlConnection);
        }

        public static Login GetLogin(String token)
        {
            return new Login(GetTokenConnection(token).SqlConnection);
        }

        public static Credential GetCredentials(String token)
        {
            return new Credential(GetTokenConnection(token).SqlConnection);
        }

        public static ServerRole GetServerRole(String token)
        {
            return new ServerRole(GetTokenConnection(token).SqlConnection);
        }

        public static CryptographicProvider GetCryptographicProviders(String token)
        {
            return new CryptographicProvider(GetTokenConnection(token).SqlConnection);
        }

        public static Audit GetAudits(String token)
        {
            return new Audit(GetTokenConnection(token).SqlConnection);
        }

        public static ServerAuditSpecification GetServerAuditSpecification(String token)
        {
            return new ServerAuditSpecification(GetTokenConnection(token).SqlConnection);
        }

        public static User GetUser(String token)
        {
            return new User(GetTokenConnection(token).SqlConnection);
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

        public static BackupDevice GetBackupDevice(String token)
        {
            return new BackupDevice(GetTokenConnection(token).SqlConnection);
        }

        public static SQLServerAgent GetAgent(string token)
        {
            return new SQLServerAgent(GetTokenConnection(token).SqlConnection);
        }

        public static Wrapper.Sql.Alerts GetAlert(string token)
        {
            return new Wrapper.Sql.Alerts(GetTokenConnection(token).SqlConnection);
        }
    }
}
