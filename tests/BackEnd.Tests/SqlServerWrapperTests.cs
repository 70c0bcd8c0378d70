using System;
using System.Data.SqlClient;
using BrideDex.Aura.Enumeration;
using BrideDex.Wrapper.Sql;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>The SQL Server wrapper's own rules; no SQL Server runs here.</summary>
    public class SqlServerWrapperTests
    {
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

            var windows = new Connection(new ConnectionParameters { DataSource = Absent, User = @"CORP\ana", Password = "pw", Authentication = Authentication.Windows });
            builder = new SqlConnectionStringBuilder(windows.SqlConnection.ConnectionString);
            Assert.True(builder.IntegratedSecurity);
            Assert.Equal("", builder.UserID);
            Assert.Equal("CORP", windows.Parameters.Domain);
            Assert.Equal("ana", windows.Parameters.DomainUser);
        }

        [Fact]
        public void OpeningAConnectionToAnAbsentServerFailsWithSqlClientsNetworkError()
        {
            var connection = new Connection(new ConnectionParameters { DataSource = Absent, User = "sa", Password = "pw", Authentication = Authentication.Credential });
            var error = Assert.Throws<SqlException>(() => connection.Open());
            Assert.Matches("network-related|Snix_Connect", error.Message);
        }

        [Fact]
        public void RoleMapsSecurableClassNamesToTheNumbersItsPermissionSwitchUses()
        {
            var role = new Role(new SqlConnection($"Data Source={Absent};User ID=sa;Password=pw"), "shop");
            Assert.Equal((int)Objectclassvalues.Table, role.GetObjectClassValues("Table"));
            Assert.Equal((int)Objectclassvalues.View, role.GetObjectClassValues("View"));
            Assert.Equal((int)Objectclassvalues.Applicationrole, role.GetObjectClassValues("ApplicationRole"));
            Assert.Equal((int)Objectclassvalues.Storedprocudre, role.GetObjectClassValues("StoredProcedure"));
            Assert.Equal((int)Objectclassvalues.Assymetrickey, role.GetObjectClassValues("AsymmetricKey"));
            Assert.Equal(0, role.GetObjectClassValues("Unknown"));
            Assert.Equal("shop", role.DatabaseName);
        }
    }
}
