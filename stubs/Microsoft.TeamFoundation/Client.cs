// Stand-in: the Team Foundation Server client object model (Microsoft.TeamFoundation.*), which no
// registry here serves. It stands for one plain, reachable TFS held in memory by the process, whatever
// URL a client connects to. Its fixed part (identities, project collections, team projects, the first
// changesets' files, branches, labels, build definitions, work item types with their transitions,
// areas, iterations, saved queries) is read from TfsServer.xml beside this assembly, or from the file
// the program's appSettings key "TfsServerData" names. What the calls create (changesets, workspaces,
// pending changes, builds, work items) is kept until the process ends. Only the members
// BrideDex.Wrapper.TFS calls are here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Microsoft.TeamFoundation.Build.Client;
using Microsoft.TeamFoundation.Server;
using Microsoft.TeamFoundation.VersionControl.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace Microsoft.TeamFoundation
{
    public class TeamFoundationServerException : Exception
    {
        public TeamFoundationServerException(string message) : base(message)
        {
        }
    }

    /// <summary>The one server: its data file, read once, and what the calls made since.</summary>
    internal class TfsServer
    {
        private static TfsServer instance;

        internal static TfsServer Instance
        {
            get
            {
                lock (typeof(TfsServer))
                {
                    return instance ?? (instance = new TfsServer(ConfigurationManager.AppSettings["TfsServerData"]));
                }
            }
        }

        internal List<Identity> Identities { get; } = new List<Identity>();

        internal List<CollectionData> Collections { get; } = new List<CollectionData>();

        private TfsServer(string file)
        {
            if (string.IsNullOrEmpty(file))
            {
                file = Path.Combine(Path.GetDirectoryName(typeof(TfsServer).Assembly.Location), "TfsServer.xml");
            }
            var root = XElement.Load(file);
            foreach (var identity in root.Elements("Identity").Concat(root.Elements("Group")))
            {
                Identities.Add(new Identity
                {
                    AccountName = (string)identity.Attribute("Account"),
                    Domain = (string)identity.Attribute("Domain"),
                    DisplayName = (string)identity.Attribute("Name") ?? (string)identity.Attribute("Account"),
                    Sid = (string)identity.Attribute("Sid"),
                    SecurityGroup = identity.Name == "Group",
                    Members = ((string)identity.Attribute("Members") ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                });
            }
            foreach (var collection in root.Elements("Collection"))
            {
                Collections.Add(new CollectionData(this, collection));
            }
        }

        /// <summary>The signed-in user: a user identity of the server, or TF30063.</summary>
        internal Identity SignIn(Uri uri, ICredentials credentials)
        {
            // Default Windows credentials yield a credential with an empty user name, so they
            // match no identity here and give TF30063. The real server instead authenticates the
            // process's Windows account.
            var credential = credentials.GetCredential(uri, "Negotiate");
            return Identities.FirstOrDefault(i => !i.SecurityGroup && string.Equals(i.AccountName, credential?.UserName, StringComparison.OrdinalIgnoreCase)
                                                   && (string.IsNullOrEmpty(credential.Domain) || string.Equals(i.Domain, credential.Domain, StringComparison.OrdinalIgnoreCase)))
                   ?? throw new TeamFoundationServerException($"TF30063: You are not authorized to access {uri}.");
        }

        internal Identity Find(SearchFactor factor, string value) =>
            Identities.FirstOrDefault(i => string.Equals(factor == SearchFactor.Sid ? i.Sid : i.AccountName, value, StringComparison.OrdinalIgnoreCase));

        /// <summary>The identity's members: the direct ones, or every user and group under it.</summary>
        internal IEnumerable<Identity> Members(Identity group, QueryMembership membership)
        {
            foreach (var member in (membership == QueryMembership.None ? new string[0] : group.Members).Select(s => Find(SearchFactor.Sid, s)).Where(m => m != null))
            {
                yield return member;
                if (membership == QueryMembership.Expanded && member.SecurityGroup)
                {
                    foreach (var inner in Members(member, membership))
                    {
                        yield return inner;
                    }
                }
            }
        }

        internal IEnumerable<Identity> ValidUsers() =>
            Members(Find(SearchFactor.AccountName, "Project Collection Valid Users"), QueryMembership.Expanded).Where(i => !i.SecurityGroup).Distinct();

        internal static string UniqueName(Identity user) => string.IsNullOrEmpty(user.Domain) ? user.AccountName : user.Domain + "\\" + user.AccountName;

        internal string DisplayName(string uniqueName) =>
            Identities.FirstOrDefault(i => string.Equals(UniqueName(i), uniqueName, StringComparison.OrdinalIgnoreCase))?.DisplayName ?? uniqueName;
    }

    /// <summary>A project collection: its projects and everything version control, builds and work items keep.</summary>
    internal class CollectionData
    {
        internal CollectionData(TfsServer server, XElement data)
        {
            Server = server;
            Id = new Guid((string)data.Attribute("Id"));
            Name = (string)data.Attribute("Name");
            Projects = data.Elements("Project").Select(p => new WorkItemTracking.Client.Project(this, p)).ToList();
            foreach (var changeset in data.Elements("Changeset"))
            {
                Commit((string)changeset.Attribute("Owner"), (string)changeset.Attribute("Comment"), (DateTime)changeset.Attribute("Date"),
                    changeset.Elements("Folder").Select(f => (string)f.Attribute("Path")),
                    changeset.Elements("File").Select(f => new KeyValuePair<string, string>((string)f.Attribute("Path"), f.Value)));
            }
            Branches = data.Elements("Branch").Select(b => new BranchObject
            {
                Properties = new BranchProperties
                {
                    RootItem = new ItemIdentifier { Item = (string)b.Attribute("Path") },
                    ParentBranch = b.Attribute("Parent") == null ? null : new ItemIdentifier { Item = (string)b.Attribute("Parent") },
                    Owner = (string)b.Attribute("Owner")
                },
                DateCreated = (DateTime)b.Attribute("Date")
            }).ToList();
            Labels = data.Elements("Label").Select((l, i) => new VersionControlLabel
            {
                Name = (string)l.Attribute("Name"),
                Scope = (string)l.Attribute("Scope"),
                OwnerName = (string)l.Attribute("Owner"),
                Comment = (string)l.Attribute("Comment"),
                LastModifiedDate = (DateTime)l.Attribute("Date"),
                LabelId = i + 1,
                Items = ((string)l.Attribute("Items")).Split(' ').Select(p => At(p, (int)l.Attribute("Changeset"))).Where(v => v != null).ToArray()
            }).ToList();
        }

        internal TfsServer Server { get; }
        internal Guid Id { get; }
        internal string Name { get; }
        internal List<WorkItemTracking.Client.Project> Projects { get; }
        internal List<Item> Versions { get; } = new List<Item>();
        internal List<VersionControl.Client.Changeset> Changesets { get; } = new List<VersionControl.Client.Changeset>();
        internal List<Workspace> Workspaces { get; } = new List<Workspace>();
        internal List<BranchObject> Branches { get; }
        internal List<VersionControlLabel> Labels { get; }
        internal List<BuildDetail> Builds { get; } = new List<BuildDetail>();
        internal List<WorkItem> WorkItems { get; } = new List<WorkItem>();

        internal WorkItemTracking.Client.Project Project(string name) =>
            Projects.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
            ?? throw new TeamFoundationServerException($"TF200016: The following project does not exist: {name}. Verify that the name of the project is correct and that the project exists on the specified Team Foundation Server.");

        internal static bool IsUnder(string path, string folder) =>
            string.Equals(path, folder, StringComparison.OrdinalIgnoreCase) || path.StartsWith(folder.TrimEnd('/') + "/", StringComparison.OrdinalIgnoreCase);

        /// <summary>The item's version at a changeset (the latest when none is given), or null.</summary>
        internal Item At(string path, int changeset = int.MaxValue) =>
            Versions.Where(v => string.Equals(v.ServerItem, path, StringComparison.OrdinalIgnoreCase) && v.ChangesetId <= changeset).LastOrDefault();

        internal IEnumerable<Item> Latest() => Versions.GroupBy(v => v.ItemId).Select(g => g.Last());

        /// <summary>Checks in files (path and content) and new folders as one changeset; the folders above them are added.</summary>
        internal VersionControl.Client.Changeset Commit(string owner, string comment, DateTime date, IEnumerable<string> folders, IEnumerable<KeyValuePair<string, string>> files)
        {
            var changeset = new VersionControl.Client.Changeset
            {
                ChangesetId = Changesets.Count + 1,
                OwnerDisplayName = Server.DisplayName(owner),
                CreationDate = date,
                Comment = comment,
                WorkItems = new WorkItem[0]
            };
            var changes = new List<Change>();
            Action<string, ItemType, string> add = null;
            add = (path, type, content) =>
            {
                var previous = At(path);
                if (previous != null && type == ItemType.Folder)
                {
                    return;
                }
                var parent = path.Substring(0, path.LastIndexOf('/'));
                if (parent != "$")
                {
                    add(parent, ItemType.Folder, null);
                }
                var item = new Item
                {
                    ServerItem = path,
                    ItemType = type,
                    ChangesetId = changeset.ChangesetId,
                    CheckinDate = date,
                    ItemId = previous?.ItemId ?? Latest().Count() + 1,
                    Content = content
                };
                Versions.Add(item);
                changes.Add(new Change { Item = item, ChangeType = previous == null ? ChangeType.Add : ChangeType.Edit });
            };
            foreach (var folder in folders)
            {
                add(folder, ItemType.Folder, null);
            }
            foreach (var file in files)
            {
                add(file.Key, ItemType.File, file.Value);
            }
            changeset.Changes = changes.ToArray();
            Changesets.Add(changeset);
            return changeset;
        }
    }
}

namespace Microsoft.TeamFoundation.Client
{
    public class TfsConfigurationServer : IDisposable
    {
        public TfsConfigurationServer(Uri uri, ICredentials credentials)
        {
            Uri = uri;
            Credentials = credentials;
        }

        public Uri Uri { get; }

        public ICredentials Credentials { get; }

        /// <summary>The server's catalog: one child node per project collection.</summary>
        public Framework.Client.CatalogNode CatalogNode
        {
            get
            {
                EnsureAuthenticated();
                return new Framework.Client.CatalogNode(TfsServer.Instance.Collections.Select(c => new Framework.Client.CatalogNode(null)
                {
                    Resource = new Framework.Client.CatalogResource { Properties = { ["InstanceId"] = c.Id.ToString() } }
                }));
            }
        }

        public void EnsureAuthenticated() => SignIn();

        internal Identity SignIn() => TfsServer.Instance.SignIn(Uri, Credentials);

        public TfsTeamProjectCollection GetTeamProjectCollection(Guid collectionId) => new TfsTeamProjectCollection(this, collectionId);

        public void Dispose()
        {
        }
    }

    public class TfsTeamProjectCollection
    {
        private readonly TfsConfigurationServer server;
        private readonly CollectionData data;

        internal TfsTeamProjectCollection(TfsConfigurationServer server, Guid instanceId)
        {
            this.server = server;
            data = TfsServer.Instance.Collections.FirstOrDefault(c => c.Id == instanceId);
            Name = data?.Name ?? instanceId.ToString();
            Uri = new Uri(server.Uri.AbsoluteUri.TrimEnd('/') + "/" + Name);
        }

        public Uri Uri { get; }

        public string Name { get; }

        public void EnsureAuthenticated() => Open();

        /// <summary>The collection's services, for the signed-in user.</summary>
        public T GetService<T>()
        {
            var user = Open();
            // Each call signs in again and builds a new service object, while the real collection
            // returns one cached service per type.
            object service = typeof(T) == typeof(VersionControlServer) ? new VersionControlServer(data, user)
                : typeof(T) == typeof(IBuildServer) ? new BuildServer(data, user)
                : typeof(T) == typeof(WorkItemStore) ? new WorkItemStore(data, user)
                : typeof(T) == typeof(IGroupSecurityService) ? new GroupSecurityService(data)
                : (object)new CommonStructureService(data);
            return (T)service;
        }

        /// <summary>Signs in to the collection: the signed-in user.</summary>
        private Identity Open()
        {
            var user = server.SignIn();
            return data == null
                ? throw new TeamFoundationServerException($"The team project collection {Name} does not exist on {server.Uri}, or you are not authorized to access it.")
                : user;
        }
    }
}

namespace Microsoft.TeamFoundation.Framework.Client
{
    public class CatalogResource
    {
        public IDictionary<string, string> Properties { get; } = new Dictionary<string, string>();
    }

    public class CatalogNode
    {
        private readonly List<CatalogNode> children;

        internal CatalogNode(IEnumerable<CatalogNode> children)
        {
            this.children = children?.ToList() ?? new List<CatalogNode>();
        }

        public CatalogResource Resource { get; set; }

        /// <summary>
        /// Recursion and options are ignored here: any request naming the project collection type
        /// gets the collection nodes.
        /// </summary>
        public ReadOnlyCollection<CatalogNode> QueryChildren(Guid[] resourceTypes, bool recurse, Common.CatalogQueryOptions options) =>
            (resourceTypes.Contains(Common.CatalogResourceTypes.ProjectCollection) ? children : new List<CatalogNode>()).AsReadOnly();
    }
}

namespace Microsoft.TeamFoundation.Framework.Common
{
    public enum CatalogQueryOptions
    {
        None = 0
    }

    public static class CatalogResourceTypes
    {
        public static readonly Guid ProjectCollection = new Guid("26338d9e-d437-44aa-91f2-55880a328b54");
    }
}

namespace Microsoft.TeamFoundation.Server
{
    public class ProjectInfo
    {
        public ProjectInfo(string uri, string name)
        {
            Uri = uri;
            Name = name;
        }

        public string Uri { get; }

        public string Name { get; }
    }

    public class NodeInfo
    {
        public string Uri { get; set; }

        public string Name { get; set; }
    }

    public interface ICommonStructureService
    {
        ProjectInfo GetProjectFromName(string projectName);

        NodeInfo[] ListStructures(string projectUri);

        System.Xml.XmlElement GetNodesXml(string[] nodeUris, bool childNodes);
    }

    public interface ICommonStructureService3 : ICommonStructureService
    {
        ProjectInfo[] ListAllProjects();
    }

    /// <summary>The collection's projects and their area and iteration trees.</summary>
    internal class CommonStructureService : ICommonStructureService3
    {
        private readonly CollectionData collection;

        internal CommonStructureService(CollectionData collection)
        {
            this.collection = collection;
        }

        public ProjectInfo GetProjectFromName(string projectName) => Info(collection.Project(projectName));

        public ProjectInfo[] ListAllProjects() => collection.Projects.Select(Info).ToArray();

        public NodeInfo[] ListStructures(string projectUri)
        {
            var project = collection.Projects.FirstOrDefault(p => p.Uri == projectUri) ?? collection.Project(projectUri);
            // Structure URIs here are the project URI plus /Area or /Iteration, the form
            // GetNodesXml below expects. The real server gives each structure a GUID-based node
            // URI.
            return new[] { "Area", "Iteration" }.Select(s => new NodeInfo { Name = s, Uri = project.Uri + "/" + s }).ToArray();
        }

        /// <summary>The structures' nodes as the server sends them: Node elements with Name, Path and NodeID, children under Children.</summary>
        public System.Xml.XmlElement GetNodesXml(string[] nodeUris, bool childNodes)
        {
            Func<string, string, WorkItemTracking.Client.NodeCollection, XElement> node = null;
            // NodeID is built from the node's path here, while the real server's node URIs carry a
            // GUID.
            node = (name, path, children) => new XElement("Node", new XAttribute("Name", name), new XAttribute("Path", path), new XAttribute("NodeID", "vstfs:///Classification/Node" + path.Replace('\\', '/')),
                childNodes && children.Count > 0 ? new XElement("Children", children.Select(c => node(c.Name, path + "\\" + c.Name, c.ChildNodes))) : null);
            var nodes = new XElement("Nodes", nodeUris.Select(uri =>
            {
                var project = collection.Projects.First(p => uri.StartsWith(p.Uri + "/"));
                var structure = uri.Substring(project.Uri.Length + 1);
                return node(structure, "\\" + project.Name + "\\" + structure, structure == "Area" ? project.AreaRootNodes : project.IterationRootNodes);
            }));
            var document = new System.Xml.XmlDocument();
            document.LoadXml(nodes.ToString());
            return document.DocumentElement;
        }

        private static ProjectInfo Info(WorkItemTracking.Client.Project project) => new ProjectInfo(project.Uri, project.Name);
    }

    public enum SearchFactor
    {
        Sid = 0,
        AccountName = 1
    }

    public enum QueryMembership
    {
        None = 0,
        Direct = 1,
        Expanded = 2
    }

    public class Identity
    {
        public string DisplayName { get; set; }
        public string AccountName { get; set; }
        public string Domain { get; set; }
        public string Sid { get; set; }
        public bool SecurityGroup { get; set; }
        public string[] Members { get; set; }
    }

    public interface IGroupSecurityService
    {
        Identity ReadIdentity(SearchFactor factor, string factorValue, QueryMembership queryMembership);

        Identity[] ReadIdentities(SearchFactor factor, string[] factorValues, QueryMembership queryMembership);
    }

    /// <summary>The server's users and groups; a group's members are the SIDs the membership asks for.</summary>
    internal class GroupSecurityService : IGroupSecurityService
    {
        private readonly TfsServer server;

        internal GroupSecurityService(CollectionData collection)
        {
            server = collection.Server;
        }

        public Identity ReadIdentity(SearchFactor factor, string factorValue, QueryMembership queryMembership)
        {
            var identity = server.Find(factor, factorValue);
            return identity == null ? null : new Identity
            {
                DisplayName = identity.DisplayName,
                AccountName = identity.AccountName,
                Domain = identity.Domain,
                Sid = identity.Sid,
                SecurityGroup = identity.SecurityGroup,
                Members = server.Members(identity, queryMembership).Select(m => m.Sid).Distinct().ToArray()
            };
        }

        public Identity[] ReadIdentities(SearchFactor factor, string[] factorValues, QueryMembership queryMembership) =>
            factorValues.Select(v => ReadIdentity(factor, v, queryMembership)).ToArray();
    }
}
