using System.Collections.Generic;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.MongoDB;
using MongoDB.Bson;
using Xunit;
using static BackEnd.Tests.BridgeClient;

namespace BackEnd.Tests
{
    /// <summary>The MongoDB and Access parts; no MongoDB server and no Microsoft Access here.</summary>
    [Collection("Bridge")]
    public class MongoAccessTests
    {
        [Fact]
        public void MongoTokenLeadsToTheDriversConnectionError()
        {
            var uid = SignIn();
            var bridge = "BrideDex.Bridge.MongoDB.{0}, BrideDex.Bridge.MongoDB";
            var token = (string)Value(string.Format(bridge, "Connection"), "GetToken", "127.0.0.1:1/?serverSelectionTimeoutMS=500", "admin", Encryption.Encrypt("pw", uid), "N", uid);
            var databases = Call(string.Format(bridge, "Database"), "Databases", token);
            Assert.False((bool)databases["Success"]);
            Assert.Contains("A timeout occurred after 500ms selecting a server", (string)databases["Message"]);
            var script = Value(string.Format(bridge, "Script"), "Execute", token, "{ ping: 1 }", "N", "admin");
            Assert.Contains("selecting a server", (string)script["Message"]);
            Assert.Contains(EvviVio.Resources.Messages.MSG_005, (string)Call(string.Format(bridge, "Database"), "Collections", "never-issued", "admin")["Message"]);
        }

        [Fact]
        public void ConverterTurnsBsonDocumentsIntoTablesAndIndentedJson()
        {
            var documents = new List<BsonDocument>
            {
                new BsonDocument { { "name", "admin" }, { "sizeOnDisk", 4096 } },
                new BsonDocument { { "name", "shop" }, { "sizeOnDisk", 8192.5 } }
            };
            var columns = new OrderedDictionary<string, string> { { "name", "C" }, { "sizeOnDisk", "N" } };
            var table = documents.ToDataTable(columns, new List<string> { "Name", "Size" });
            Assert.Equal("Name", table.Columns[0].ColumnName);
            Assert.Equal(typeof(decimal), table.Columns["Size"].DataType);
            Assert.Equal("shop", table.Rows[1]["Name"]);
            Assert.Equal(8192.5m, table.Rows[1]["Size"]);

            var json = Converter.FormatJson("{\"a\":[1,2],\"b\":\"x,y\"}");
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
