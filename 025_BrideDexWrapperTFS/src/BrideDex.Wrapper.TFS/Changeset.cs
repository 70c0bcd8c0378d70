/*
 * Serves a project collection's version-control history as DataTables. Each public method reaches
 * the collection through the shared Connection and asks its VersionControlServer, or its build
 * server, for changesets, changes or shelvesets. It then passes the result to
 * EntityTranslator.ToModel, whose overload is picked by the result's type. collectionId must be a
 * GUID string, because GetTfsConnection parses it.
 */
using System.Data;
using System.Linq;
using BrideDex.Wrapper.TFS.Entity;
using Microsoft.TeamFoundation.Build.Client;
using Microsoft.TeamFoundation.VersionControl.Client;

namespace BrideDex.Wrapper.TFS
{
    public class Changeset
    {
        private readonly Connection oConnection;

        public Changeset(Connection connection)
        {
            oConnection = connection;
        }

        /// <summary>The project's changesets (isbranch "S": the project path is a branch to follow through merges).</summary>
        public DataTable Changesets(string collectionId, string project, string isbranch)
        {
            // Server paths need the "$/" root: "Main" becomes "$/Main", and "$/Main" is left
            // unchanged.
            var path = project.StartsWith("$/") ? project : "$/" + project;
            // Branches are followed only when isbranch is exactly "S"; null or any other value
            // leaves FollowBranches false.
            return EntityTranslator.ToModel(Service(collectionId).QueryHistory(new QueryHistoryParameters(path, RecursionType.Full) { FollowBranches = isbranch == "S" }));
        }

        public DataTable Changes(string collectionId, int changesetId)
        {
            return EntityTranslator.ToModel(Service(collectionId).GetChangeset(changesetId).Changes);
        }

        public DataTable BuildChangesets(string collectionId, string project, string builddef, string number)
        {
            var build = Build.Find(oConnection.GetTfsConnection(collectionId).GetService<IBuildServer>(), project, builddef, number);
            // The associated changesets arrive as a list of summaries, so the table built from
            // them has no Date column.
            return EntityTranslator.ToModel(InformationNodeConverters.GetAssociatedChangesets(build));
        }

        public DataTable GetHistory(string collectionId, string path)
        {
            // Unlike Changesets, the path is used as given, with no "$/" prefix added and no
            // branches followed.
            return EntityTranslator.ToModel(Service(collectionId).QueryHistory(new QueryHistoryParameters(path, RecursionType.Full)));
        }

        public DataTable ShelveSets(string collectionId, string name, string owner)
        {
            return EntityTranslator.ToModel(Service(collectionId).QueryShelvesets(name, owner));
        }

        public DataTable ShelveSetPendingSets(string collectionId, string name, string owner)
        {
            return EntityTranslator.ToModel(Service(collectionId).QueryShelvedChanges(name, owner));
        }

        public DataTable ShelveSetChanges(string collectionId, string name, string owner)
        {
            // Flattens the changes of every pending set into one array, so the rows no longer show
            // which shelveset each change came from.
            return EntityTranslator.ToModel(Service(collectionId).QueryShelvedChanges(name, owner).SelectMany(p => p.PendingChanges).ToArray());
        }

        /// <summary>
        /// Each call fetches the collection again, and GetTfsConnection re-checks authentication
        /// every time.
        /// </summary>
        private VersionControlServer Service(string collectionId) => oConnection.GetTfsConnection(collectionId).GetService<VersionControlServer>();
    }
}
