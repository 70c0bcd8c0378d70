// Stand-in: a small MongoDB server, as no registry here serves one. It speaks MongoDB's wire protocol
// (the OP_QUERY handshake and OP_MSG) on 127.0.0.1, holds its databases in memory and signs in the
// users given on its command line (SCRAM-SHA-256 or SCRAM-SHA-1; they are admin.system.users):
//     mono MongoDB.Server.exe PORT USER:PASSWORD [USER:PASSWORD ...]
// It answers only what MongoDB.Driver and BrideDex.Wrapper.MongoDB send: hello, saslStart,
// saslContinue, ping, endSessions, listDatabases, listCollections, find (equality on top-level fields;
// every result in the first batch), getMore, killCursors, listIndexes (the _id_ index), count, insert,
// delete, create and drop. Any other command answers MongoDB's CommandNotFound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;

namespace MongoDB.Server
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var server = new Server(args.Skip(1).Select(u => u.Split(new[] { ':' }, 2)).ToDictionary(u => u[0], u => u[1]));
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine($"MongoDB stand-in listening on 127.0.0.1:{args[0]}");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => server.Serve(client)) { IsBackground = true }.Start();
            }
        }
    }

    internal class CommandException : Exception
    {
        internal CommandException(int code, string codeName, string message) : base(message)
        {
            Code = code;
            CodeName = codeName;
        }

        internal int Code { get; }
        internal string CodeName { get; }
    }

    /// <summary>A connection: its number, its signed-in user and its SASL conversation.</summary>
    internal class Session
    {
        internal int Id { get; set; }
        internal string User { get; set; }
        internal Dictionary<string, string> Sasl { get; set; }
    }

    internal class Server
    {
        private const int OpReply = 1, OpQuery = 2004, OpMsg = 2013;
        private static readonly BsonDocument IdIndex = new BsonDocument { { "v", 2 }, { "key", new BsonDocument("_id", 1) }, { "name", "_id_" } };

        private readonly Dictionary<string, string> users;
        private readonly Dictionary<string, Dictionary<string, List<BsonDocument>>> databases = new Dictionary<string, Dictionary<string, List<BsonDocument>>>();
        private int connections;
        private int requests;

        internal Server(Dictionary<string, string> users)
        {
            this.users = users;
            databases["admin"] = new Dictionary<string, List<BsonDocument>>
            {
                ["system.users"] = users.Keys.Select(u => new BsonDocument
                {
                    { "_id", "admin." + u },
                    { "user", u },
                    { "db", "admin" },
                    { "roles", new BsonArray { new BsonDocument { { "role", "root" }, { "db", "admin" } } } },
                    { "mechanisms", new BsonArray { "SCRAM-SHA-1", "SCRAM-SHA-256" } }
                }).ToList()
            };
        }

        /// <summary>Answers the connection's messages until the client closes it.</summary>
        internal void Serve(TcpClient client)
        {
            var session = new Session { Id = Interlocked.Increment(ref connections) };
            using (client)
            using (var stream = client.GetStream())
            {
                var reader = new BinaryReader(stream);
                try
                {
                    while (true)
                    {
                        var length = reader.ReadInt32();
                        var requestId = reader.ReadInt32();
                        reader.ReadInt32();
                        var opCode = reader.ReadInt32();
                        var body = reader.ReadBytes(length - 16);
                        var message = new BinaryReader(new MemoryStream(body));
                        if (opCode == OpQuery)
                        {
                            message.ReadInt32();
                            var collection = ReadCString(message);
                            message.ReadInt32();
                            message.ReadInt32();
                            var reply = Run(session, collection.Substring(0, collection.IndexOf('.')), ReadDocument(message)).ToBson();
                            Write(stream, requestId, OpReply, w =>
                            {
                                w.Write(8);
                                w.Write(0L);
                                w.Write(0);
                                w.Write(1);
                                w.Write(reply);
                            });
                        }
                        else if (opCode == OpMsg)
                        {
                            var flags = message.ReadUInt32();
                            var end = body.Length - ((flags & 1) != 0 ? 4 : 0);
                            var command = new BsonDocument();
                            var sequences = new BsonDocument();
                            while (message.BaseStream.Position < end)
                            {
                                if (message.ReadByte() == 0)
                                {
                                    command = ReadDocument(message);
                                    continue;
                                }
                                var start = message.BaseStream.Position;
                                var size = message.ReadInt32();
                                var documents = new BsonArray();
                                sequences[ReadCString(message)] = documents;
                                while (message.BaseStream.Position < start + size)
                                {
                                    documents.Add(ReadDocument(message));
                                }
                            }
                            command.Merge(sequences);
                            var reply = Run(session, command.GetValue("$db", "admin").AsString, command).ToBson();
                            if ((flags & 2) == 0)
                            {
                                Write(stream, requestId, OpMsg, w =>
                                {
                                    w.Write(0u);
                                    w.Write((byte)0);
                                    w.Write(reply);
                                });
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private static string ReadCString(BinaryReader reader)
        {
            var bytes = new List<byte>();
            for (var b = reader.ReadByte(); b != 0; b = reader.ReadByte())
            {
                bytes.Add(b);
            }
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        private static BsonDocument ReadDocument(BinaryReader reader)
        {
            var length = reader.ReadInt32();
            return BsonSerializer.Deserialize<BsonDocument>(BitConverter.GetBytes(length).Concat(reader.ReadBytes(length - 4)).ToArray());
        }

        private void Write(Stream stream, int responseTo, int opCode, Action<BinaryWriter> body)
        {
            var message = new MemoryStream();
            var writer = new BinaryWriter(message);
            writer.Write(0);
            writer.Write(Interlocked.Increment(ref requests));
            writer.Write(responseTo);
            writer.Write(opCode);
            body(writer);
            writer.Seek(0, SeekOrigin.Begin);
            writer.Write((int)message.Length);
            stream.Write(message.ToArray(), 0, (int)message.Length);
        }

        /// <summary>The command's reply: its result with ok 1, or MongoDB's error document.</summary>
        private BsonDocument Run(Session session, string db, BsonDocument command)
        {
            try
            {
                BsonDocument result;
                lock (databases)
                {
                    result = Execute(session, db, command.GetElement(0).Name, command);
                }
                result["ok"] = 1.0;
                return result;
            }
            catch (CommandException error)
            {
                return new BsonDocument { { "ok", 0.0 }, { "errmsg", error.Message }, { "code", error.Code }, { "codeName", error.CodeName } };
            }
        }

        private BsonDocument Execute(Session session, string db, string name, BsonDocument command)
        {
            switch (name)
            {
                case "hello":
                case "isMaster":
                case "ismaster":
                    return Hello(session, name, command);
                case "saslStart":
                    return SaslStart(session, command);
                case "saslContinue":
                    return SaslContinue(session, command);
                case "ping":
                case "endSessions":
                    return new BsonDocument();
            }
            if (session.User == null)
            {
                throw new CommandException(13, "Unauthorized", $"command {name} requires authentication");
            }
            var collectionName = command[0].IsString ? command[0].AsString : null;
            var collection = databases.TryGetValue(db, out var found) && collectionName != null && found.TryGetValue(collectionName, out var documents) ? documents : null;
            var filter = command.GetValue(name == "count" ? "query" : "filter", new BsonDocument()).AsBsonDocument;
            switch (name)
            {
                case "listDatabases":
                    var list = databases.Select(d => new BsonDocument { { "name", d.Key }, { "sizeOnDisk", d.Value.Values.SelectMany(c => c).Sum(c => (long)c.ToBson().Length) }, { "empty", false } }).ToList();
                    return new BsonDocument { { "databases", new BsonArray(list) }, { "totalSize", list.Sum(d => d["sizeOnDisk"].AsInt64) } };
                case "listCollections":
                    return Cursor(db + ".$cmd.listCollections", (found ?? new Dictionary<string, List<BsonDocument>>()).Keys.OrderBy(c => c)
                        .Select(c => new BsonDocument { { "name", c }, { "type", "collection" }, { "options", new BsonDocument() }, { "info", new BsonDocument("readOnly", false) }, { "idIndex", IdIndex } })
                        .Where(c => Matches(c, filter)));
                case "find":
                    var limit = Math.Abs(command.GetValue("limit", 0).ToInt32());
                    var matching = (collection ?? new List<BsonDocument>()).Where(d => Matches(d, filter)).Skip(command.GetValue("skip", 0).ToInt32());
                    return Cursor(db + "." + collectionName, limit > 0 ? matching.Take(limit) : matching);
                case "getMore":
                    throw new CommandException(43, "CursorNotFound", $"cursor id {command[0]} not found");
                case "killCursors":
                    return new BsonDocument { { "cursorsKilled", new BsonArray() }, { "cursorsNotFound", command["cursors"] }, { "cursorsAlive", new BsonArray() }, { "cursorsUnknown", new BsonArray() } };
                case "listIndexes":
                    return Cursor(db + "." + collectionName, new[] { IdIndex }.Take(collection != null ? 1 : throw new CommandException(26, "NamespaceNotFound", $"ns does not exist: {db}.{collectionName}")));
                case "count":
                    return new BsonDocument("n", (collection ?? new List<BsonDocument>()).Count(d => Matches(d, filter)));
                case "insert":
                    return Insert(db, collectionName, collection, command);
                case "delete":
                    var deleted = 0;
                    foreach (var delete in collection == null ? new List<BsonDocument>() : command["deletes"].AsBsonArray.Select(d => d.AsBsonDocument).ToList())
                    {
                        var removed = collection.Where(d => Matches(d, delete["q"].AsBsonDocument)).Take(delete.GetValue("limit", 0).ToInt32() == 1 ? 1 : int.MaxValue).ToList();
                        removed.ForEach(d => collection.Remove(d));
                        deleted += removed.Count;
                    }
                    return new BsonDocument("n", deleted);
                case "create":
                    if (collection != null)
                    {
                        throw new CommandException(48, "NamespaceExists", $"Collection {db}.{collectionName} already exists.");
                    }
                    Collection(db, collectionName);
                    return new BsonDocument();
                case "drop":
                    if (collection == null)
                    {
                        throw new CommandException(26, "NamespaceNotFound", "ns not found");
                    }
                    found.Remove(collectionName);
                    if (found.Count == 0)
                    {
                        databases.Remove(db);
                    }
                    return new BsonDocument { { "nIndexesWas", 1 }, { "ns", db + "." + collectionName } };
                default:
                    throw new CommandException(59, "CommandNotFound", $"no such command: '{name}'");
            }
        }

        private BsonDocument Hello(Session session, string name, BsonDocument command)
        {
            var reply = new BsonDocument
            {
                { name == "hello" ? "isWritablePrimary" : "ismaster", true },
                { "helloOk", true },
                { "maxBsonObjectSize", 16 * 1024 * 1024 },
                { "maxMessageSizeBytes", 48000000 },
                { "maxWriteBatchSize", 100000 },
                { "localTime", DateTime.UtcNow },
                { "logicalSessionTimeoutMinutes", 30 },
                { "connectionId", session.Id },
                { "minWireVersion", 0 },
                { "maxWireVersion", 17 },
                { "readOnly", false }
            };
            var user = command.GetValue("saslSupportedMechs", BsonNull.Value);
            if (user.IsString && users.ContainsKey(user.AsString.Substring(user.AsString.IndexOf('.') + 1)))
            {
                reply["saslSupportedMechs"] = new BsonArray { "SCRAM-SHA-1", "SCRAM-SHA-256" };
            }
            return reply;
        }

        private static CommandException AuthenticationFailed() => new CommandException(18, "AuthenticationFailed", "Authentication failed.");

        /// <summary>A SCRAM message's attributes (n=, r=, s=, i=, c=, p=).</summary>
        private static Dictionary<string, string> Fields(string message) =>
            message.Split(',').Where(f => f.Length > 1 && f[1] == '=').ToDictionary(f => f.Substring(0, 1), f => f.Substring(2));

        /// <summary>SCRAM's server-first message: the client's nonce with the server's, the salt and the iteration count.</summary>
        private BsonDocument SaslStart(Session session, BsonDocument command)
        {
            var mechanism = command["mechanism"].AsString;
            if (mechanism != "SCRAM-SHA-256" && mechanism != "SCRAM-SHA-1")
            {
                throw new CommandException(2, "BadValue", $"Received authentication for mechanism {mechanism} which is not enabled");
            }
            var clientFirst = Encoding.UTF8.GetString(command["payload"].AsBsonBinaryData.Bytes);
            var bare = clientFirst.Substring(clientFirst.IndexOf(',', clientFirst.IndexOf(',') + 1) + 1);
            var fields = Fields(bare);
            var user = fields["n"].Replace("=2C", ",").Replace("=3D", "=");
            if (!users.ContainsKey(user))
            {
                throw AuthenticationFailed();
            }
            var random = new byte[40];
            RandomNumberGenerator.Create().GetBytes(random);
            var nonce = fields["r"] + Convert.ToBase64String(random, 16, 24);
            var serverFirst = $"r={nonce},s={Convert.ToBase64String(random, 0, 16)},i={(mechanism == "SCRAM-SHA-1" ? 10000 : 15000)}";
            session.Sasl = new Dictionary<string, string>
            {
                { "mechanism", mechanism }, { "user", user }, { "nonce", nonce }, { "serverFirst", serverFirst }, { "bare", bare },
                { "skipEmptyExchange", command.GetValue("options", new BsonDocument()).AsBsonDocument.GetValue("skipEmptyExchange", false).ToBoolean().ToString() }
            };
            return new BsonDocument { { "conversationId", 1 }, { "done", false }, { "payload", new BsonBinaryData(Encoding.UTF8.GetBytes(serverFirst)) } };
        }

        /// <summary>Checks the client's proof and answers the server's signature; then, unless skipped, the empty last step.</summary>
        private BsonDocument SaslContinue(Session session, BsonDocument command)
        {
            var sasl = session.Sasl ?? throw new CommandException(17, "ProtocolError", "No SASL session state found");
            if (sasl.ContainsKey("done"))
            {
                session.Sasl = null;
                return new BsonDocument { { "conversationId", 1 }, { "done", true }, { "payload", new BsonBinaryData(new byte[0]) } };
            }
            var clientFinal = Encoding.UTF8.GetString(command["payload"].AsBsonBinaryData.Bytes);
            var fields = Fields(clientFinal);
            var sha1 = sasl["mechanism"] == "SCRAM-SHA-1";
            Func<byte[], HMAC> hmac = key => sha1 ? (HMAC)new HMACSHA1(key) : new HMACSHA256(key);
            Func<byte[], byte[]> hash = data => sha1 ? SHA1.Create().ComputeHash(data) : SHA256.Create().ComputeHash(data);
            var serverFirst = Fields(sasl["serverFirst"]);
            var password = users[sasl["user"]];
            if (sha1)
            {
                password = string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(sasl["user"] + ":mongo:" + password)).Select(b => b.ToString("x2")));
            }
            var salted = Pbkdf2(hmac(Encoding.UTF8.GetBytes(password)), Convert.FromBase64String(serverFirst["s"]), int.Parse(serverFirst["i"]));
            var clientKey = hmac(salted).ComputeHash(Encoding.UTF8.GetBytes("Client Key"));
            var authMessage = Encoding.UTF8.GetBytes(sasl["bare"] + "," + sasl["serverFirst"] + "," + clientFinal.Substring(0, clientFinal.LastIndexOf(",p=", StringComparison.Ordinal)));
            var clientSignature = hmac(hash(clientKey)).ComputeHash(authMessage);
            var proof = fields.TryGetValue("p", out var p) ? Convert.FromBase64String(p) : new byte[0];
            if ((fields.TryGetValue("r", out var nonce) ? nonce : null) != sasl["nonce"] || proof.Length != clientKey.Length || !proof.Select((b, i) => (byte)(b ^ clientSignature[i])).SequenceEqual(clientKey))
            {
                session.Sasl = null;
                throw AuthenticationFailed();
            }
            session.User = sasl["user"];
            var serverSignature = hmac(hmac(salted).ComputeHash(Encoding.UTF8.GetBytes("Server Key"))).ComputeHash(authMessage);
            var done = bool.Parse(sasl["skipEmptyExchange"]);
            sasl["done"] = "true";
            if (done)
            {
                session.Sasl = null;
            }
            return new BsonDocument { { "conversationId", 1 }, { "done", done }, { "payload", new BsonBinaryData(Encoding.UTF8.GetBytes("v=" + Convert.ToBase64String(serverSignature))) } };
        }

        /// <summary>PBKDF2's first block (the key is as long as the hash).</summary>
        private static byte[] Pbkdf2(HMAC hmac, byte[] salt, int iterations)
        {
            var block = hmac.ComputeHash(salt.Concat(new byte[] { 0, 0, 0, 1 }).ToArray());
            var result = (byte[])block.Clone();
            for (var i = 1; i < iterations; i++)
            {
                block = hmac.ComputeHash(block);
                for (var j = 0; j < result.Length; j++)
                {
                    result[j] ^= block[j];
                }
            }
            return result;
        }

        private static BsonDocument Cursor(string ns, IEnumerable<BsonDocument> documents) =>
            new BsonDocument("cursor", new BsonDocument { { "firstBatch", new BsonArray(documents) }, { "id", 0L }, { "ns", ns } });

        /// <summary>Equality on top-level fields; a missing field equals null.</summary>
        private static bool Matches(BsonDocument document, BsonDocument filter) =>
            filter.All(e => e.Value is BsonDocument condition && condition.ElementCount > 0 && condition.GetElement(0).Name.StartsWith("$")
                ? throw new CommandException(2, "BadValue", $"{condition.GetElement(0).Name} is not supported by this server: filter on field values")
                : document.TryGetValue(e.Name, out var value) ? value.CompareTo(e.Value) == 0 : e.Value.IsBsonNull);

        private List<BsonDocument> Collection(string db, string name)
        {
            if (!databases.TryGetValue(db, out var collections))
            {
                databases[db] = collections = new Dictionary<string, List<BsonDocument>>();
            }
            return collections.TryGetValue(name, out var documents) ? documents : collections[name] = new List<BsonDocument>();
        }

        /// <summary>Inserts the documents (an _id is added where missing); a duplicate _id is a write error, which stops an ordered insert.</summary>
        private BsonDocument Insert(string db, string name, List<BsonDocument> collection, BsonDocument command)
        {
            collection = collection ?? Collection(db, name);
            var errors = new BsonArray();
            var inserted = 0;
            var documents = command["documents"].AsBsonArray.Select(d => d.AsBsonDocument).ToList();
            for (var i = 0; i < documents.Count && (errors.Count == 0 || !command.GetValue("ordered", true).ToBoolean()); i++)
            {
                var document = documents[i];
                if (!document.Contains("_id"))
                {
                    document.InsertAt(0, new BsonElement("_id", ObjectId.GenerateNewId()));
                }
                if (collection.Any(d => d["_id"].CompareTo(document["_id"]) == 0))
                {
                    errors.Add(new BsonDocument { { "index", i }, { "code", 11000 }, { "errmsg", $"E11000 duplicate key error collection: {db}.{name} index: _id_ dup key: {{ _id: {document["_id"].ToJson()} }}" } });
                    continue;
                }
                collection.Add(document);
                inserted++;
            }
            var reply = new BsonDocument("n", inserted);
            if (errors.Count > 0)
            {
                reply["writeErrors"] = errors;
            }
            return reply;
        }
    }
}
