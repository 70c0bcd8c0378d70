// Stand-in (see Client.cs): version control. Items, changesets, workspaces and pending changes live in the collection's data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.TeamFoundation.VersionControl.Common
{
    public static class RepositoryConstants
    {
        public const string ServerRoot = "$/";
    }
}

namespace Microsoft.TeamFoundation.VersionControl.Client
{
    public enum RecursionType { None = 0, OneLevel = 1, Full = 2 }

    public enum ItemType { Any = 0, Folder = 1, File = 2 }

    /// <summary>
    /// Unlike the library's ChangeType, this enum has no Flags attribute, so a combined value such
    /// as Edit with Lock prints as a number rather than a list of names.
    /// </summary>
    public enum ChangeType { None = 1, Add = 2, Edit = 4, Encoding = 8, Rename = 16, Delete = 32, Undelete = 64, Branch = 128, Merge = 256, Lock = 512 }

    public enum PendingSetType { Workspace = 0, Shelveset = 1 }

    public enum WorkspaceLocation { Server = 0, Local = 1 }

    [Flags]
    public enum GetOptions { None = 0, Overwrite = 1, GetAll = 2 }

    public enum LockLevel { None = 0, CheckIn = 1, CheckOut = 2 }

    public class VersionSpec
    {
        public static VersionSpec Latest { get; } = new VersionSpec();
    }

    public class ItemSpec
    {
        public ItemSpec(string item, RecursionType recursionType)
        {
            Item = item;
            RecursionType = recursionType;
        }

        public string Item { get; }

        public RecursionType RecursionType { get; }

        internal bool Matches(string path) =>
            RecursionType == RecursionType.Full ? CollectionData.IsUnder(path, Item)
            : string.Equals(path, Item, StringComparison.OrdinalIgnoreCase)
              || RecursionType == RecursionType.OneLevel && string.Equals(path.Substring(0, path.LastIndexOf('/')), Item.TrimEnd('/'), StringComparison.OrdinalIgnoreCase);
    }

    public class ItemIdentifier
    {
        public string Item { get; set; }
    }

    /// <summary>One version of a file or folder.</summary>
    public class Item
    {
        public string ServerItem { get; set; }
        public ItemType ItemType { get; set; }
        public int ChangesetId { get; set; }
        public DateTime CheckinDate { get; set; }
        public int ItemId { get; set; }
        internal string Content { get; set; }

        public Stream DownloadFile() => new MemoryStream(Encoding.UTF8.GetBytes(Content ?? string.Empty));
    }

    public class ItemSet
    {
        public Item[] Items { get; set; }
    }

    public class VersionControlLabel
    {
        public string Name { get; set; }
        public string OwnerName { get; set; }
        public string Comment { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public int LabelId { get; set; }
        public Item[] Items { get; set; }
        internal string Scope { get; set; }
    }

    public class PendingChange
    {
        public string ServerItem { get; set; }
        public ChangeType ChangeType { get; set; }
        public bool IsLock { get; set; }
        public int ItemId { get; set; }

        /// <summary>Shelved content; this server keeps no shelvesets, so no pending change of one exists.</summary>
        public void DownloadShelvedFile(string localFileName) => throw new InvalidOperationException($"{ServerItem} is not shelved.");
    }

    public class PendingSet
    {
        public string Name { get; set; }
        public string OwnerName { get; set; }
        public string Computer { get; set; }
        public PendingSetType Type { get; set; }
        public PendingChange[] PendingChanges { get; set; }
    }

    public class WorkingFolder
    {
        public string ServerItem { get; set; }
        public string LocalItem { get; set; }
        public bool IsCloaked { get; set; }
    }

    /// <summary>A server workspace: its mappings to local folders and its pending changes.</summary>
    public class Workspace
    {
        private readonly CollectionData collection;
        private readonly List<WorkingFolder> folders = new List<WorkingFolder>();
        private readonly List<PendingChange> pending = new List<PendingChange>();

        internal Workspace(CollectionData collection)
        {
            this.collection = collection;
        }

        public string Name { get; set; }
        public string OwnerName { get; set; }
        public string Computer { get; set; }
        public string Comment { get; set; }
        public WorkingFolder[] Folders => folders.ToArray();

        public bool OwnerNameMatches(string ownerName) => string.Equals(OwnerName, ownerName, StringComparison.OrdinalIgnoreCase);

        public bool IsServerPathMapped(string serverPath) => folders.Any(f => !f.IsCloaked && CollectionData.IsUnder(serverPath, f.ServerItem));

        public void Map(string serverPath, string localPath) => folders.Add(new WorkingFolder { ServerItem = serverPath, LocalItem = localPath });

        /// <summary>Writes the latest version of the files to their local paths.</summary>
        public void Get(string[] items, VersionSpec version, RecursionType recursion, GetOptions options)
        {
            // The version and options are ignored: the latest content of every matching file is
            // always written, overwriting local files. The real Get honours both and skips files
            // the workspace already has.
            foreach (var item in collection.Latest().Where(i => i.ItemType == ItemType.File && items.Any(p => new ItemSpec(p, recursion).Matches(i.ServerItem))))
            {
                var local = GetLocalItemForServerItem(item.ServerItem);
                Directory.CreateDirectory(Path.GetDirectoryName(local));
                File.WriteAllText(local, item.Content);
            }
        }

        /// <summary>Pends an edit of a file; 0 when there is no such file or it is pending already.</summary>
        public int PendEdit(string path)
        {
            // Only a server path is looked up here, while the real PendEdit also takes a local
            // path.
            var item = collection.At(path);
            if (item == null || item.ItemType != ItemType.File || pending.Any(p => p.ItemId == item.ItemId))
            {
                return 0;
            }
            // This only resolves the local path, so an unmapped item throws. The local file's
            // read-only flag is left alone, while the real client makes it writable.
            GetLocalItemForServerItem(path);
            pending.Add(new PendingChange { ServerItem = item.ServerItem, ChangeType = ChangeType.Edit, ItemId = item.ItemId });
            return 1;
        }

        public string GetLocalItemForServerItem(string serverItem)
        {
            var folder = GetWorkingFolderForServerItem(serverItem);
            var relative = serverItem.Substring(Math.Min(serverItem.Length, folder.ServerItem.TrimEnd('/').Length)).TrimStart('/');
            return Path.Combine(folder.LocalItem, relative.Replace('/', Path.DirectorySeparatorChar));
        }

        public PendingChange[] GetPendingChanges() => pending.ToArray();

        public PendingChange[] GetPendingChanges(string item) => pending.Where(p => string.Equals(p.ServerItem, item, StringComparison.OrdinalIgnoreCase)).ToArray();

        /// <summary>Checks in the pending changes with the local files' content: the new changeset's number.</summary>
        public int CheckIn(PendingChange[] changes, string comment)
        {
            if (changes.Length == 0)
            {
                throw new TeamFoundationServerException("There are no pending changes to check in.");
            }
            // No conflict check is made: the local file's text becomes the new version even if
            // others checked in since. The real server reports a conflict instead.
            var changeset = collection.Commit(OwnerName, comment, DateTime.Now, new string[0],
                changes.Select(c => new KeyValuePair<string, string>(c.ServerItem, File.ReadAllText(GetLocalItemForServerItem(c.ServerItem)))).ToList());
            pending.RemoveAll(changes.Contains);
            return changeset.ChangesetId;
        }

        /// <summary>
        /// Only the pending change is dropped, and the local file keeps its edits. The real Undo
        /// restores the file's workspace version.
        /// </summary>
        public int Undo(string path) => pending.RemoveAll(p => string.Equals(p.ServerItem, path, StringComparison.OrdinalIgnoreCase));

        public int SetLock(string path, LockLevel lockLevel)
        {
            // Only this workspace's pending changes get the flag, nothing stops other workspaces,
            // and an item with no pending change gets no lock. The real server pends and enforces
            // a lock.
            var changes = pending.Where(p => string.Equals(p.ServerItem, path, StringComparison.OrdinalIgnoreCase)).ToList();
            changes.ForEach(p => p.IsLock = lockLevel != LockLevel.None);
            return changes.Count;
        }

        public bool Delete() => collection.Workspaces.Remove(this);

        /// <summary>The nearest mapping above the item.</summary>
        public WorkingFolder GetWorkingFolderForServerItem(string serverItem) =>
            folders.Where(f => CollectionData.IsUnder(serverItem, f.ServerItem)).OrderByDescending(f => f.ServerItem.Length).FirstOrDefault()
            ?? throw new TeamFoundationServerException($"There is no working folder mapping for {serverItem}.");

        public void DeleteMapping(WorkingFolder workingFolder) => folders.Remove(workingFolder);

        internal PendingSet PendingSet(IEnumerable<ItemSpec> items)
        {
            var changes = pending.Where(p => items.Any(i => i.Matches(p.ServerItem))).ToArray();
            return changes.Length == 0 ? null : new PendingSet { Name = Name, OwnerName = OwnerName, Computer = Computer, Type = PendingSetType.Workspace, PendingChanges = changes };
        }
    }

    public class CreateWorkspaceParameters
    {
        public CreateWorkspaceParameters(string workspaceName)
        {
            WorkspaceName = workspaceName;
        }

        public string WorkspaceName { get; }
        public string OwnerName { get; set; }
        public WorkspaceLocation? Location { get; set; }
    }

    public class BranchProperties
    {
        public ItemIdentifier RootItem { get; set; }
        public ItemIdentifier ParentBranch { get; set; }
        public string Owner { get; set; }
    }

    public class BranchObject
    {
        public BranchProperties Properties { get; set; }
        public DateTime DateCreated { get; set; }
    }

    public class Change
    {
        public Item Item { get; set; }
        public ChangeType ChangeType { get; set; }
    }

    public class Changeset : Build.Client.IChangesetSummary
    {
        public int ChangesetId { get; set; }
        public string OwnerDisplayName { get; set; }
        public DateTime CreationDate { get; set; }
        public string Comment { get; set; }
        public Change[] Changes { get; set; }
        public WorkItemTracking.Client.WorkItem[] WorkItems { get; set; }
        string Build.Client.IChangesetSummary.CheckedInBy => OwnerDisplayName;
    }

    public class Shelveset
    {
        public string Name { get; set; }
        public string OwnerName { get; set; }
        public DateTime CreationDate { get; set; }
        public string Comment { get; set; }
    }

    public class QueryHistoryParameters
    {
        public QueryHistoryParameters(string item, RecursionType recursionType)
        {
            Item = item;
            RecursionType = recursionType;
        }

        public string Item { get; }
        public RecursionType RecursionType { get; }
        public bool FollowBranches { get; set; }
    }

    public class VersionControlArtifactProvider
    {
        private readonly VersionControlServer server;

        internal VersionControlArtifactProvider(VersionControlServer server)
        {
            this.server = server;
        }

        /// <summary>The changeset of a vstfs:///VersionControl/Changeset/N link.</summary>
        public Changeset GetChangeset(Uri artifactUri) => server.GetChangeset(int.Parse(artifactUri.Segments.Last()));
    }

    public class VersionControlServer
    {
        private readonly CollectionData collection;
        private readonly Server.Identity user;

        internal VersionControlServer(CollectionData collection, Server.Identity user)
        {
            this.collection = collection;
            this.user = user;
        }

        public string AuthorizedUser => TfsServer.UniqueName(user);

        public VersionControlArtifactProvider ArtifactProvider => new VersionControlArtifactProvider(this);

        /// <summary>The item, or the items of its folder that the last segment's wildcard (* and ?) matches.</summary>
        public ItemSet GetItems(string path)
        {
            var name = path.Substring(path.LastIndexOf('/') + 1);
            if (name.IndexOfAny(new[] { '*', '?' }) < 0)
            {
                return new ItemSet { Items = collection.Latest().Where(i => string.Equals(i.ServerItem, path, StringComparison.OrdinalIgnoreCase)).ToArray() };
            }
            var folder = path.Substring(0, path.LastIndexOf('/'));
            var pattern = new Regex("^" + Regex.Escape(name == "*.*" ? "*" : name).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
            return new ItemSet
            {
                Items = collection.Latest().Where(i => string.Equals(i.ServerItem.Substring(0, i.ServerItem.LastIndexOf('/')), folder, StringComparison.OrdinalIgnoreCase)
                                                       && pattern.IsMatch(i.ServerItem.Substring(i.ServerItem.LastIndexOf('/') + 1)))
                    .OrderBy(i => i.ServerItem).ToArray()
            };
        }

        public Item GetItem(string path) => collection.At(path) ?? throw NotFound(path);

        public Item GetItem(int id, int changesetNumber) =>
            collection.Versions.LastOrDefault(v => v.ItemId == id && v.ChangesetId <= changesetNumber) ?? throw NotFound($"{id};C{changesetNumber}");

        public VersionControlLabel[] QueryLabels(string labelName, string labelScope, string owner, bool includeItems) =>
            QueryLabels(labelName, labelScope, owner, includeItems, null, null);

        /// <summary>The labels by name, scope and owner (null: any); with a filter item, the labels holding it, with that item only.</summary>
        public VersionControlLabel[] QueryLabels(string labelName, string labelScope, string owner, bool includeItems, string filterItem, VersionSpec versionFilterItem) =>
            collection.Labels.Where(l => (labelName == null || string.Equals(l.Name, labelName, StringComparison.OrdinalIgnoreCase))
                                         && (labelScope == null || CollectionData.IsUnder(labelScope, l.Scope) || CollectionData.IsUnder(l.Scope, labelScope))
                                         && (owner == null || string.Equals(l.OwnerName, owner, StringComparison.OrdinalIgnoreCase)))
                .Select(l => new VersionControlLabel
                {
                    Name = l.Name,
                    OwnerName = l.OwnerName,
                    Comment = l.Comment,
                    LastModifiedDate = l.LastModifiedDate,
                    LabelId = l.LabelId,
                    Scope = l.Scope,
                    Items = includeItems ? l.Items.Where(i => filterItem == null || string.Equals(i.ServerItem, filterItem, StringComparison.OrdinalIgnoreCase)).ToArray() : null
                })
                .Where(l => filterItem == null || l.Items.Length > 0).ToArray();

        public PendingSet[] QueryShelvedChanges(string shelvesetName, string shelvesetOwner) => new PendingSet[0];

        public PendingSet[] QueryShelvedChanges(string shelvesetName, string shelvesetOwner, ItemSpec[] itemSpecs, bool includeDownloadInfo) => new PendingSet[0];

        public Shelveset[] QueryShelvesets(string shelvesetName, string shelvesetOwner) => new Shelveset[0];

        /// <summary>The workspaces by name, owner and computer (null: any).</summary>
        public Workspace[] QueryWorkspaces(string workspaceName, string workspaceOwner, string computer) =>
            collection.Workspaces.Where(w => (workspaceName == null || string.Equals(w.Name, workspaceName, StringComparison.OrdinalIgnoreCase))
                                             && (workspaceOwner == null || w.OwnerNameMatches(workspaceOwner))
                                             && (computer == null || string.Equals(w.Computer, computer, StringComparison.OrdinalIgnoreCase))).ToArray();

        public Workspace CreateWorkspace(CreateWorkspaceParameters parameters)
        {
            // Location is ignored, and a duplicate name is added as a second workspace. The real
            // server honours Location and refuses a name the owner already uses.
            var workspace = new Workspace(collection) { Name = parameters.WorkspaceName, OwnerName = parameters.OwnerName ?? AuthorizedUser, Computer = Dns.GetHostName(), Comment = string.Empty };
            collection.Workspaces.Add(workspace);
            return workspace;
        }

        public Workspace GetWorkspace(string workspaceName, string workspaceOwner) =>
            QueryWorkspaces(workspaceName, workspaceOwner, null).FirstOrDefault()
            ?? throw new TeamFoundationServerException($"TF14061: The workspace {workspaceName};{workspaceOwner} does not exist.");

        public PendingSet[] GetPendingSets(string[] items, RecursionType recursion) =>
            QueryPendingSets(items.Select(i => new ItemSpec(i, recursion)).ToArray(), null, null);

        public PendingSet[] QueryPendingSets(ItemSpec[] itemSpecs, string workspaceName, string workspaceOwner) =>
            QueryWorkspaces(workspaceName, workspaceOwner, null).Select(w => w.PendingSet(itemSpecs)).Where(p => p != null).ToArray();

        /// <summary>
        /// The recursion is ignored and every branch is returned, child branches included, while
        /// the real method returns only root branches unless asked to recurse.
        /// </summary>
        public BranchObject[] QueryRootBranchObjects(RecursionType recursion) => collection.Branches.ToArray();

        /// <summary>The changesets that changed the item (or, recursively, the items under it), newest first.</summary>
        public IEnumerable<Changeset> QueryHistory(QueryHistoryParameters parameters) =>
            collection.Changesets.Where(c => c.Changes.Any(ch => new ItemSpec(parameters.Item, parameters.RecursionType).Matches(ch.Item.ServerItem)))
                .OrderByDescending(c => c.ChangesetId).ToList();

        public Changeset GetChangeset(int changesetId) =>
            collection.Changesets.FirstOrDefault(c => c.ChangesetId == changesetId)
            ?? throw new TeamFoundationServerException($"Changeset {changesetId} does not exist.");

        private static Exception NotFound(string item) =>
            new TeamFoundationServerException($"TF14019: The item {item} could not be found in your workspace, or you do not have permission to access it.");
    }
}
