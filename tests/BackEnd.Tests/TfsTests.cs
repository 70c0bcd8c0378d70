using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.TFS.Entity;
using Microsoft.TeamFoundation.Server;
using Microsoft.TeamFoundation.VersionControl.Client;
using Xunit;
using static BackEnd.Tests.BridgeClient;

namespace BackEnd.Tests
{
    /// <summary>The TFS part; no Team Foundation Server is reachable here.</summary>
    [Collection("Bridge")]
    public class TfsTests
    {
        private const string Bridge = "BrideDex.Bridge.TFS.{0}, BrideDex.Bridge.TFS";

        [Fact]
        public void GetTokenOverHttpReachesTheClientsCannotConnectError()
        {
            var uid = SignIn();
            var response = Call(string.Format(Bridge, "Connection"), "GetToken", "http://127.0.0.1:1/tfs", @"CORP\ana", Encryption.Encrypt("pw", uid), uid);
            Assert.False((bool)response["Success"]);
            Assert.Contains("TF400324", (string)response["Message"]);
            Assert.Contains(EvviVio.Resources.Messages.MSG_005, (string)Call(string.Format(Bridge, "Server"), "Collections", "never-issued")["Message"]);
        }

        [Fact]
        public void TemplatesAndDefaultSortAreServedWithoutAServer()
        {
            var sort = Value(string.Format(Bridge, "Server"), "DefaultSort", "any", "Build");
            Assert.Equal("StartTime", (string)sort[0]["Column"]);
            Assert.Equal("No", (string)sort[0]["Ascending"]);
            Assert.Empty(Value(string.Format(Bridge, "Server"), "DefaultSort", "any", "WorkItem"));
            var filter = EntityTranslator.FilterTemplate();
            Assert.Equal(new[] { "Column", "Operator", "Value", "AndOr" }, new[] { filter.Columns[0].ColumnName, filter.Columns[1].ColumnName, filter.Columns[2].ColumnName, filter.Columns[3].ColumnName });
        }

        [Fact]
        public void EntityTranslatorMapsClientObjectsToRowsWithHiddenIds()
        {
            var projects = EntityTranslator.ToModel(new[] { new ProjectInfo("vstfs:///Classification/TeamProject/1", "Shop") }, "DefaultCollection");
            Assert.Equal("Shop", projects.Rows[0]["Project"]);
            Assert.Equal("DefaultCollection", projects.Rows[0]["Collection"]);
            Assert.Equal("S", projects.Columns["Id"].ExtendedProperties["Hide"]);

            var pending = EntityTranslator.ToModel(new[]
            {
                new PendingSet { Name = "ws", OwnerName = "ana", Type = PendingSetType.Workspace, PendingChanges = new[] { new PendingChange { ServerItem = "$/Shop/a.cs", ChangeType = ChangeType.Edit, IsLock = true } } }
            });
            Assert.Equal(1, pending.Rows[0]["Changes"]);
            Assert.Equal("Workspace", pending.Rows[0]["Type"]);
            var changes = EntityTranslator.ToModel(new[] { new PendingChange { ServerItem = "$/Shop/a.cs", ChangeType = ChangeType.Edit, IsLock = true } });
            Assert.Equal("S", changes.Rows[0]["Lock"]);
            Assert.Equal("Edit", changes.Rows[0]["Change"]);
        }
    }
}
