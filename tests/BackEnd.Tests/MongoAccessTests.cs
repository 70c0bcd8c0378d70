using System;
using System.Collections.Generic;
using System.Linq;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.MongoDB;
using MongoDB.Bson;
using Newtonsoft.Json.Linq;
using Xunit;
using static BackEnd.Tests.BridgeClient;

namespace BackEnd.Tests
{
    /// <summary>The MongoDB part against the stand-in server tests/services.sh starts on 127.0.0.1:27018; the Access part (no Microsoft Access here).</summary>
    [Collection("Bridge")]
    public class MongoAccessTests
    {
        private const string Bridge = "BrideDex.Bridge.MongoDB.{0}, BrideDex.Bridge.MongoDB";

        private static string Token(string password = "bridge")
        {
            var uid = SignIn();
            // The password is encrypted with the uid that just signed in, and that uid goes with
            // it.
            return (string)Value(string.Format(Bridge, "Connection"), "GetToken", "127.0.0.1:27018", "bridge", Encryption.Encrypt(password, uid), "N", uid);
        }

        private static JArray Rows(string token, string method, params object[] parameters) =>
            (JArray)Value(string.Format(Bridge, "Database"), method, new object[] { token }.Concat(parameters).ToArray());

        /// <summary>Execute's message: the command's reply as indented JSON, or its error.</summary>
        private static string Execute(string token, string database, string command) =>
            (string)Value(string.Format(Bridge, "Script"), "Execute", token, command, "N", database)["Message"];

        [Fact]
        public void BrowseCallsAnswerTheInsertedDocuments()
        {
            var token = Token();
            // A fresh database name keeps each test's data apart.
            var db = "shop" + Guid.NewGuid().ToString("N");
            Assert.Contains("\"n\" : 2", Execute(token, db, "{ insert: 'customers', documents: [ { name: 'Ana', age: 31 }, { name: 'Rui', city: 'Porto', since: ISODate('2024-05-01T00:00:00Z') } ] }"));
            var databases = Rows(token, "Databases");
            Assert.Contains(db, Column(databases, "Name"));
            Assert.True((decimal)databases.Single(d => (string)d["Name"] == db)["Size"] > 0);
            Assert.Equal(new[] { "customers" }, Column(Rows(token, "Collections", db), "Collection"));
            var customers = Rows(token, "Browse", db, "customers");
            // Columns are the union of every document's fields in first-seen order: _id, then
            // Ana's fields, then the fields only Rui has.
            Assert.Equal(new[] { "_id", "name", "age", "city", "since" }, ((JObject)customers[0]).Properties().Select(p => p.Name));
            Assert.Equal(new[] { "Ana", "Rui" }, Column(customers, "name"));
            Assert.Equal(31m, (decimal)customers[0]["age"]);
            Assert.Equal("Porto", (string)customers[1]["city"]);
            Assert.Equal(new DateTime(2024, 5, 1), (DateTime)customers[1]["since"]);
            Execute(token, db, "{ insert: 'tags', documents: [ { code: 'A' }, { code: 5 }, { code: 'C' } ] }");
            // When one field holds both strings and numbers, the number 5 comes back as the string
            // "5".
            Assert.Equal(new[] { "A", "5", "C" }, Column(Rows(token, "Browse", db, "tags"), "code"));
            var index = Rows(token, "Indexes", db, "customers").Single();
            Assert.Equal("_id_", (string)index["Name"]);
            // A new collection has only the default _id index.
            Assert.Equal("{ \"_id\" : 1 }", (string)index["Key"]);
            Assert.Contains("bridge", Column(Rows(token, "Users", "admin"), "User"));
        }

        [Fact]
        public void ExecuteRunsCommandsOnTheServersData()
        {
            var token = Token();
            var db = "shop" + Guid.NewGuid().ToString("N");
            Assert.Contains("\"ok\" : 1.0", Execute(token, db, "{ create: 'orders' }"));
            Execute(token, db, "{ insert: 'orders', documents: [ { _id: 1, item: 'pen', qty: 2 }, { _id: 2, item: 'ink', qty: 2 }, { _id: 3, item: 'pen', qty: 5 } ] }");
            Assert.Contains("\"n\" : 3", Execute(token, db, "{ count: 'orders' }"));
            Assert.Contains("\"n\" : 2", Execute(token, db, "{ count: 'orders', query: { item: 'pen' } }"));
            var found = Execute(token, db, "{ find: 'orders', filter: { item: 'pen', qty: 5 } }");
            Assert.Contains("\"_id\" : 3", found);
            Assert.DoesNotContain("\"_id\" : 1", found);
            Assert.Contains("\"n\" : 1", Execute(token, db, "{ delete: 'orders', deletes: [ { q: { item: 'pen' }, limit: 1 } ] }"));
            // The first delete removed _id 1, so qty 2 now matches only _id 2. Limit 0 removes
            // every match, which here is n = 1.
            Assert.Contains("\"n\" : 1", Execute(token, db, "{ delete: 'orders', deletes: [ { q: { qty: 2 }, limit: 0 } ] }"));
            Assert.Equal(new[] { 3 }, Rows(token, "Browse", db, "orders").Select(o => (int)o["_id"]));
            Assert.Contains("\"ns\" : \"" + db + ".orders\"", Execute(token, db, "{ drop: 'orders' }"));
            // Dropping the only collection removes the database from the list.
            Assert.DoesNotContain(db, Column(Rows(token, "Databases"), "Name"));
        }

        [Fact]
        public void WrongPasswordsUnknownCommandsAndBadWritesAnswerTheServersErrors()
        {
            // GetToken succeeds even with a wrong password; authentication fails on the first call
            // that uses the token.
            Assert.Contains("Authentication failed", (string)Call(string.Format(Bridge, "Database"), "Databases", Token("wrong"))["Message"]);
            var uid = SignIn();
            // This password contains '@' and '/', which must be escaped inside a MongoDB
            // connection URI.
            var rui = (string)Value(string.Format(Bridge, "Connection"), "GetToken", "127.0.0.1:27018", "rui", Encryption.Encrypt("p@ss/1", uid), "N", uid);
            Assert.Contains("admin", Column(Rows(rui, "Databases"), "Name"));
            // A token that was never issued is refused with MSG_005.
            Assert.Contains(EvviVio.Resources.Messages.MSG_005, (string)Call(string.Format(Bridge, "Database"), "Collections", "never-issued", "admin")["Message"]);
            var token = Token();
            var db = "shop" + Guid.NewGuid().ToString("N");
            Assert.Contains("no such command: 'fsync'", Execute(token, db, "{ fsync: 1 }"));
            // An insert is ordered by default, so it stops at the duplicate _id 1. _id 2 is never
            // written, which the count of 1 below confirms.
            Assert.Contains("\"code\" : 11000", Execute(token, db, "{ insert: 'orders', documents: [ { _id: 1 }, { _id: 1 }, { _id: 2 } ] }"));
            Assert.Contains("\"n\" : 1", Execute(token, db, "{ count: 'orders' }"));
            Assert.Contains("already exists", Execute(token, db, "{ create: 'orders' }"));
            Assert.Contains("ns not found", Execute(token, db, "{ drop: 'invoices' }"));
            // An operator filter ($gt) answers the server's "not supported" error in the message.
            Assert.Contains("not supported", Execute(token, db, "{ find: 'orders', filter: { _id: { $gt: 0 } } }"));
        }

        [Fact]
        public void ConverterTurnsBsonDocumentsIntoTablesAndIndentedJson()
        {
            var documents = new List<BsonDocument>
            {
                new BsonDocument { { "name", "admin" }, { "sizeOnDisk", 4096 } },
                new BsonDocument { { "name", "shop" }, { "sizeOnDisk", 8192.5 } }
            };
            // Each field is mapped to a type code. The headers rename the columns by position, and
            // "N" gives a decimal column.
            var columns = new OrderedDictionary<string, string> { { "name", "C" }, { "sizeOnDisk", "N" } };
            var table = documents.ToDataTable(columns, new List<string> { "Name", "Size" });
            Assert.Equal("Name", table.Columns[0].ColumnName);
            Assert.Equal(typeof(decimal), table.Columns["Size"].DataType);
            Assert.Equal("shop", table.Rows[1]["Name"]);
            // The int 4096 and the double 8192.5 both land as decimal.
            Assert.Equal(8192.5m, table.Rows[1]["Size"]);

            var json = Converter.FormatJson("{\"a\":[1,2],\"b\":\"x,y\"}");
            // Each level indents 4 spaces, and the line breaks after commas and brackets. The
            // comma inside "x,y" is left alone because it is inside a string.
            Assert.Equal(string.Join(System.Environment.NewLine, "{", "    \"a\":[", "        1,", "        2", "    ],", "    \"b\":\"x,y\"", "}"), json);
        }

        [Fact]
        public void AccessTokenEndsWhereMicrosoftAccessIsMissing()
        {
            var uid = SignIn();
            var response = Call("BrideDex.Bridge.Access.Connection, BrideDex.Bridge.Access", "GetToken", "/tmp/shop.accdb", "", Encryption.Encrypt("", uid), Encryption.Encrypt("secret", uid), uid);
            Assert.False((bool)response["Success"]);
            Assert.Contains("OleDb is not implemented", (string)response["Message"]);
            Assert.Contains(EvviVio.Resources.Messages.MSG_005, (string)Call("BrideDex.Bridge.Access.Table, BrideDex.Bridge.Access", "Tables", "never-issued")["Message"]);
        }
    }
}
