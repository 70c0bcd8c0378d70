// Stand-in (see Client.cs): version control types. Calls that ask the server fail as unreachable.
using System;
using System.Collections.Generic;
using System.IO;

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
    }

    public class ItemIdentifier
    {
        public string Item { get; set; }
    }

    public class Item
    {
        public string ServerItem { get; set; }
        public ItemType ItemType { get; set; }
        public int ChangesetId { get; set; }
        public DateTime CheckinDate { get; set; }
        public int ItemId { get; set; }

        public Stream DownloadFile() => throw Unreachable.Error();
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
    }

    public class PendingChange
    {
        public string ServerItem { get; set; }
        public ChangeType ChangeType { get; set; }
        public bool IsLock { get; set; }
        public int ItemId { get; set; }

        public void DownloadShelvedFile(string localFileName) => throw Unreachable.Error();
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

    public class Workspace
    {
        public string Name { get; set; }
        public string OwnerName { get; set; }
        public string Computer { get; set; }
        public string Comment { get; set; }
        public WorkingFolder[] Folders { get; set; }

        public bool OwnerNameMatches(string ownerName) => string.Equals(OwnerName, ownerName, StringComparison.OrdinalIgnoreCase);
        public bool IsServerPathMapped(string serverPath) => throw Unreachable.Error();
        public void Map(string serverPath, string localPath) => throw Unreachable.Error();
        public void Get(string[] items, VersionSpec version, RecursionType recursion, GetOptions options) => throw Unreachable.Error();
        public int PendEdit(string path) => throw Unreachable.Error();
        public string GetLocalItemForServerItem(string serverItem) => throw Unreachable.Error();
        public PendingChange[] GetPendingChanges() => throw Unreachable.Error();
        public int CheckIn(PendingChange[] changes, string comment) => throw Unreachable.Error();
        public int Undo(string path) => throw Unreachable.Error();
        public int SetLock(string path, LockLevel lockLevel) => throw Unreachable.Error();
        public bool Delete() => throw Unreachable.Error();
        public WorkingFolder GetWorkingFolderForServerItem(string serverItem) => throw Unreachable.Error();
        public void DeleteMapping(WorkingFolder workingFolder) => throw Unreachable.Error();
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

    public class Changeset
    {
        public int ChangesetId { get; set; }
        public string OwnerDisplayName { get; set; }
        public DateTime CreationDate { get; set; }
        public string Comment { get; set; }
        public Change[] Changes { get; set; }
        public WorkItemTracking.Client.WorkItem[] WorkItems { get; set; }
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
        public Changeset GetChangeset(Uri artifactUri) => throw Unreachable.Error();
    }

    public class VersionControlServer
    {
        public string AuthorizedUser => throw Unreachable.Error();
        public VersionControlArtifactProvider ArtifactProvider => throw Unreachable.Error();
        public ItemSet GetItems(string path) => throw Unreachable.Error();
        public Item GetItem(string path) => throw Unreachable.Error();
        public Item GetItem(int id, int changesetNumber) => throw Unreachable.Error();
        public VersionControlLabel[] QueryLabels(string labelName, string labelScope, string owner, bool includeItems) => throw Unreachable.Error();
        public VersionControlLabel[] QueryLabels(string labelName, string labelScope, string owner, bool includeItems, string filterItem, VersionSpec versionFilterItem) => throw Unreachable.Error();
        public PendingSet[] QueryShelvedChanges(string shelvesetName, string shelvesetOwner) => throw Unreachable.Error();
        public PendingSet[] QueryShelvedChanges(string shelvesetName, string shelvesetOwner, ItemSpec[] itemSpecs, bool includeDownloadInfo) => throw Unreachable.Error();
        public Shelveset[] QueryShelvesets(string shelvesetName, string shelvesetOwner) => throw Unreachable.Error();
        public Workspace[] QueryWorkspaces(string workspaceName, string workspaceOwner, string computer) => throw Unreachable.Error();
        public Workspace CreateWorkspace(CreateWorkspaceParameters parameters) => throw Unreachable.Error();
        public Workspace GetWorkspace(string workspaceName, string workspaceOwner) => throw Unreachable.Error();
        public PendingSet[] GetPendingSets(string[] items, RecursionType recursion) => throw Unreachable.Error();
        public PendingSet[] QueryPendingSets(ItemSpec[] itemSpecs, string workspaceName, string workspaceOwner) => throw Unreachable.Error();
        public BranchObject[] QueryRootBranchObjects(RecursionType recursion) => throw Unreachable.Error();
        public IEnumerable<Changeset> QueryHistory(QueryHistoryParameters parameters) => throw Unreachable.Error();
        public Changeset GetChangeset(int changesetId) => throw Unreachable.Error();
    }
}
