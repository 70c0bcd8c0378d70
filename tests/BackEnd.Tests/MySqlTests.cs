/*
 * Runs the MySQL bridge against a live MariaDB server and checks its answers from the outside. A
 * one-time script builds a test database holding one of each object kind: two tables linked by a
 * foreign key, an index, a trigger, a view, a procedure, a function, an extra user and a few rows.
 * Each test signs in through BridgeClient, gets a connection token, and passes that token to every
 * bridge type it calls by name. The tests read browse lists, SHOW CREATE style scripts, table
 * create and alter results, query results and server errors.
 */
using System.Linq;
using BrideDex.Aura.Instruments;
using MySql.Data.MySqlClient;
using Newtonsoft.Json.Linq;
using Xunit;
using static BackEnd.Tests.BridgeClient;

namespace BackEnd.Tests
{
    /// <summary>Against the MariaDB server tests/services.sh starts on 127.0.0.1:3307.</summary>
    [Collection("Bridge")]
    public class MySqlTests
    {
        /// <summary>
        /// Filled with a bridge type name such as "Table", this gives the assembly-qualified name
        /// "BrideDex.Bridge.MySql.Table, BrideDex.Bridge.MySql", which is how every call below
        /// picks its target.
        /// </summary>
        private const string Bridge = "BrideDex.Bridge.MySql.{0}, BrideDex.Bridge.MySql";
        private const string Db = "bridgetest";
        /// <summary>
        /// A static readonly initializer runs no later than the first read of the field, so each
        /// test reads Made first to make sure the database exists before it talks to the bridge.
        /// </summary>
        private static readonly object Made = MakeDatabase();

        private static object MakeDatabase()
        {
            // No database is named in the connection string because the script below drops and
            // recreates it, then selects it with USE.
            using (var db = new MySqlConnection("Server=127.0.0.1;Port=3307;User ID=bridge;Password=bridge"))
            {
                db.Open();
                // All statements go in one command; each trigger, procedure and function body is a
                // single statement, so no DELIMITER change is needed. The trigger raises any qty
                // below 1 to 1, and the seed order's qty of 3 is kept as is.
                new MySqlCommand($@"
DROP DATABASE IF EXISTS {Db}; CREATE DATABASE {Db}; USE {Db};
CREATE TABLE customer (id INT PRIMARY KEY, name VARCHAR(40) NOT NULL);
CREATE TABLE orders (id INT AUTO_INCREMENT PRIMARY KEY, customer_id INT, qty INT,
  CONSTRAINT orders_customer_fk FOREIGN KEY (customer_id) REFERENCES customer (id), INDEX orders_qty_idx (qty));
CREATE TRIGGER orders_check BEFORE INSERT ON orders FOR EACH ROW SET NEW.qty = GREATEST(NEW.qty, 1);
CREATE VIEW customer_orders AS SELECT c.name, o.qty FROM customer c JOIN orders o ON o.customer_id = c.id;
CREATE PROCEDURE add_order(IN p_customer INT, IN p_qty INT) INSERT INTO orders (customer_id, qty) VALUES (p_customer, p_qty);
CREATE FUNCTION twice(p_value INT) RETURNS INT DETERMINISTIC RETURN p_value * 2;
DROP USER IF EXISTS 'reader'@'%'; CREATE USER 'reader'@'%' IDENTIFIED BY 'reader';
INSERT INTO customer VALUES (1, 'Ana'), (2, 'Rui'); INSERT INTO orders (customer_id, qty) VALUES (1, 3);", db).ExecuteNonQuery();
            }
            // The value only needs to be non-null for the tests' Assert.NotNull(Made) to pass.
            return true;
        }

        private static string Token()
        {
            var uid = SignIn();
            // The password is passed through Encryption.Encrypt with the signed-in uid, and the
            // same uid goes along as the last argument. The fourth argument is empty here; the
            // refusal test passes "utf8mb4" there.
            return (string)Value(string.Format(Bridge, "Connection"), "GetToken", "127.0.0.1", 3307, "bridge", "", Encryption.Encrypt("bridge", uid), uid);
        }

        /// <summary>
        /// The cast assumes the bridge method answers an array of row objects; Column then picks
        /// one field from each row.
        /// </summary>
        private static JArray Rows(string type, string method, params object[] parameters) =>
            (JArray)Value(string.Format(Bridge, type), method, parameters);

        /// <summary>A table definition as a client sends it: a Response.Table of the Columns' headers.</summary>
        private static JObject Definition(params object[][] rows)
        {
            // The header order fixes the meaning of each cell index in a row: 0 is the name, 6 is
            // EXTRA, 7 is IS_PRIMARYKEY, 8 is OldName and 9 is the default. The row { "id", "int",
            // null, 10, ... } becomes Column 0 = "id", Column 1 = "int", Column 2 = null, Column 3
            // = 10.
            var headers = new[] { "COLUMN_NAME", "DATA_TYPE", "CHARACTER_MAXIMUM_LENGTH", "NUMERIC_PRECISION", "NUMERIC_SCALE", "IS_NULLABLE", "EXTRA", "IS_PRIMARYKEY", "OldName", "COLUMN_DEFAULT" };
            return new JObject(
                new JProperty("Columns", new JArray(headers.Select((h, i) => new JObject(new JProperty("Name", h), new JProperty("Order", i))))),
                new JProperty("Rows", new JArray(rows.Select((r, o) => new JObject(new JProperty("Order", o),
                    new JProperty("Columns", new JArray(r.Select((v, i) => new JObject(new JProperty("Column", i), new JProperty("Value", v))))))))));
        }

        [Fact]
        public void GetTokenSignsInAndRefusesAWrongPassword()
        {
            Assert.NotNull(Made);
            var uid = SignIn();
            Assert.Contains(Db, Column(Rows("Database", "Databases", Token()), "Database"));
            // The refusal comes back as a Message on the response from Call instead of as a thrown
            // exception.
            Assert.Contains("Access denied", (string)Call(string.Format(Bridge, "Connection"), "GetToken", "127.0.0.1", 3307, "bridge", "utf8mb4", Encryption.Encrypt("wrong", uid), uid)["Message"]);
        }

        [Fact]
        public void BrowseAnswersTheObjectsMade()
        {
            Assert.NotNull(Made);
            var token = Token();
            // Single holds because the script creates only one trigger.
            Assert.Equal("orders_check", (string)Rows("Database", "Triggers", token, Db).Single()["TRIGGER_NAME"]);
            Assert.Contains("orders_qty_idx", Column(Rows("Database", "Indexes", token, Db), "INDEX_NAME"));
            Assert.Equal(new[] { "qty" }, Column(Rows("Database", "IndexColumns", token, "orders_qty_idx", "orders", Db), "COLUMN_NAME"));
            Assert.Equal(new[] { "customer", "orders" }, Column(Rows("Table", "Tables", token, Db), "TABLE_NAME"));
            Assert.Contains("orders_qty_idx", Column(Rows("Table", "Indexes", token, "orders", Db), "INDEX_NAME"));
            // The server names a primary key index PRIMARY, and orders' key is only id.
            Assert.Equal(new[] { "id" }, Column(Rows("Table", "IndexColumns", token, "PRIMARY", "orders", Db), "COLUMN_NAME"));
            Assert.Contains("FOREIGN KEY", Column(Rows("Table", "Constraints", token, "orders", Db), "CONSTRAINT_TYPE"));
            Assert.Equal("customer", (string)Rows("Table", "ConstraintColumns", token, "orders_customer_fk", "orders", Db).Single()["REFERENCED_TABLE_NAME"]);
            var columns = Rows("Table", "Columns", token, "orders", Db);
            // OldName repeats each column's current name, so rows read back here have the same
            // shape Definition sends for an alter.
            Assert.Equal(new[] { "id", "customer_id", "qty" }, Column(columns, "OldName"));
            Assert.Equal(new[] { "YES", "NO", "NO" }, Column(columns, "IS_PRIMARYKEY"));
            Assert.Equal("auto_increment", (string)columns[0]["EXTRA"]);
            Assert.Equal("INSERT", (string)Rows("Table", "Triggers", token, "orders", Db).Single()["EVENT_MANIPULATION"]);
            var dataTypes = Call(string.Format(Bridge, "Table"), "DataTypes", token)["Rows"].Select(t => (string)t).ToList();
            Assert.Contains("varchar", dataTypes);
            // The type list is expected to leave out enum.
            Assert.DoesNotContain("enum", dataTypes);
            Assert.Equal("customer_orders", (string)Rows("View", "Views", token, Db).Single()["TABLE_NAME"]);
            Assert.Equal(new[] { "name", "qty" }, Column(Rows("View", "Columns", token, "customer_orders", Db), "COLUMN_NAME"));
            Assert.Equal("add_order", (string)Rows("Procedure", "Procedures", token, Db).Single()["ROUTINE_NAME"]);
            Assert.Equal(new[] { "p_customer", "p_qty" }, Column(Rows("Procedure", "Arguments", token, "add_order", Db), "PARAMETER_NAME"));
            Assert.Equal("twice", (string)Rows("Function", "Functions", token, Db).Single()["ROUTINE_NAME"]);
            Assert.Equal(new[] { "p_value" }, Column(Rows("Function", "Arguments", token, "twice", Db), "PARAMETER_NAME"));
            Assert.Contains("reader", Column(Rows("User", "GetAllUsers", token), "User"));
        }

        [Fact]
        public void ScriptAnswersTheServersDefinitions()
        {
            Assert.NotNull(Made);
            var token = Token();
            // Script takes the object name, the database and a kind, and answers the row of the
            // matching SHOW CREATE statement, whose column holding the text differs by kind.
            Assert.Contains("CONSTRAINT `orders_customer_fk` FOREIGN KEY", (string)Rows("Database", "Script", token, "orders", Db, "TABLE").Single()["Create Table"]);
            // The text is lowercased so the check does not depend on how the server spells the
            // join keyword in the stored view.
            Assert.Contains("join", ((string)Rows("Database", "Script", token, "customer_orders", Db, "VIEW").Single()["Create View"]).ToLowerInvariant());
            Assert.Contains("p_value * 2", (string)Rows("Database", "Script", token, "twice", Db, "FUNCTION").Single()["Create Function"]);
            Assert.Contains("INSERT INTO orders", (string)Rows("Database", "Script", token, "add_order", Db, "PROCEDURE").Single()["Create Procedure"]);
            Assert.Contains("GREATEST", (string)Rows("Database", "Script", token, "orders_check", Db, "TRIGGER").Single()["SQL Original Statement"]);
        }

        [Fact]
        public void CreateAndAlterTableFromTheColumnsAClientSends()
        {
            Assert.NotNull(Made);
            var token = Token();
            var table = string.Format(Bridge, "Table");
            // The table is dropped first so the test can run again on a database it has already
            // changed.
            Call(string.Format(Bridge, "Script"), "Execute", token, "DROP TABLE IF EXISTS item", "S", Db);
            // A null OldName marks a new column. The label row gives length 20 and a default that
            // is already SQL-quoted.
            var created = (string)Value(table, "CreateTable", token, "item", Db, Definition(
                new object[] { "id", "int", null, 10, 0, "NO", "auto_increment", "YES", null, null },
                new object[] { "label", "varchar", 20, null, null, "YES", "", "NO", null, "'none'" }));
            Assert.Contains("PRIMARY KEY (`id`)", created);
            Assert.Contains("item", Column(Rows("Table", "Tables", token, Db), "TABLE_NAME"));

            // The title row carries OldName "label", which turns the change into a rename with a
            // new length and NOT NULL. The price row has a null OldName, so it is added as a new
            // column.
            var altered = (string)Value(table, "AlterTable", token, "item", Db, Definition(
                new object[] { "id", "int", null, 10, 0, "NO", "auto_increment", "YES", "id", null },
                new object[] { "title", "varchar", 60, null, null, "NO", "", "NO", "label", null },
                new object[] { "price", "decimal", null, 8, 2, "YES", "", "NO", null, null }));
            Assert.Contains("CHANGE COLUMN `label` `title` VARCHAR(60) NOT NULL", altered);
            var columns = Rows("Table", "Columns", token, "item", Db);
            Assert.Equal(new[] { "id", "title", "price" }, Column(columns, "COLUMN_NAME"));
            Assert.Equal("60", (string)columns[1]["CHARACTER_MAXIMUM_LENGTH"]);
            // Every row now keeps its old name. Price's default is sent as the literal "NULL", and
            // the test expects an empty script back.
            Assert.Equal("", (string)Value(table, "AlterTable", token, "item", Db, Definition(
                new object[] { "id", "int", null, 10, 0, "NO", "auto_increment", "YES", "id", null },
                new object[] { "title", "varchar", 60, null, null, "NO", "", "NO", "title", null },
                new object[] { "price", "decimal", null, 8, 2, "YES", "", "NO", "price", "NULL" })));
            // A varchar with no length is refused with a message instead of a thrown exception.
            Assert.Contains("length is invalid", (string)Call(table, "CreateTable", token, "bad", Db, Definition(
                new object[] { "name", "varchar", null, null, null, "YES", "", "NO", null, null }))["Message"]);
        }

        [Fact]
        public void ExecuteAndBrowseAnswerRowsMessagesAndServerErrors()
        {
            Assert.NotNull(Made);
            var token = Token();
            var script = string.Format(Bridge, "Script");
            var query = Value(script, "Execute", token, "SELECT name FROM customer ORDER BY id", "N", Db);
            Assert.Equal("Ana", (string)query["Result"]["Table"][0]["name"]);
            // Two rows match because the script seeds two customers.
            Assert.Contains("2 rows returned", (string)query["Message"]);
            // The update writes the name the row already has, so other tests still read the same
            // data.
            Assert.Contains("1 rows affected", (string)Value(script, "Execute", token, "UPDATE customer SET name = 'Rui' WHERE id = 2", "S", Db)["Message"]);
            // A server syntax error is reported in the Message of the result, not as a failure of
            // the call.
            Assert.Contains("SQL syntax", (string)Value(script, "Execute", token, "SELEC nothing", "N", Db)["Message"]);
            // Browse keys its result by table name. Qty 3 comes from the seed insert, which the
            // trigger leaves unchanged because GREATEST(3, 1) is 3.
            Assert.Equal(3, (int)Value(string.Format(Bridge, "Table"), "Browse", token, "orders", Db)["Result"]["orders"][0]["qty"]);
        }
    }
}
