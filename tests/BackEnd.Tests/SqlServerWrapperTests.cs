using System;
using System.Data.SqlClient;
using BrideDex.Aura.Enumeration;
using BrideDex.Wrapper.Sql;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>The SQL Server part's own rules; no SQL Server runs here.</summary>
    [Collection("Bridge")]
    public class SqlServerWrapperTests
    {
        /// <summary>
        /// A freshly signed-in uid encrypts the password, so the call gets past the token checks
        /// and into SqlClient. Its failure message is then SqlClient's own connect error.
        /// </summary>
        [Fact]
        public void GetTokenOverHttpReachesSqlClientsConnectError()
        {
            var uid = BridgeClient.SignIn();
            var connection = "BrideDex.Bridge.Sql.Connection, BrideDex.Bridge.Sql";
            var response = BridgeClient.Call(connection, "GetToken", Absent, "sa", BrideDex.Aura.Instruments.Encryption.Encrypt("pw", uid), "N", uid);
            Assert.False((bool)response["Success"]);
            Assert.Matches("network-related|Snix_Connect", (string)response["Message"]);
            // A uid that was never issued is refused with MSG_005 before any connection is tried.
            Assert.Contains(EvviVio.Resources.Messages.MSG_005, (string)BridgeClient.Call(connection, "GetToken", Absent, "sa", "pw", "N", "never-issued")["Message"]);
        }

        [Fact]
        public void EveryBridgeTypeResolvesAndRefusesATokenNeverIssued()
        {
            var calls = new[]
            {
                new object[] { "Table", "GetUserTables", "t", "db" }, new object[] { "Views", "GetUserViews", "t", "db" },
                new object[] { "Schema", "GetSecuritySchemas", "t", "db" }, new object[] { "Rule", "GetRules", "t", "db" },
                new object[] { "Certificates", "GetCertificates", "t", "db" }, new object[] { "Login", "GetLogin", "t" },
                new object[] { "ServerRole", "GetServerRole", "t" }, new object[] { "BackupDevice", "GetBackupDevice", "t" },
                new object[] { "Agent", "GetAlerts", "t" }, new object[] { "Table", "DropTable", "t", "x", "dbo", "db", "S" }
            };
            foreach (var call in calls)
            {
                // Drop the type and method names; whatever follows is passed as the method's
                // parameters.
                var parameters = new object[call.Length - 2];
                System.Array.Copy(call, 2, parameters, 0, parameters.Length);
                // "t" was never issued, so every method refuses with MSG_005. That reply also
                // shows the type and method names resolved.
                var response = BridgeClient.Call($"BrideDex.Bridge.Sql.{call[0]}, BrideDex.Bridge.Sql", (string)call[1], parameters);
                Assert.Contains(EvviVio.Resources.Messages.MSG_005, (string)response["Message"]);
            }
        }

        /// <summary>
        /// No SQL Server answers at this data source, so any Open fails with SqlClient's network
        /// error.
        /// </summary>
        private const string Absent = "127.0.0.1,1";

        [Fact]
        public void ConnectionSignsInWithCredentialsOrAsAWindowsUser()
        {
            var credential = new Connection(new ConnectionParameters { DataSource = Absent, User = "sa", Password = "pw", Authentication = Authentication.Credential });
            var builder = new SqlConnectionStringBuilder(credential.SqlConnection.ConnectionString);
            Assert.Equal(Absent, builder.DataSource);
            Assert.Equal("sa", builder.UserID);
            Assert.Equal("pw", builder.Password);
            Assert.False(builder.IntegratedSecurity);

            // With Windows authentication, User and Password stay out of the connection string:
            // integrated security is on and the user ID is empty.
            var windows = new Connection(new ConnectionParameters { DataSource = Absent, User = @"CORP\ana", Domain = "CORP", DomainUser = "ana", Password = "pw", Authentication = Authentication.Windows });
            builder = new SqlConnectionStringBuilder(windows.SqlConnection.ConnectionString);
            Assert.True(builder.IntegratedSecurity);
            Assert.Equal("", builder.UserID);
        }

        [Fact]
        public void OpeningAConnectionToAnAbsentServerFailsWithSqlClientsNetworkError()
        {
            var connection = new Connection(new ConnectionParameters { DataSource = Absent, User = "sa", Password = "pw", Authentication = Authentication.Credential });
            // Open lets the SqlException through instead of returning a flag.
            var error = Assert.Throws<SqlException>(() => connection.Open());
            Assert.Matches("network-related|Snix_Connect", error.Message);
        }

        [Fact]
        public void RoleMapsSecurableClassNamesToTheNumbersItsPermissionSwitchUses()
        {
            // Building a Role never opens its connection, so an unreachable server is fine here.
            var role = new Role(new SqlConnection($"Data Source={Absent};User ID=sa;Password=pw"), "shop");
            Assert.Equal((int)Objectclassvalues.Table, role.GetObjectClassValues("Table"));
            Assert.Equal((int)Objectclassvalues.View, role.GetObjectClassValues("View"));
            Assert.Equal((int)Objectclassvalues.Applicationrole, role.GetObjectClassValues("ApplicationRole"));
            Assert.Equal((int)Objectclassvalues.Storedprocudre, role.GetObjectClassValues("StoredProcedure"));
            Assert.Equal((int)Objectclassvalues.Assymetrickey, role.GetObjectClassValues("AsymmetricKey"));
            // A class name the switch does not know maps to 0.
            Assert.Equal(0, role.GetObjectClassValues("Unknown"));
            Assert.Equal("shop", role.DatabaseName);
            // A null database name falls back to master.
            Assert.Equal("master", new Role(new SqlConnection($"Data Source={Absent};User ID=sa;Password=pw"), null).DatabaseName);
            // The parse ignores case. "table" must name a member equal in value to Tables, and
            // "DataBaseRoles" one equal to DatabaseRole.
            Assert.Equal(DatabaseObjects.Tables, (DatabaseObjects)System.Enum.Parse(typeof(DatabaseObjects), "table", true));
            Assert.Equal(DatabaseObjects.DatabaseRole, (DatabaseObjects)System.Enum.Parse(typeof(DatabaseObjects), "DataBaseRoles", true));
        }
    }
}
