using System.Linq;
using BrideDex.Aura.Instruments;
using EvviVio.Resources;
using Newtonsoft.Json.Linq;
using Npgsql;
using Xunit;
using static BackEnd.Tests.BridgeClient;

namespace BackEnd.Tests
{
    /// <summary>Against the PostgreSQL server tests/services.sh starts on 127.0.0.1:5433.</summary>
    [Collection("Bridge")]
    public class PostgreSqlTests
    {
        private const string Bridge = "BrideDex.Bridge.PostgreSql.{0}, BrideDex.Bridge.PostgreSql";
        private const string Db = "bridgetest";
        /// <summary>
        /// The database is built once per class, as in MySqlTests.
        /// </summary>
        private static readonly object Made = MakeDatabase();

        private static object MakeDatabase()
        {
            using (var admin = new NpgsqlConnection("Host=127.0.0.1;Port=5433;Username=bridge;Password=bridge;Database=postgres"))
            {
                admin.Open();
                // WITH (FORCE) ends any open sessions on the database so the drop cannot fail.
                // DROP and CREATE DATABASE each run alone, because neither may run inside the
                // implicit transaction of a multi-statement command.
                new NpgsqlCommand($"DROP DATABASE IF EXISTS {Db} WITH (FORCE)", admin).ExecuteNonQuery();
                new NpgsqlCommand($"CREATE DATABASE {Db}", admin).ExecuteNonQuery();
            }
            // The objects must be created inside the new database, so this opens a second
            // connection to it.
            using (var db = new NpgsqlConnection($"Host=127.0.0.1;Port=5433;Username=bridge;Password=bridge;Database={Db}"))
            {
                db.Open();
                new NpgsqlCommand(@"
CREATE SCHEMA shop;
CREATE SEQUENCE shop.order_seq INCREMENT 5;
CREATE DOMAIN shop.positive AS integer CONSTRAINT positive_check CHECK (VALUE > 0);
CREATE TABLE shop.customer (id integer PRIMARY KEY, name varchar(40) NOT NULL);
CREATE TABLE shop.orders (id integer CONSTRAINT orders_pk PRIMARY KEY, customer_id integer CONSTRAINT orders_customer_fk REFERENCES shop.customer (id), qty shop.positive, created timestamp);
CREATE INDEX orders_qty_idx ON shop.orders (qty);
CREATE VIEW shop.customer_orders AS SELECT c.name, o.qty FROM shop.customer c JOIN shop.orders o ON o.customer_id = c.id;
CREATE FUNCTION shop.add_qty(a integer, b integer) RETURNS integer LANGUAGE sql AS 'SELECT a + b';
CREATE FUNCTION shop.touch() RETURNS trigger LANGUAGE plpgsql AS $$BEGIN NEW.created := now(); RETURN NEW; END$$;
CREATE TRIGGER orders_touch BEFORE INSERT ON shop.orders FOR EACH ROW EXECUTE FUNCTION shop.touch();
CREATE RULE customer_keep AS ON DELETE TO shop.customer DO INSTEAD NOTHING;
INSERT INTO shop.customer VALUES (1, 'Ana'), (2, 'Rui');
INSERT INTO shop.orders (id, customer_id, qty) VALUES (10, 1, 3);", db).ExecuteNonQuery();
            }
            return true;
        }

        private static string Token()
        {
            var uid = SignIn();
            return (string)Value(string.Format(Bridge, "Connection"), "GetToken", "127.0.0.1", 5433, "bridge", Db, Encryption.Encrypt("bridge", uid), uid);
        }

        private static JArray Rows(string type, string method, params object[] parameters) =>
            (JArray)Value(string.Format(Bridge, type), method, parameters);

        [Fact]
        public void GetTokenSignsInWithTheEncryptedPassword()
        {
            Assert.NotNull(Made);
            var uid = SignIn();
            var connection = string.Format(Bridge, "Connection");
            var token = (string)Value(connection, "GetToken", "127.0.0.1", 5433, "bridge", Encryption.Encrypt("bridge", uid), uid);
            Assert.Contains(Db, Column(Rows("Database", "Databases", token), "datname"));
            // The Schemas call uses its own fresh token.
            Assert.Contains("shop", Column(Rows("Database", "Schemas", Token(), Db), "schema_name"));

            Assert.Contains("password authentication failed", (string)Call(connection, "GetToken", "127.0.0.1", 5433, "bridge", Encryption.Encrypt("wrong", uid), uid)["Message"]);
            // A uid that no sign-in answered is refused with MSG_005.
            Assert.Contains(Messages.MSG_005, (string)Call(connection, "GetToken", "127.0.0.1", 5433, "bridge", "x", "never-issued")["Message"]);
            Assert.Contains(Messages.MSG_005, (string)Call(string.Format(Bridge, "Database"), "Databases", "never-issued")["Message"]);
        }

        [Fact]
        public void BrowseAnswersTheObjectsTheServerHolds()
        {
            Assert.NotNull(Made);
            var token = Token();
            Assert.Contains("orders_touch", Column(Rows("Database", "Triggers", token, Db, "shop"), "trigger_name"));
            Assert.Contains("orders_qty_idx", Column(Rows("Database", "Indexes", token, Db, "shop"), "indexname"));
            Assert.Equal(new[] { "qty" }, Column(Rows("Database", "IndexColumns", token, Db, "orders_qty_idx", "orders"), "column_name"));
            var sequence = Rows("Database", "Sequences", token, Db, "shop").Single();
            Assert.Equal("order_seq", (string)sequence["sequence_name"]);
            Assert.Equal("5", (string)sequence["increment"]);
            // next_value is 1 even though the increment is 5, because nextval was never called.
            Assert.Equal("1", (string)Rows("Database", "Sequences", token, Db, "shop").Single()["next_value"]);
            Assert.Equal("positive", (string)Rows("Database", "Domains", token, Db, "shop").Single()["domain_name"]);
            Assert.Equal("positive_check", (string)Rows("Database", "DomainConstraints", token, Db, "positive", "shop").Single()["constraint_name"]);

            // Catalog order is not fixed, so names are sorted before comparing.
            Assert.Equal(new[] { "customer", "orders" }, Column(Rows("Table", "Tables", token, Db, "shop"), "table_name").OrderBy(n => n));
            var columns = Rows("Table", "Columns", token, Db, "customer", "shop");
            Assert.Equal(new[] { "id", "name" }, Column(columns, "column_name").OrderBy(n => n));
            Assert.Equal("40", (string)columns.Single(c => (string)c["column_name"] == "name")["character_maximum_length"]);
            // PostgreSQL backs the primary key with an index named after the constraint,
            // orders_pk.
            Assert.Equal(new[] { "orders_pk", "orders_qty_idx" }, Column(Rows("Table", "Indexes", token, Db, "orders", "shop"), "indexname").OrderBy(n => n));
            Assert.Equal(new[] { "id" }, Column(Rows("Table", "IndexColumns", token, Db, "orders_pk", "orders"), "column_name"));
            Assert.Contains("FOREIGN KEY", Column(Rows("Table", "Constraints", token, Db, "orders", "shop"), "constraint_type"));
            var foreignKey = Rows("Table", "ConstraintColumns", token, Db, "orders_customer_fk", "orders").Single();
            Assert.Equal("customer_id", (string)foreignKey["column_name"]);
            Assert.Equal("customer", (string)foreignKey["referenced_table"]);
            Assert.Equal("INSERT", (string)Rows("Table", "Triggers", token, Db, "orders", "shop").Single()["event_manipulation"]);
            Assert.Equal("customer_keep", (string)Rows("Table", "Rules", token, Db, "customer", "shop").Single()["rulename"]);

            Assert.Equal("customer_orders", (string)Rows("View", "Views", token, Db, "shop").Single()["table_name"]);
            Assert.Equal(new[] { "name", "qty" }, Column(Rows("View", "Columns", token, Db, "customer_orders", "shop"), "column_name").OrderBy(n => n));
            // Arguments are looked up by specific_name, which tells overloads that share one
            // routine_name apart.
            var specific = (string)Rows("Function", "Functions", token, Db, "shop").Single(f => (string)f["routine_name"] == "add_qty")["specific_name"];
            var arguments = Rows("Function", "Arguments", token, Db, specific, "shop");
            Assert.Equal(new[] { "a", "b" }, Column(arguments, "parameter_name"));
            Assert.Equal("integer", (string)arguments[0]["data_type"]);
            Assert.Contains("bridge", Column(Rows("User", "GetAllUsers", token), "usename"));
        }

        [Fact]
        public void ScriptAnswersTheDefinitionsOfTablesViewsAndFunctions()
        {
            Assert.NotNull(Made);
            var token = Token();
            // Script takes its object names as a JSON array.
            var table = (string)Rows("Database", "Script", token, Db, new JArray("customer"), "shop", "TABLE").Single()["text"];
            Assert.Contains("CREATE TABLE", table);
            // The table script shows varchar(40) as character varying(40).
            Assert.Contains("name character varying(40) NOT NULL", table);
            Assert.Contains("JOIN shop.orders", (string)Rows("Database", "Script", token, Db, new JArray("customer_orders"), "shop", "VIEW").Single()["text"]);
            Assert.Contains("SELECT a + b", (string)Rows("Database", "Script", token, Db, new JArray("add_qty"), "shop", "FUNCTION").Single()["text"]);
        }

        [Fact]
        public void ExecuteAnswersRowsAffectedRowsAndServerErrors()
        {
            Assert.NotNull(Made);
            var token = Token();
            var script = string.Format(Bridge, "Script");
            var query = Value(script, "Execute", token, "SELECT name FROM shop.customer ORDER BY id", "N", Db);
            Assert.Equal("Ana", (string)query["Result"]["Table"][0]["name"]);
            Assert.Contains("2 rows returned", (string)query["Message"]);
            Assert.Contains("1 rows affected", (string)Value(script, "Execute", token, "UPDATE shop.customer SET name = 'Rui' WHERE id = 2", "S", Db)["Message"]);
            Assert.Contains("syntax error", (string)Value(script, "Execute", token, "SELEC nothing", "N", Db)["Message"]);

            var browse = Value(string.Format(Bridge, "Table"), "Browse", token, Db, "orders", "shop");
            // qty is 3 as inserted; the trigger sets only created.
            Assert.Equal(3, (int)browse["Result"]["orders"][0]["qty"]);
        }
    }
}
