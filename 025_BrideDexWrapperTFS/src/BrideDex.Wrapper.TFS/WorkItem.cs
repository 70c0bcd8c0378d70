using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrideDex.Wrapper.TFS.Entity;
using Microsoft.TeamFoundation.Build.Client;
using Microsoft.TeamFoundation.VersionControl.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using TfsWorkItem = Microsoft.TeamFoundation.WorkItemTracking.Client.WorkItem;

namespace BrideDex.Wrapper.TFS
{
    /// <summary>
    /// Work item queries and edits. Every call looks up the services it needs by collection id.
    /// </summary>
    public class WorkItem
    {
        /// <summary>
        /// The trailing space lets a WHERE clause be appended directly.
        /// </summary>
        private const string Select = "SELECT [System.Id], [System.Title] FROM WorkItems ";

        private readonly Connection oConnection;

        public WorkItem(Connection connection)
        {
            oConnection = connection;
        }

        public DataTable ProjectWorkItems(string collectionId, string project)
        {
            // The project goes in as the WIQL parameter @project, not as text in the query.
            var context = new Dictionary<string, string> { { "project", project } };
            return EntityTranslator.ToModel(Store(collectionId).Query(Select + "WHERE [System.TeamProject] = @project", context));
        }

        /// <summary>The project's work items that also meet a WIQL condition.</summary>
        public DataTable FilterProjectWorkItems(string collectionId, string project, string filter)
        {
            var context = new Dictionary<string, string> { { "project", project } };
            // The filter is wrapped in parentheses so an OR inside it stays under the project
            // condition. For example, "A OR B" becomes "... = @project AND (A OR B)". A blank
            // filter gives the same result as ProjectWorkItems.
            var where = "WHERE [System.TeamProject] = @project" + (string.IsNullOrWhiteSpace(filter) ? string.Empty : $" AND ({filter})");
            return EntityTranslator.ToModel(Store(collectionId).Query(Select + where, context));
        }

        public DataTable ChangesetWorkItems(string collectionId, int changesetId)
        {
            var service = oConnection.GetTfsConnection(collectionId).GetService<VersionControlServer>();
            return EntityTranslator.ToModel(service.GetChangeset(changesetId).WorkItems);
        }

        public DataTable BuildWorkItems(string collectionId, string projectName, string buildNumber)
        {
            var buildServer = oConnection.GetTfsConnection(collectionId).GetService<IBuildServer>();
            // Takes the first build whose number matches exactly. No match throws.
            var build = buildServer.QueryBuilds(projectName).FirstOrDefault(b => b.BuildNumber == buildNumber)
                        ?? throw new Exception("Build Not Found");
            var store = Store(collectionId);
            // Each associated work item is fetched from the store by its id, one call per item.
            return EntityTranslator.ToModel(InformationNodeConverters.GetAssociatedWorkItems(build).Select(w => store.GetWorkItem(w.WorkItemId)).ToArray());
        }

        public List<string> GetWorkItemTypes(string collectionId, string projectName)
        {
            return Store(collectionId).Projects[projectName].WorkItemTypes.Cast<WorkItemType>().Select(t => t.Name).ToList();
        }

        /// <summary>The states a work item of the type may move to from its current state.</summary>
        public List<string> GetStates(string collectionId, string projectName, string type, string currentState)
        {
            // An unsaved item of the type is used only to ask the type's rules. It is never saved.
            var item = New(collectionId, projectName, type);
            // AllowedValues is read after State is set, so it reflects that state.
            item.State = currentState;
            return item.Fields[CoreField.State].AllowedValues.Cast<string>().ToList();
        }

        public List<string> GetReasons(string collectionId, string projectName, string type, string currentState, string currentReason)
        {
            var item = New(collectionId, projectName, type);
            item.State = currentState;
            // State is set before Reason because the allowed reasons depend on the state.
            item.Reason = currentReason;
            return item.Fields[CoreField.Reason].AllowedValues.Cast<string>().ToList();
        }

        public List<string> GetAssignedTo(string collectionId)
        {
            return Store(collectionId).FieldDefinitions[CoreField.AssignedTo].AllowedValues.Cast<string>().ToList();
        }

        public void CreateWorkItem(string collectionId, WorkItemString workitem)
        {
            Save(New(collectionId, workitem.Project, workitem.Type), workitem);
        }

        public void UpdateWorkItem(string collectionId, WorkItemString workitem)
        {
            Save(Store(collectionId).GetWorkItem(workitem.Id), workitem);
        }

        /// <summary>The changesets linked to a work item.</summary>
        public DataTable ChangeSets(string collectionId, long id)
        {
            var service = oConnection.GetTfsConnection(collectionId).GetService<VersionControlServer>();
            // Only external links pointing at version control changesets are kept. Hyperlinks and
            // other artifact links are skipped.
            var changesets = Store(collectionId).GetWorkItem((int)id).Links.OfType<ExternalLink>()
                .Where(l => l.LinkedArtifactUri != null && l.LinkedArtifactUri.StartsWith("vstfs:///VersionControl/Changeset/", StringComparison.OrdinalIgnoreCase))
                .Select(l => service.ArtifactProvider.GetChangeset(new Uri(l.LinkedArtifactUri)))
                .ToArray();
            return EntityTranslator.ToModel(changesets);
        }

        private WorkItemStore Store(string collectionId) => oConnection.GetTfsConnection(collectionId).GetService<WorkItemStore>();

        private TfsWorkItem New(string collectionId, string projectName, string type) =>
            new TfsWorkItem(Store(collectionId).Projects[projectName].WorkItemTypes[type]);

        private static void Save(TfsWorkItem item, WorkItemString workitem)
        {
            item.Title = workitem.Title;
            item.Description = workitem.Description;
            // Empty values leave the item's current value in place. Title and Description are
            // always overwritten, even with null.
            if (!string.IsNullOrEmpty(workitem.State)) item.State = workitem.State;
            if (!string.IsNullOrEmpty(workitem.Reason)) item.Reason = workitem.Reason;
            if (!string.IsNullOrEmpty(workitem.AssignedTo)) item.Fields[CoreField.AssignedTo].Value = workitem.AssignedTo;
            if (!string.IsNullOrEmpty(workitem.AreaPath)) item.AreaPath = workitem.AreaPath;
            if (!string.IsNullOrEmpty(workitem.IterationPath)) item.IterationPath = workitem.IterationPath;
            // Validate lists the fields that break the type's rules. Any such field throws with
            // their names before Save, so nothing is written.
            var invalid = item.Validate().Cast<Field>().Select(f => f.Name).ToList();
            if (invalid.Any())
            {
                throw new Exception("Invalid fields: " + string.Join(", ", invalid));
            }
            item.Save();
        }
    }
}
