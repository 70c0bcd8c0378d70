using System.Collections.Generic;
using BrideDex.Aura.Enumeration;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Oracle.Model;
using BrideDex.Wrapper.Oracle.Utilities;
using EvviVio.Resources;
using Xunit;
using static BackEnd.Tests.BridgeClient;

namespace BackEnd.Tests
{
    /// <summary>The Oracle and DB2 parts' own rules; neither server runs here.</summary>
    [Collection("Bridge")]
    public class OracleDb2Tests
    {
        [Fact]
        public void GetTokenOverHttpReachesTheClientLibrariesConnect()
        {
            var uid = SignIn();
            // Nothing listens on port 1, so an ORA- error shows the call reached the Oracle client
            // library's connect.
            var oracle = Call("BrideDex.Bridge.Oracle.Connection, BrideDex.Bridge.Oracle", "GetToken", "127.0.0.1:1/XE", "scott", Encryption.Encrypt("tiger", uid), "N", uid);
            Assert.False((bool)oracle["Success"]);
            Assert.Contains("ORA-", (string)oracle["Message"]);
            // The same check for DB2: the error comes from the DB2 client.
            var db2 = Call("BrideDex.Bridge.DB2.Connection, BrideDex.Bridge.DB2", "GetToken", "127.0.0.1", 1, "SAMPLE", "db2inst1", Encryption.Encrypt("pw", uid), uid);
            Assert.False((bool)db2["Success"]);
            Assert.Contains("db2", (string)db2["Message"]);
            Assert.Contains(Messages.MSG_005, (string)Call("BrideDex.Bridge.Oracle.Table, BrideDex.Bridge.Oracle", "Tables", "never-issued", "SCOTT")["Message"]);
            Assert.Contains(Messages.MSG_005, (string)Call("BrideDex.Bridge.DB2.Database, BrideDex.Bridge.DB2", "Schemas", "never-issued")["Message"]);
        }

        [Fact]
        public void OracleWrapperBuildsItsConnectionString()
        {
            var oracle = new BrideDex.Wrapper.Oracle.Connection(new BrideDex.Wrapper.Oracle.ConnectionParameters
            {
                DataSource = "db:1521/XE", User = "scott", Password = "tiger", Authentication = Authentication.Database
            });
            // The connection string is parsed with DbConnectionStringBuilder, whose keys ignore
            // case and order.
            var parsed = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = oracle.OracleConnection.ConnectionString };
            Assert.Equal("db:1521/XE", parsed["Data Source"]);
            Assert.Equal("scott", parsed["User Id"]);
            Assert.Equal("tiger", parsed["Password"]);
            var windows = new BrideDex.Wrapper.Oracle.Connection(new BrideDex.Wrapper.Oracle.ConnectionParameters
            {
                DataSource = "db/XE", User = @"CORP\ana", Domain = "CORP", DomainUser = "ana", Password = "pw", Authentication = Authentication.Windows
            });
            // Under Windows authentication the user is "/", which is Oracle's OS authentication.
            // The string is compared upper-cased.
            Assert.Contains("USER ID=/", windows.OracleConnection.ConnectionString.ToUpperInvariant());
        }

        [Fact]
        public void OracleTableScripterTurnsColumnsIntoDdl()
        {
            var columns = new List<Column>
            {
                new Column { Name = "ID", Type = "NUMBER", Precision = 10, Scale = 0, IsPrimaryKey = true },
                new Column { Name = "NAME", Type = "VARCHAR2", MaxLength = 40, IsNullable = true, Default = "'x'" }
            };
            var create = TableScripter.Create("ITEM", "SCOTT", columns);
            Assert.Contains("CREATE TABLE SCOTT.ITEM", create);
            Assert.Contains("ID NUMBER(10,0) NOT NULL", create);
            // On a nullable column, DEFAULT is written before NULL.
            Assert.Contains("NAME VARCHAR2(40) DEFAULT 'x' NULL", create);
            Assert.Contains("CONSTRAINT ITEM_PK PRIMARY KEY (ID) ENABLE", create);
            // A VARCHAR2 without MaxLength throws.
            Assert.Throws<System.Exception>(() => TableScripter.Create("BAD", "SCOTT", new List<Column> { new Column { Name = "N", Type = "VARCHAR2" } }));

            var existing = new List<Column>
            {
                new Column { Name = "ID", Type = "NUMBER", Precision = 10, IsPrimaryKey = true },
                new Column { Name = "NAME", Type = "VARCHAR2", MaxLength = 40, IsNullable = true },
                new Column { Name = "OLD", Type = "DATE", IsNullable = true }
            };
            var changed = new List<Column>
            {
                new Column { Name = "ID", OldName = "ID", Type = "NUMBER", Precision = 10, IsPrimaryKey = true },
                new Column { Name = "TITLE", OldName = "NAME", Type = "VARCHAR2", MaxLength = 80, IsNullable = true },
                new Column { Name = "PRICE", Type = "NUMBER", Precision = 8, Scale = 2, IsNullable = true }
            };
            // Alter compares old and new columns. A column missing from the new list (OLD) is
            // dropped, and one without OldName (PRICE) is added. A changed name is renamed and
            // then modified under its new name. An unchanged primary key writes no key clause.
            var alter = TableScripter.Alter("ITEM", "SCOTT", existing, changed, null);
            Assert.Contains("DROP COLUMN OLD;", alter);
            Assert.Contains("ADD (PRICE NUMBER(8,2) NULL);", alter);
            Assert.Contains("RENAME COLUMN NAME TO TITLE;", alter);
            Assert.Contains("MODIFY (TITLE VARCHAR2(80));", alter);
            Assert.DoesNotContain("PRIMARY KEY", alter);
        }
    }
}
