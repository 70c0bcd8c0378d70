using System;
using System.Linq;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.TFS.Entity;
using Microsoft.TeamFoundation.Server;
using Microsoft.TeamFoundation.VersionControl.Client;
using Newtonsoft.Json.Linq;
using Xunit;
using static BackEnd.Tests.BridgeClient;

namespace BackEnd.Tests
{
    /// <summary>The TFS part, against the server the stubs/Microsoft.TeamFoundation stand-in holds (its TfsServer.xml).</summary>
    [Collection("Bridge")]
    public class TfsTests
    {
        private const string Bridge = "BrideDex.Bridge.TFS.{0}, BrideDex.Bridge.TFS";

        /// <summary>
        /// The default user includes the domain. The error test also signs in with a bare name.
        /// </summary>
        private static string Token(string user = @"CORP\ana")
        {
            var uid = SignIn();
            // The password is encrypted with the uid just issued by SignIn.
            return (string)Value(string.Format(Bridge, "Connection"), "GetToken", "http://tfs.example:8080/tfs", user, Encryption.Encrypt("pw", uid), uid);
        }

        private static JToken Tfs(string type, string method, params object[] parameters) => Value(string.Format(Bridge, type), method, parameters);

        /// <summary>
        /// Reads Rows as plain strings, for methods that answer lists of names.
        /// </summary>
        private static string[] List(string type, string method, params object[] parameters) =>
            Call(string.Format(Bridge, type), method, parameters)["Rows"].Select(t => (string)t).ToArray();

        private static string Message(string type, string method, params object[] parameters) => (string)Call(string.Format(Bridge, type), method, parameters)["Message"];

        /// <summary>
        /// Single also asserts the server holds exactly one collection.
        /// </summary>
        private static string Collection(string token) => (string)Tfs("Server", "Collections", token).Single()["Id"];

        [Fact]
        public void CheckedInContentIsListedDownloadedAndInTheHistory()
        {
            var token = Token();
            Assert.Equal("DefaultCollection", (string)Tfs("Server", "Collections", token).Single()["Collection"]);
            var collection = Collection(token);
            Assert.Equal("Shop", (string)Tfs("Server", "Projects", token, collection).Single()["Project"]);
            // A null path lists the root, which holds only the project folder.
            Assert.Equal(new[] { "$/Shop" }, Column((JArray)Tfs("Server", "SourceControl", token, collection, null), "Name"));

            // CheckOut returns the file's current content and pends an edit in the named
            // workspace.
            Assert.Equal("console.log('shop');", (string)Tfs("Server", "CheckOut", token, collection, "history", "$/Shop/Main/src/app.js"));
            Tfs("Server", "CheckOut", token, collection, "history", "$/Shop/Main/readme.txt");
            // Checking in new content with a comment creates the changeset the rest of the test
            // reads.
            Tfs("Server", "CheckIn", token, collection, "history", "$/Shop/Main/src/app.js", "console.log('shop 2');", "greets twice");
            var file = Tfs("Server", "SourceControl", token, collection, "$/Shop/Main/src").Single();
            Assert.Equal("$/Shop/Main/src/app.js", (string)file["Name"]);
            var changeset = (int)file["ChangesetId"];
            // Empty version arguments mean the latest content.
            Assert.Equal("console.log('shop 2');", (string)Tfs("Server", "DownloadFile", token, collection, "$/Shop/Main/src/app.js", "", "", "", ""));
            // A label name selects the content as labelled, before the check-in.
            Assert.Equal("console.log('shop');", (string)Tfs("Server", "DownloadFile", token, collection, "$/Shop/Main/src/app.js", "", "v1.0", "", ""));
            // The item Id with the changeset before the check-in also gives the first content. For
            // example, if the check-in made changeset 7, version 6 is read.
            Assert.Equal("console.log('shop');", (string)Tfs("Server", "DownloadFile", token, collection, (string)file["Id"], (changeset - 1).ToString(), "", "", ""));

            // The newest changeset comes first.
            var history = Tfs("Changeset", "Changesets", token, collection, "Shop", "N");
            Assert.Equal(changeset, (int)history[0]["Changeset"]);
            Assert.Equal("Ana Lima", (string)history[0]["Owner"]);
            Assert.Equal("greets twice", (string)history[0]["Comment"]);
            Assert.Equal("Edit", (string)Tfs("Changeset", "Changes", token, collection, changeset).Single()["Change"]);
            // Undoes the readme checkout so this workspace keeps no pending change.
            Tfs("Server", "UndoPendingChanges", token, collection, "history", "$/Shop/Main/readme.txt");
            Assert.Empty(Tfs("WorkItem", "ChangesetWorkItems", token, collection, changeset));
            // Branches come in the server's order, not sorted.
            Assert.Equal(new[] { "$/Shop/Main", "$/Shop/Dev" }, Column((JArray)Tfs("Branch", "Branches", token, collection, "Shop"), "Branch"));
            Assert.Equal(new[] { "$/Shop/Main/readme.txt", "$/Shop/Main/src/app.js" }, Column((JArray)Tfs("Server", "GetLabelItems", token, collection, "Shop", "v1.0"), "Name"));
        }

        [Fact]
        public void CheckOutMakesAWorkspaceWhosePendingChangesAreUndoneAndDeleted()
        {
            var token = Token();
            var collection = Collection(token);
            Assert.Equal("Shop web store", (string)Tfs("Server", "CheckOut", token, collection, "desk", "$/Shop/Main/readme.txt"));
            // Workspace names start with the given name, then the owner with its backslash turned
            // into an underscore: "desk" and CORP\ana give "desk_CORP_ana".
            var workspace = (JObject)Tfs("Server", "GetWorkSpaces", token, collection).Single(w => ((string)w["Name"]).StartsWith("desk_CORP_ana"));
            var name = (string)workspace["Name"];
            Assert.Equal(@"CORP\ana", (string)workspace["Owner"]);
            // New workspaces map the whole server root.
            Assert.Equal("$/", (string)Tfs("Server", "GetWorkSpaceMapping", token, collection, name, @"CORP\ana").Single()["ServerItem"]);
            Assert.Equal(1, (int)Tfs("Server", "GetPendingSets", token, collection, "Shop").Single(p => (string)p["Name"] == name)["Changes"]);
            var change = Tfs("Server", "GetPendingChanges", token, collection, "Shop", name).Single();
            Assert.Equal(new[] { "$/Shop/Main/readme.txt", "Edit", "N" }, new[] { (string)change["ServerItem"], (string)change["Change"], (string)change["Lock"] });

            // Unlock with "S" reports one item, and afterwards the workspace has no pending set
            // listed.
            Assert.Equal(1, (int)Tfs("Server", "Unlock", token, collection, name, "$/Shop/Main/readme.txt", "S"));
            Assert.DoesNotContain(name, Column((JArray)Tfs("Server", "GetPendingSets", token, collection, "Shop"), "Name"));
            Tfs("Server", "CheckOut", token, collection, "desk", "$/Shop/Main/readme.txt");
            Tfs("Server", "UndoPendingChanges", token, collection, "desk", "$/Shop/Main/readme.txt");
            // Once the edit is undone, asking for the workspace's pending changes is an error, not
            // an empty list.
            Assert.Contains("PendingSet Not Found", Message("Server", "GetPendingChanges", token, collection, "Shop", name));

            // The mapping is removed before the workspace itself is deleted.
            Tfs("Server", "DeleteWorkSpaceMapping", token, collection, name, @"CORP\ana", null, "$/");
            Assert.Empty(Tfs("Server", "GetWorkSpaceMapping", token, collection, name, @"CORP\ana"));
            Tfs("Server", "DeleteWorkSpace", token, collection, name, @"CORP\ana", null);
            Assert.DoesNotContain(name, Column((JArray)Tfs("Server", "GetWorkSpaces", token, collection), "Name"));
            // Checking in through a deleted workspace is refused rather than making a new one.
            Assert.Contains("WorkSpace not found", Message("Server", "CheckIn", token, collection, "desk", "$/Shop/Main/readme.txt", "x", "no workspace"));
        }

        [Fact]
        public void QueuedBuildIsListedWithItsChangesetsAndStopped()
        {
            var token = Token();
            var collection = Collection(token);
            // Enabled is an "S"/"N" flag. The second definition is disabled.
            Assert.Equal(new[] { "S", "N" }, Column((JArray)Tfs("Build", "Builds", token, collection, "Shop"), "Enabled"));
            Tfs("Build", "QueueBuild", token, collection, "Shop", "Shop CI");
            // The last row is the build just queued.
            var build = Tfs("Build", "BuildDetails", token, collection, "Shop", "Shop CI").Last();
            var number = (string)build["Number"];
            // Numbers read definition name, "_", today's date as yyyyMMdd, ".", then a counter.
            Assert.StartsWith("Shop CI_" + DateTime.Now.ToString("yyyyMMdd") + ".", number);
            Assert.Equal("InProgress", (string)build["Status"]);
            Assert.Equal("Ana Lima", (string)build["RequestedBy"]);
            // The first build lists earlier changesets, including the project's first import.
            Assert.Contains("Shop: first import", Column((JArray)Tfs("Changeset", "BuildChangeSets", token, collection, "Shop", "Shop CI", number), "Comment"));
            Assert.Empty(Tfs("WorkItem", "BuildWorkItems", token, collection, "Shop", number));

            // Stopping turns the status to Stopped; the build stays listed.
            Tfs("Build", "StopBuild", token, collection, "Shop", "Shop CI", number);
            Assert.Equal("Stopped", (string)Tfs("Build", "BuildDetails", token, collection, "Shop", "Shop CI").Last()["Status"]);
            Tfs("Build", "QueueBuild", token, collection, "Shop", "Shop CI");
            var next = (string)Tfs("Build", "BuildDetails", token, collection, "Shop", "Shop CI").Last()["Number"];
            // Each queued build gets a new number.
            Assert.NotEqual(number, next);
            // A build queued right after another lists no changesets.
            Assert.Empty(Tfs("Changeset", "BuildChangeSets", token, collection, "Shop", "Shop CI", next));
            // A disabled definition cannot be queued. Another definition is refused with the
            // server's own error.
            Assert.Contains("is disabled", Message("Build", "QueueBuild", token, collection, "Shop", "Shop Nightly"));
            Assert.Contains("TF215016", Message("Build", "QueueBuild", token, collection, "Shop", "Shop Release"));
            // An unknown build number is reported as not found.
            Assert.Contains("Build Not Found", Message("Build", "StopBuild", token, collection, "Shop", "Shop CI", "Shop CI_19990101.1"));
        }

        [Fact]
        public void WorkItemsFollowTheirTypesTransitionsAndAnswerQueries()
        {
            var token = Token();
            var collection = Collection(token);
            // Lists come in the server's own order.
            Assert.Equal(new[] { "Bug", "Task" }, List("WorkItem", "GetWorkItemTypes", token, collection, "Shop"));
            Assert.Equal(new[] { "Active", "Resolved" }, List("WorkItem", "GetStates", token, collection, "Shop", "Bug", "Active"));
            // The empty last argument still yields every reason for entering Resolved.
            Assert.Equal(new[] { "Fixed", "As Designed", "Cannot Reproduce" }, List("WorkItem", "GetReasons", token, collection, "Shop", "Bug", "Resolved", ""));
            Assert.Equal(new[] { "Ana Lima", "Rui Costa" }, List("WorkItem", "GetAssignedTo", token, collection));
            Assert.Equal(new[] { "Shop", @"Shop\Web", @"Shop\Web\Checkout", @"Shop\Api" }, List("Server", "GetAreas", token, collection, "Shop"));
            Assert.Equal(new[] { "Shop", @"Shop\Sprint 1", @"Shop\Sprint 2" }, List("Server", "GetIterations", token, collection, "Shop"));

            // A unique title lets Single find this run's item among those left by earlier runs.
            var title = "Cart loses items " + Guid.NewGuid().ToString("N");
            Tfs("WorkItem", "CreateWorkItem", token, collection, new JObject { ["Project"] = "Shop", ["Type"] = "Bug", ["Title"] = title, ["AssignedTo"] = "Ana Lima", ["AreaPath"] = @"Shop\Web" });
            var item = Tfs("WorkItem", "ProjectWorkItems", token, collection, "Shop").Single(w => (string)w["Title"] == title);
            Assert.Equal(new[] { "Bug", "Active", "Ana Lima" }, new[] { (string)item["Type"], (string)item["State"], (string)item["AssignedTo"] });
            var id = (int)item["WorkItem"];
            var activeBugs = Tfs("Query", "Queries", token, collection, "Shop", "Shared Queries").Single();
            Assert.Equal("Active Bugs", (string)activeBugs["Query"]);
            Assert.Contains(id, Tfs("Query", "ExecuteQuery", token, collection, (string)activeBugs["Id"]).Select(w => (int)w["WorkItem"]));

            // Active cannot move straight to Closed; the reply names the field that failed.
            Assert.Contains("Invalid fields: State", Message("WorkItem", "UpdateWorkItem", token, collection, new JObject { ["Id"] = id, ["Title"] = title, ["State"] = "Closed" }));
            Assert.Contains("Invalid fields: Reason", Message("WorkItem", "UpdateWorkItem", token, collection, new JObject { ["Id"] = id, ["Title"] = title, ["State"] = "Resolved", ["Reason"] = "Verified" }));
            // All failing fields are reported together, comma-separated, using their display
            // names.
            Assert.Contains("Invalid fields: Title, Assigned To, Area Path", Message("WorkItem", "CreateWorkItem", token, collection, new JObject { ["Project"] = "Shop", ["Type"] = "Task", ["AssignedTo"] = "Zoe", ["AreaPath"] = @"Shop\Mobile" }));
            // Resolved without a Reason is accepted.
            Tfs("WorkItem", "UpdateWorkItem", token, collection, new JObject { ["Id"] = id, ["Title"] = title + " on refresh", ["State"] = "Resolved" });
            Assert.Equal("Resolved", (string)Tfs("WorkItem", "ProjectWorkItems", token, collection, "Shop").Single(w => (int)w["WorkItem"] == id)["State"]);
            // Resolved items drop out of the Active Bugs results.
            Assert.DoesNotContain(id, Tfs("Query", "ExecuteQuery", token, collection, (string)activeBugs["Id"]).Select(w => (int)w["WorkItem"]));
            var mine = (string)Tfs("Query", "Queries", token, collection, "Shop", "My Queries").Single()["Id"];
            Assert.Contains(title + " on refresh", Column((JArray)Tfs("Query", "ExecuteQuery", token, collection, mine), "Title"));
            // My Queries run as the caller, so another user's token does not see this user's
            // items.
            Assert.DoesNotContain(title + " on refresh", Column((JArray)Tfs("Query", "ExecuteQuery", Token(@"CORP\rui"), collection, mine), "Title"));
        }

        [Fact]
        public void UnknownUsersCollectionsProjectsItemsAndWorkItemsAnswerTheServersErrors()
        {
            var uid = SignIn();
            // A user the server does not know is refused when the token is issued.
            Assert.Contains("TF30063", Message("Connection", "GetToken", "http://tfs.example:8080/tfs", @"CORP\zoe", Encryption.Encrypt("pw", uid), uid));
            Assert.Contains(EvviVio.Resources.Messages.MSG_005, Message("Server", "Collections", "never-issued"));
            // A name without a domain is accepted too.
            var token = Token("ana");
            var collection = Collection(token);
            var unknown = Guid.NewGuid().ToString();
            Assert.Contains($"team project collection {unknown} does not exist", Message("Server", "Projects", token, unknown));
            Assert.Contains($"team project collection {unknown} does not exist", Message("Server", "SourceControl", token, unknown, "$/Shop"));
            Assert.Contains("TF200016: The following project does not exist: Mobile", Message("WorkItem", "ProjectWorkItems", token, collection, "Mobile"));
            Assert.Contains("TF200016", Message("Build", "Builds", token, collection, "Mobile"));
            // Asking for the latest version of a missing item gives the server's error. Asking for
            // a labelled version gives "Item not found" instead.
            Assert.Contains("TF14019: The item $/Shop/Main/none.txt could not be found", Message("Server", "DownloadFile", token, collection, "$/Shop/Main/none.txt", "", "", "", ""));
            Assert.Contains("Item not found", Message("Server", "DownloadFile", token, collection, "$/Shop/Main/none.txt", "", "v1.0", "", ""));
            Assert.Contains("TF26198", Message("WorkItem", "UpdateWorkItem", token, collection, new JObject { ["Id"] = 99999, ["Title"] = "x" }));
            Assert.Contains("TF14061", Message("Server", "GetWorkSpaceMapping", token, collection, "nobody", "CORP\\ana"));
        }

        [Fact]
        public void TemplatesAndDefaultSortAreServedWithoutAServer()
        {
            // DefaultSort needs no server or valid token. Builds sort by StartTime, newest first;
            // work items have no default sort.
            var sort = Value(string.Format(Bridge, "Server"), "DefaultSort", "any", "Build");
            Assert.Equal("StartTime", (string)sort[0]["Column"]);
            Assert.Equal("No", (string)sort[0]["Ascending"]);
            Assert.Empty(Value(string.Format(Bridge, "Server"), "DefaultSort", "any", "WorkItem"));
            var filter = EntityTranslator.FilterTemplate();
            // Filters rely on this column order.
            Assert.Equal(new[] { "Column", "Operator", "Value", "AndOr" }, new[] { filter.Columns[0].ColumnName, filter.Columns[1].ColumnName, filter.Columns[2].ColumnName, filter.Columns[3].ColumnName });
        }

        [Fact]
        public void EntityTranslatorMapsClientObjectsToRowsWithHiddenIds()
        {
            // The collection name is copied into every row. The Id column stays in the table but
            // is marked hidden with "S".
            var projects = EntityTranslator.ToModel(new[] { new ProjectInfo("vstfs:///Classification/TeamProject/1", "Shop") }, "DefaultCollection");
            Assert.Equal("Shop", projects.Rows[0]["Project"]);
            Assert.Equal("DefaultCollection", projects.Rows[0]["Collection"]);
            Assert.Equal("S", projects.Columns["Id"].ExtendedProperties["Hide"]);

            var pending = EntityTranslator.ToModel(new[]
            {
                new PendingSet { Name = "ws", OwnerName = "ana", Type = PendingSetType.Workspace, PendingChanges = new[] { new PendingChange { ServerItem = "$/Shop/a.cs", ChangeType = ChangeType.Edit, IsLock = true } } }
            });
            // Changes counts the set's pending changes, and Type is the enum name as text.
            Assert.Equal(1, pending.Rows[0]["Changes"]);
            Assert.Equal("Workspace", pending.Rows[0]["Type"]);
            var changes = EntityTranslator.ToModel(new[] { new PendingChange { ServerItem = "$/Shop/a.cs", ChangeType = ChangeType.Edit, IsLock = true } });
            // IsLock true becomes the "S" flag.
            Assert.Equal("S", changes.Rows[0]["Lock"]);
            Assert.Equal("Edit", changes.Rows[0]["Change"]);
        }
    }
}
