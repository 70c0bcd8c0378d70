/*
 * Tests for the shared infrastructure cover the bridge that runs static methods named by type over
 * HTTP, and the file browser it exposes. They also cover the State cache, the bridge program's
 * config file, the JSON and encryption helpers, and the AssignHeader table extension. These tests
 * share a collection with BackOfficeTests because both drive the same bridge and files, and each
 * test cleans up or restores what it changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BrideDex.Aura.Cache;
using BrideDex.Aura.Instruments;
using Xunit;
using static BackEnd.Tests.BridgeClient;
using BridgeConfig = BrideDex.Aura.Instruments.Bridge.Config;

namespace BackEnd.Tests
{
    [Collection("Bridge")]
    public class CoreTests
    {
        private const string FileBrowser = "BrideDex.Aura.Instruments.FileManager.FileBrowser, BrideDex.Aura.Instruments";

        [Fact]
        public void BridgeAnswersGetAndCallsStaticMethodsOverHttp()
        {
            // A plain GET returns the JSON string "test", quotes included.
            Assert.Equal("\"test\"", Get());
            // A unique temp folder holding one file gives a known starting listing.
            var root = Path.Combine(Path.GetTempPath(), "bridge-files-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            File.WriteAllText(Path.Combine(root, "note.txt"), "x");

            Assert.Equal("Directory Created Successfully", (string)Value(FileBrowser, "CreateDirectory", root, "made"));
            var contents = Value(FileBrowser, "GetDirectoryContents", root, "");
            // The listing puts the new folder first, then the file.
            Assert.Equal(2, contents.Count());
            Assert.Equal("made", (string)contents[0]["Name"]);
            Assert.Equal("Folder", (string)contents[0]["Type"]);
            Assert.Equal("File", (string)contents[1]["Type"]);
            // Only note.txt is a file, and it does not match *.none. The one entry left is
            // therefore the folder, which the pattern does not filter.
            Assert.Single(Value(FileBrowser, "GetDirectoryContents", root, "*.none"));

            Value(FileBrowser, "Rename", Path.Combine(root, "made"), "renamed", "");
            Assert.True(Directory.Exists(Path.Combine(root, "renamed")));
            Assert.Equal("Directory deleted successfully.", (string)Value(FileBrowser, "Delete", Path.Combine(root, "renamed"), ""));
            Assert.Equal("File deleted successfully.", (string)Value(FileBrowser, "Delete", Path.Combine(root, "note.txt"), "S"));

            // A failure comes back as Success false with a Message rather than as a thrown
            // exception.
            var again = Call(FileBrowser, "Delete", Path.Combine(root, "renamed"), "");
            Assert.False((bool)again["Success"]);
            Assert.Contains("Directory not exists.", (string)again["Message"]);
            Assert.Contains("Nope.Type, Nope not available.", (string)Call("Nope.Type, Nope", "Any")["Message"]);
            // System.Environment exists, yet it gets the same not available answer as an unknown
            // type, so that answer does not only mean the type is missing.
            Assert.Contains("System.Environment, mscorlib not available.", (string)Call("System.Environment, mscorlib", "GetEnvironmentVariable", "HOME")["Message"]);
            // An unknown method on an available type is reported with both the type and the method
            // name.
            Assert.Contains(FileBrowser + ".Nope not available.", (string)Call(FileBrowser, "Nope")["Message"]);
        }

        [Fact]
        public void CacheKeepsItemsPerNamedCacheAndSlidesTheirExpiry()
        {
            State.Add("core-key", "default");
            // The default cache and a named cache keep separate values under the same key. An
            // unknown cache name reads as null instead of throwing.
            State.InitCache("named");
            State.Add("named", "core-key", "named");
            Assert.Equal("default", State.Get("core-key"));
            Assert.Equal("named", State.Get("named", "core-key"));
            Assert.Null(State.Get("unknown-cache", "core-key"));

            State.Remove("core-key");
            Assert.Null(State.Get("core-key"));
            // Removing a named cache also removes its items.
            State.RemoveCache("named");
            Assert.Null(State.Get("named", "core-key"));

            // With a 2 s sliding window, the reads at 1.2 s and 2.4 s each push expiry forward,
            // first to 3.2 s and then to 4.4 s. The last read, at 5.4 s, comes after that and
            // finds nothing.
            State.Add("sliding", 1, TimeSpan.FromSeconds(2));
            Thread.Sleep(1200);
            Assert.Equal(1, State.Get("sliding"));
            Thread.Sleep(1200);
            Assert.Equal(1, State.Get("sliding"));
            Thread.Sleep(3000);
            Assert.Null(State.Get("sliding"));
        }

        [Fact]
        public void BridgeConfigRoundTripsThroughTheProgramsConfigFile()
        {
            // The test writes the bridge program's real config file, so its text is kept and
            // written back in finally for later tests that read the port and settings.
            var original = File.ReadAllText(Paths.BridgeExeConfigFile);
            try
            {
                BridgeConfig.Save(new BridgeConfig
                {
                    Port = 12400, SSL = true, DB2LookupDir = "/opt/db2look", TempTFSWorkSpaceDir = "/tmp/ws",
                    LogError = false, MySqlCharSet = "latin1"
                });
                var loaded = BridgeConfig.Load();
                Assert.Equal(12400, loaded.Port);
                Assert.True(loaded.SSL);
                Assert.Equal("/opt/db2look", loaded.DB2LookupDir);
                Assert.Equal("/tmp/ws", loaded.TempTFSWorkSpaceDir);
                Assert.False(loaded.LogError);
                Assert.Equal("latin1", loaded.MySqlCharSet);
            }
            finally
            {
                File.WriteAllText(Paths.BridgeExeConfigFile, original);
            }
        }

        [Fact]
        public void SerializationAndEncryptionRoundTrip()
        {
            var request = new BrideDex.Aura.Request.Single { Type = "T, A", Method = "M" };
            var json = Serialization.ToJSON(request);
            // The JSON uses the property names as they are written.
            Assert.Contains("\"Method\":\"M\"", json);
            Assert.Equal("T, A", Serialization.FromJSON<BrideDex.Aura.Request.Single>(json).Type);

            // The second argument keys the cipher. A non-ASCII password round-trips under uid-1,
            // and decrypting under uid-2 throws, whatever the exception type.
            var secret = Encryption.Encrypt("pässword", "uid-1");
            Assert.NotEqual("pässword", secret);
            Assert.Equal("pässword", Encryption.Decrpyt(secret, "uid-1"));
            Assert.ThrowsAny<Exception>(() => Encryption.Decrpyt(secret, "uid-2"));
        }

        [Fact]
        public void AssignHeaderShowsHeadersAndKeepsTheNamesTheCallersRead()
        {
            // Three captions are passed for two columns: the extra one is ignored, and rows are
            // still read by the original COLUMN_NAME.
            var columns = new System.Data.DataTable { Columns = { "COLUMN_NAME", "DATA_TYPE" } }.AssignHeader("Name", "Type", "Length");
            columns.Rows.Add("ID", "NUMBER");
            Assert.Equal("ID", columns.Rows[0]["COLUMN_NAME"]);
            Assert.Equal(new[] { "Name", "Type" }, columns.Columns.Cast<System.Data.DataColumn>().Select(c => c.Caption));
        }
    }
}
