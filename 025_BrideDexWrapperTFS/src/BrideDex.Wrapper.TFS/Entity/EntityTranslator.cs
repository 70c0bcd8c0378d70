/*
 * Maps each TFS client type to a named DataTable with one row per object. The values in each row
 * array are in the same order as the column names given with them. Every overload builds its table
 * through Table. Every column is typed object, except a column named "Id", which goes through
 * AddExtendedColumn with "S". Boolean flags go through ToSN. The two templates return empty tables
 * for a client to fill.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrideDex.Aura.Instruments;
using Microsoft.TeamFoundation.Build.Client;
using Microsoft.TeamFoundation.Server;
using Microsoft.TeamFoundation.VersionControl.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using TfsChangeset = Microsoft.TeamFoundation.VersionControl.Client.Changeset;
using TfsWorkItem = Microsoft.TeamFoundation.WorkItemTracking.Client.WorkItem;

namespace BrideDex.Wrapper.TFS.Entity
{
    /// <summary>
    /// Turns the TFS client's objects into the tables a client shows; "Id" columns are hidden.
    /// </summary>
    public static class EntityTranslator
    {
        /// <summary>
        /// The collection argument is written into every row, and the project's Uri becomes its Id.
        /// </summary>
        public static DataTable ToModel(ProjectInfo[] projects, string collection) =>
            Table("Projects", new[] { "Project", "Collection", "Id" }, projects.Select(p => new object[] { p.Name, collection, p.Uri }));

        public static DataTable ToModel(Item[] items) =>
            Table("Items", new[] { "Name", "Type", "ChangesetId", "CheckinDate", "Id" },
                items.Select(i => new object[] { i.ServerItem, i.ItemType.ToString(), i.ChangesetId, i.CheckinDate, i.ItemId }));

        public static DataTable ToModel(IEnumerable<Identity> identities) =>
            Table("Identities", new[] { "Name", "Account", "Domain", "Id" },
                identities.Select(i => new object[] { i.DisplayName, i.AccountName, i.Domain, i.Sid }));

        public static DataTable ToModel(PendingSet[] pendingSets) =>
            Table("PendingSets", new[] { "Name", "Owner", "Computer", "Type", "Changes" },
                pendingSets.Select(p => new object[] { p.Name, p.OwnerName, p.Computer, p.Type.ToString(), p.PendingChanges.Length }));

        public static DataTable ToModel(PendingChange[] changes) =>
            Table("PendingChanges", new[] { "ServerItem", "Change", "Lock", "Id" },
                changes.Select(c => new object[] { c.ServerItem, c.ChangeType.ToString(), c.IsLock.ToSN(), c.ItemId }));

        public static DataTable ToModel(VersionControlLabel[] labels) =>
            Table("Labels", new[] { "Name", "Owner", "Comment", "Date", "Id" },
                labels.Select(l => new object[] { l.Name, l.OwnerName, l.Comment, l.LastModifiedDate, l.LabelId }));

        public static DataTable ToModel(Workspace[] workspaces) =>
            Table("Workspaces", new[] { "Name", "Owner", "Computer", "Comment" },
                workspaces.Select(w => new object[] { w.Name, w.OwnerName, w.Computer, w.Comment }));

        public static DataTable ToModel(WorkingFolder[] folders) =>
            Table("WorkingFolders", new[] { "ServerItem", "LocalItem", "Cloaked" },
                folders.Select(f => new object[] { f.ServerItem, f.LocalItem, f.IsCloaked.ToSN() }));

        public static DataTable ToModel(IEnumerable<BranchObject> branches) =>
            Table("Branches", new[] { "Branch", "Parent", "Owner", "Date" },
                branches.Select(b => new object[] { b.Properties.RootItem.Item, b.Properties.ParentBranch?.Item, b.Properties.Owner, b.DateCreated }));

        public static DataTable ToModel(IBuildDefinition[] definitions) =>
            Table("Builds", new[] { "Build", "Description", "Enabled", "Id" },
                definitions.Select(d => new object[] { d.Name, d.Description, d.Enabled.ToSN(), d.Id }));

        public static DataTable ToModel(IBuildDetail[] builds) =>
            Table("BuildDetails", new[] { "Number", "Status", "RequestedBy", "StartTime", "FinishTime" },
                builds.Select(b => new object[] { b.BuildNumber, b.Status.ToString(), b.RequestedBy, b.StartTime, b.FinishTime }));

        /// <summary>
        /// This table and the one built from changeset summaries share the name "Changesets" but
        /// not their columns: this one has Date and uses the owner's display name.
        /// </summary>
        public static DataTable ToModel(IEnumerable<TfsChangeset> changesets) =>
            Table("Changesets", new[] { "Changeset", "Owner", "Date", "Comment" },
                changesets.Select(c => new object[] { c.ChangesetId, c.OwnerDisplayName, c.CreationDate, c.Comment }));

        public static DataTable ToModel(Change[] changes) =>
            Table("Changes", new[] { "ServerItem", "Change" }, changes.Select(c => new object[] { c.Item.ServerItem, c.ChangeType.ToString() }));

        public static DataTable ToModel(List<IChangesetSummary> changesets) =>
            Table("Changesets", new[] { "Changeset", "Owner", "Comment" },
                changesets.Select(c => new object[] { c.ChangesetId, c.CheckedInBy, c.Comment }));

        public static DataTable ToModel(Shelveset[] shelvesets) =>
            Table("Shelvesets", new[] { "Name", "Owner", "Date", "Comment" },
                shelvesets.Select(s => new object[] { s.Name, s.OwnerName, s.CreationDate, s.Comment }));

        public static DataTable ToModel(List<QueryDefinition> queries) =>
            Table("Queries", new[] { "Query", "Path", "Id" }, queries.Select(q => new object[] { q.Name, q.Path, q.Id }));

        /// <summary>
        /// The collection is cast and copied into an array so that the array overload builds the
        /// table.
        /// </summary>
        public static DataTable ToModel(WorkItemCollection workItems) => ToModel(workItems.Cast<TfsWorkItem>().ToArray());

        public static DataTable ToModel(TfsWorkItem[] workItems) =>
            Table("WorkItems", new[] { "WorkItem", "Type", "Title", "State", "AssignedTo" },
                workItems.Select(w => new object[] { w.Id, w.Type.Name, w.Title, w.State, w.Fields[CoreField.AssignedTo].Value }));

        /// <summary>The empty filter a client fills: column, operator, value, and/or.</summary>
        public static DataTable FilterTemplate() => new DataTable("Filter") { Columns = { "Column", "Operator", "Value", "AndOr" } };

        /// <summary>The empty sort a client fills: column, ascending (Yes/No).</summary>
        public static DataTable SortTemplate() => new DataTable("Sort") { Columns = { "Column", "Ascending" } };

        /// <summary>
        /// Every row array must follow the order of the columns. DataRowCollection.Add throws
        /// ArgumentException when a row has more values than there are columns, and it fills any
        /// missing trailing values with defaults.
        /// </summary>
        private static DataTable Table(string name, string[] columns, IEnumerable<object[]> rows)
        {
            var table = new DataTable(name);
            foreach (var column in columns)
            {
                // Only the exact, case-sensitive name "Id" gets the extended column; "ChangesetId"
                // and similar names are ordinary columns.
                if (column == "Id")
                {
                    table.Columns.AddExtendedColumn(column, "S");
                }
                else
                {
                    // Typing the column as object stores each value as given: ints, dates, strings
                    // or nulls, with no conversion.
                    table.Columns.Add(column, typeof(object));
                }
            }
            foreach (var row in rows)
            {
                table.Rows.Add(row);
            }
            // AcceptChanges marks every added row as Unchanged, so the table reports no pending
            // changes to whoever receives it.
            table.AcceptChanges();
            return table;
        }
    }
}
