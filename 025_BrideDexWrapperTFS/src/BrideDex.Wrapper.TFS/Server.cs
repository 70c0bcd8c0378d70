/*
 * Exposes a Team Foundation Server connection as query and edit operations that return DataTables,
 * text or lists of path strings. Most public methods resolve a team project collection from its id
 * through the shared oConnection. They then ask the collection for one client service (version
 * control, common structure, group security or work item store) and pass the raw results to
 * EntityTranslator.ToModel to get a table. The workspace methods depend on each other: CheckOut
 * finds or creates a server workspace whose name comes from GetValidWorkSpaceName, maps it and
 * pends an edit. CheckIn and UndoPendingChanges then find that same workspace by building the name
 * again from the same client, user and host. Failures reach callers as plain exceptions carrying a
 * short message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.Framework.Client;
using Microsoft.TeamFoundation.Framework.Common;
using Microsoft.TeamFoundation.Server;
using Microsoft.TeamFoundation.VersionControl.Client;
using Microsoft.TeamFoundation.VersionControl.Common;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.TFS.Entity;
using System.IO;
using Project = Microsoft.TeamFoundation.WorkItemTracking.Client.Project;
using System.Net;
using System.Xml.Linq;

namespace BrideDex.Wrapper.TFS
{
    /// <summary>
    /// Keeps no state of its own beyond the connection, so each method looks up the collection and
    /// service it needs on every call.
    /// </summary>
    public class Server
    {
        /// <summary>
        /// Shared by every method: it supplies the configuration server used for catalog and
        /// structure lookups, and GetTfsConnection, which resolves a collection from its id string.
        /// </summary>
        private readonly Connection oConnection;
        public Server(Connection connection)
        {
            this.oConnection = connection;
        }

        /// <summary>
        /// Builds a two-column table of the project collections under the configuration server's
        /// root catalog node. The first column is the last segment of the collection URI, so a URI
        /// whose path ends in /tfs/Alpha gives Alpha. The second column is the instance id. The
        /// query is not recursive, so only direct children of the root node are listed.
        /// </summary>
        public DataTable Collections()
        {
            DataTable dt = new DataTable("Collections");
            dt.Columns.Add("Collection");
            dt.Columns.AddExtendedColumn("Id", "S");
            CatalogNode catalogNode = this.oConnection.TfsConfigurationServer.CatalogNode;
            foreach (CatalogNode catalogNode2 in catalogNode.QueryChildren(new Guid[]
            {
                CatalogResourceTypes.ProjectCollection
            }, false, CatalogQueryOptions.None))
            {
                // The catalog stores the collection id as a string property, and new Guid throws
                // FormatException if the text is not a valid guid.
                Guid instanceId = new Guid(catalogNode2.Resource.Properties["InstanceId"]);
                TfsTeamProjectCollection teamProjectCollection = this.oConnection.TfsConfigurationServer.GetTeamProjectCollection(instanceId);
                dt.Rows.Add(new object[]
                {
                    teamProjectCollection.Uri.Segments.Last<string>(),
                    instanceId.ToString()
                });
            }
            // Marks every added row as unchanged, so callers get a table with no pending row
            // states.
            dt.AcceptChanges();
            return dt;
        }

        /// <summary>
        /// Lists every team project of the collection with the given guid through the common
        /// structure service, and passes the collection name to the translator with the project
        /// array.
        /// </summary>
        public DataTable Projects(string collectionId)
        {
            TfsTeamProjectCollection teamProjectCollection = this.oConnection.TfsConfigurationServer.GetTeamProjectCollection(new Guid(collectionId));
            ICommonStructureService3 service = teamProjectCollection.GetService<ICommonStructureService3>();
            ProjectInfo[] projects = service.ListAllProjects();
            return EntityTranslator.ToModel(projects, teamProjectCollection.Name);
        }

        public DataTable SourceControl(string collectionId, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                path = "$/*.*";
            }
            else
            {
                path += "/*.*";
            }
            TfsTeamProjectCollection tfsConnection = this.oConnection.GetTfsConnection(collectionId);
            VersionControlServer service = tfsConnection.GetService<VersionControlServer>();
            ItemSet items = service.GetItems(path);
            DataTable dt = EntityTranslator.ToModel(items.Items);
            return dt;
        }

        /// <summary>
        /// Returns a file's text from the latest version, a changeset, a label or a shelveset,
        /// chosen by which arguments are set. The checks are separate ifs, not else-ifs, so a later
        /// source overwrites the stream set by an earlier one. When shelveset is set, its content
        /// is returned no matter what the other branches downloaded.
        /// </summary>
        public string DownloadFile(string collectionid, string path, string changeset, string label, string shelveset, string shelvesetowner)
        {
            Stream stream = null;
            TfsTeamProjectCollection tfsConnection = this.oConnection.GetTfsConnection(collectionid);
            VersionControlServer service = tfsConnection.GetService<VersionControlServer>();
            if (string.IsNullOrEmpty(changeset) && string.IsNullOrEmpty(label))
            {
                Item item = service.GetItem(path);
                stream = item.DownloadFile();
            }
            if (!string.IsNullOrEmpty(changeset))
            {
                // In this branch path is parsed as an integer item id and changeset as the
                // changeset number; either one throws FormatException if it is not numeric.
                Item item = service.GetItem(int.Parse(path), int.Parse(changeset));
                stream = item.DownloadFile();
            }
            if (!string.IsNullOrEmpty(label))
            {
                // Queries labels with this name, scoped to path, with their items included and
                // filtered to path at the latest version. Only the first label and its first item
                // are used.
                VersionControlLabel versionControlLabel = (from l in service.QueryLabels(label, path, null, true, path, VersionSpec.Latest)
                                                           select l).FirstOrDefault<VersionControlLabel>();
                if (versionControlLabel != null)
                {
                    Item item = versionControlLabel.Items.FirstOrDefault<Item>();
                    if (item != null)
                    {
                        stream = item.DownloadFile();
                    }
                    else
                    {
                        throw new Exception("Item not found");
                    }
                }
                else
                {
                    throw new Exception("Item not found");
                }
            }
            string result;
            if (!string.IsNullOrEmpty(shelveset))
            {
                // Asks for the shelved change on exactly this item (no recursion) in the named
                // shelveset of the given owner. The first matching change is written to a fresh
                // temp file from GetTempFileName, read back as text, and then the file is deleted.
                ItemSpec itemSpec = new ItemSpec(path, RecursionType.None);
                string tempFileName = Path.GetTempFileName();
                var pend = service.QueryShelvedChanges(shelveset, shelvesetowner, new ItemSpec[] { itemSpec }, true).FirstOrDefault<PendingSet>();
                if (pend != null)
                {
                    PendingChange pc = pend.PendingChanges.FirstOrDefault<PendingChange>();
                    if (pc != null)
                    {
                        pc.DownloadShelvedFile(tempFileName);
                    }
                    else
                    {
                        throw new Exception("Item not found");
                    }
                }
                else
                {
                    throw new Exception("Item not found");
                }

                result = File.ReadAllText(tempFileName);
                File.Delete(tempFileName);

            }
            else
            {
                // StreamReader with no encoding argument detects a byte order mark and otherwise
                // reads the bytes as UTF-8.
                result = new StreamReader(stream).ReadToEnd();
            }
            return result;
        }

        /// <summary>
        /// Undoes the pending change on path in the workspace that CheckOut created for this
        /// client, authorized user and machine. The name must come out exactly as it did in
        /// CheckOut, or the query returns nothing and a "Workspace not found" exception is thrown.
        /// </summary>
        public void UndoPendingChanges(string collectionid, string client, string path)
        {
            TfsTeamProjectCollection tfsConnection = this.oConnection.GetTfsConnection(collectionid);
            VersionControlServer service = tfsConnection.GetService<VersionControlServer>();
            client = GetValidWorkSpaceName(client, service.AuthorizedUser, Dns.GetHostName());
            Workspace ws = service.QueryWorkspaces(client, service.AuthorizedUser, Dns.GetHostName()).FirstOrDefault<Workspace>();
            if (ws != null)
            {
                ws.Undo(path);
            }
            else
            {
                throw new Exception("Workspace not found");
            }
        }

        /// <summary>
        /// Makes sure a server workspace exists for this client, user and machine and that it maps
        /// the repository root. It then gets the latest version of path, pends an edit on it and
        /// returns the local file's text. CheckIn expects the edited text back later, written
        /// through the same workspace.
        /// </summary>
        public string CheckOut(string collectionid, string client, string path)
        {
            TfsTeamProjectCollection tfsConnection = this.oConnection.GetTfsConnection(collectionid);
            VersionControlServer service = tfsConnection.GetService<VersionControlServer>();
            // The configured root folder is created when missing, because every workspace mapping
            // below is placed under it.
            string defaultLocation = Config.GetWorkSpacePath();
            if (!Directory.Exists(defaultLocation))
            {
                Directory.CreateDirectory(defaultLocation);
            }
            client = GetValidWorkSpaceName(client, service.AuthorizedUser, Dns.GetHostName());
            Workspace[] workSpaces = service.QueryWorkspaces(client, service.AuthorizedUser, Dns.GetHostName());
            Workspace workSpace = null;
            // Takes the first returned workspace whose owner equals the authorized user, compared
            // either case-insensitively or with OwnerNameMatches. If none passes, workSpace stays
            // null and a new workspace is created.
            if (workSpaces.Any<Workspace>())
            {
                foreach (Workspace ws in workSpaces)
                {
                    if (string.Equals(ws.OwnerName, service.AuthorizedUser, StringComparison.OrdinalIgnoreCase) || ws.OwnerNameMatches(service.AuthorizedUser))
                    {
                        workSpace = ws;
                        break;
                    }
                }
            }
            if (workSpace == null)
            {
                // Creates a server-location workspace under the sanitized name, owned by the
                // authorized user.
                CreateWorkspaceParameters parameters = new CreateWorkspaceParameters(client)
                {
                    OwnerName = service.AuthorizedUser,
                    Location = new WorkspaceLocation?(WorkspaceLocation.Server)
                };
                workSpace = service.CreateWorkspace(parameters);
            }
            // Maps "$/" at most once per workspace, to <root>\<workspace name>\<user folder>, so
            // that any server path resolves to a local path. For example, root C:\ws, workspace
            // name N and user folder U give C:\ws\N\U.
            if (!workSpace.IsServerPathMapped("$/"))
            {
                string userFolder = Paths.MakeValidFileName(service.AuthorizedUser);
                string workSpacePath = System.IO.Path.Combine(defaultLocation, client, userFolder);
                if (!Directory.Exists(workSpacePath))
                {
                    Directory.CreateDirectory(workSpacePath);
                }
                workSpace.Map("$/", workSpacePath);
            }
            // Gets only this single item at the latest version, overwriting any local copy, so the
            // file read below exists and is current before the edit is pended.
            workSpace.Get(new string[]
            {
                path
            }, VersionSpec.Latest, RecursionType.None, GetOptions.Overwrite);
            workSpace.PendEdit(path);
            // Holds the local file path mapped from the server path, which is read and returned.
            string serverItem = workSpace.GetLocalItemForServerItem(path);
            return File.ReadAllText(serverItem);
        }

        /// <summary>
        /// Writes content over the local copy of path in the client's workspace, then checks in the
        /// pending changes on that path with comment. It depends on CheckOut having already mapped
        /// the item and pended an edit in the same workspace.
        /// </summary>
        public void CheckIn(string collectionid, string client, string path, string content, string comment)
        {
            TfsTeamProjectCollection tfsConnection = this.oConnection.GetTfsConnection(collectionid);
            VersionControlServer service = tfsConnection.GetService<VersionControlServer>();
            client = GetValidWorkSpaceName(client, service.AuthorizedUser, Dns.GetHostName());
            Workspace ws = service.QueryWorkspaces(client, service.AuthorizedUser, Dns.GetHostName()).FirstOrDefault<Workspace>();
            if (ws != null)
            {
                string item = ws.GetLocalItemForServerItem(path);
                File.WriteAllText(item, content);
                ws.CheckIn(ws.GetPendingChanges(path), comment);
            }
            else
            {
                throw new Exception(client + " WorkSpace not found.");
            }
        }

        /// <summary>
        /// Joins the three cleaned parts as client_user-host, removes the listed characters and
        /// cuts the result to 64 characters. CheckOut, CheckIn and UndoPendingChanges depend on it
        /// giving the same name for the same client, user and host.
        /// </summary>
        private string GetValidWorkSpaceName(string client, string user, string host)
        {
            string workspace = Paths.MakeValidFileName(client) + "_" + Paths.MakeValidFileName(user) + "-" + Paths.MakeValidFileName(host);

            // Any of these characters still present after the per-part cleaning is removed
            // outright rather than replaced, so the name can only get shorter.
            char[] illegalChars = "\"/:<>\\|*?;".ToCharArray();
            workspace = illegalChars.Aggregate(workspace, (current, c) => current.Replace(c.ToString(System.Globalization.CultureInfo.InvariantCulture), string.Empty));

            // The cap applies after stripping: if the parts join to 70 characters, the last 6 are
            // dropped. Two names that share their first 64 characters therefore give the same
            // workspace name.
            if (workspace.Length > 64)
            {
                workspace = workspace.Substring(0, 64);
            }

            return workspace;
        }

        /// <summary>
        /// Expands the collection's "Project Collection Valid Users" group recursively and resolves
        /// every member SID to an identity. It keeps only identities that are non-null and not
        /// security groups, so only individual accounts reach the table.
        /// </summary>
        public DataTable GetValidUsers(string collectionid)
        {
            TfsTeamProjectCollection tfsConnection = this.oConnection.GetTfsConnection(collectionid);
            IGroupSecurityService service = tfsConnection.GetService<IGroupSecurityService>();
            var currentUsers = service.ReadIdentity(SearchFactor.AccountName, "Project Collection Valid Users", QueryMembership.Expanded);
            var identities = service.ReadIdentities(SearchFactor.Sid, currentUsers.Members, QueryMembership.None).Where(a => a != null && !a.SecurityGroup);
            return EntityTranslator.ToModel(identities);
        }

        /// <summary>
        /// Reads only the direct members of the same group and applies no filter, so the table can
        /// hold both the groups and the accounts placed directly in it.
        /// </summary>
        public DataTable GetValidGroups(string collectionid)
        {
            TfsTeamProjectCollection tfsConnection = this.oConnection.GetTfsConnection(collectionid);
            IGroupSecurityService service = tfsConnection.GetService<IGroupSecurityService>();
            var currentUsers = service.ReadIdentity(SearchFactor.AccountName, "Project Collection Valid Users", QueryMembership.Direct);
            var identities = service.ReadIdentities(SearchFactor.Sid, currentUsers.Members, QueryMembership.None);
            return EntityTranslator.ToModel(identities);
        }

        /// <summary>
        /// Returns all pending sets found anywhere under $/project (full recursion) as one table.
        /// </summary>
        public DataTable GetPendingSets(string collectionid, string project)
        {
            TfsTeamProjectCollection tfsConnection = this.oConnection.GetTfsConnection(collectionid);
            VersionControlServer service = tfsConnection.GetService<VersionControlServer>();
            var pend = service.GetPendingSets(new string[] { "$/" + project }, RecursionType.Full);
            var t = EntityTranslator.ToModel(pend);
            return t;
        }

        /// <summary>
        /// Picks the pending set under $/project whose Name equals pendset and returns its changes.
        /// SingleOrDefault throws InvalidOperationException if two sets share that name, and a name
        /// that matches nothing raises "PendingSet Not Found".
        /// </summary>
        public DataTable GetPendingChanges(string collectionid, string project, string pendset)
        {
            TfsTeamProjectCollection tfsConnection = this.oConnection.GetTfsConnection(collectionid);
            VersionControlServer service = tfsConnection.GetService<VersionControlServer>();
            PendingSet pend = service.GetPendingSets(new string[] { "$/" + project }, RecursionType.Full).SingleOrDefault(a => a.Name == pendset);
            DataTable result;
            if (pend != null)
            {
                result = EntityTranslator.ToModel(pend.PendingChanges);
            }
            else
            {
                throw new Exception("PendingSet Not Found");
            }
            return result;
        }

        /// <summary>
        /// A null label name matches any label, so this lists every label scoped to $/project, with
        /// their items included.
        /// </summary>
        public DataTable GetLabels(string collectionid, string project)
        {
            TfsTeamProjectCollection tfsConnection = this.oConnection.GetTfsConnection(collectionid);
            VersionControlServer service = tfsConnection.GetService<VersionControlServer>();
            var labels = service.QueryLabels(null, "$/" + project, null, true);
            return EntityTranslator.ToModel(labels);
        }

        /// <summary>
        /// Takes the first label with this name in the project scope and lists its items, or throws
        /// "Label Not found" when there is none.
        /// </summary>
        public DataTable GetLabelItems(string collectionid, string project, string label)
        {
            TfsTeamProjectCollection tfsConnection = this.oConnection.GetTfsConnection(collectionid);
            VersionControlServer service = tfsConnection.GetService<VersionControlServer>();
            var labels = service.QueryLabels(label, "$/" + project, null, true);
            VersionControlLabel vcl = labels.FirstOrDefault();
            DataTable result;
            if (vcl != null)
            {
                result = EntityTranslator.ToModel(vcl.Items);
            }
            else
            {
                throw new Exception("Label Not found");
            }
            return result;
        }

        /// <summary>
        /// Finds every pending set that holds a change on exactly serveritem, and acts only on
        /// workspace sets named pendset that contain changes. If undo equals "S" (any case), the
        /// change on the item is undone; otherwise only the lock is cleared, and only when the
        /// set's first pending change is a lock. Returns how many workspaces were acted on, which
        /// is 0 when nothing matched.
        /// </summary>
        public int Unlock(string collectionid, string pendset, string serveritem, string undo)
        {
            TfsTeamProjectCollection tfsConnection = this.oConnection.GetTfsConnection(collectionid);
            VersionControlServer vcs = tfsConnection.GetService<VersionControlServer>();
            int result = 0;
            // The null workspace and user arguments make the query span all workspaces and owners.
            PendingSet[] pendset2 = vcs.QueryPendingSets(new ItemSpec[]
            {
                new ItemSpec(serveritem, RecursionType.None)
            }, null, null);
            PendingSet[] array;
            if (string.Equals(undo, "S", StringComparison.OrdinalIgnoreCase))
            {
                array = pendset2;
                for (int i = 0; i < array.Length; i++)
                {
                    PendingSet pendingSet = array[i];
                    if (pendingSet.Type == PendingSetType.Workspace && pendingSet.PendingChanges.Length != 0 && pendingSet.Name == pendset)
                    {
                        // Opens the workspace from the set's name and owner, because undo and
                        // unlock must run on the workspace that holds the change.
                        Workspace workspace = vcs.GetWorkspace(pendingSet.Name, pendingSet.OwnerName);
                        workspace.Undo(serveritem);
                        result++;
                    }
                }
            }
            else
            {
                array = pendset2;
                for (int i = 0; i < array.Length; i++)
                {
                    PendingSet pendingSet = array[i];
                    // Only the first pending change in the set is checked for IsLock before the
                    // lock level is set to None.
                    if (pendingSet.Type == PendingSetType.Workspace && pendingSet.PendingChanges.Length != 0 && pendingSet.PendingChanges[0].IsLock && pendingSet.Name == pendset)
                    {
                        Workspace workspace = vcs.GetWorkspace(pendingSet.Name, pendingSet.OwnerName);
                        workspace.SetLock(serveritem, LockLevel.None);
                        result++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Null name, owner and computer list every workspace in the collection.
        /// </summary>
        public DataTable GetWorkSpaces(string collectionid)
        {
            var workspaces = this.oConnection.GetTfsConnection(collectionid).GetService<VersionControlServer>().QueryWorkspaces(null, null, null);
            return EntityTranslator.ToModel(workspaces);
        }

        /// <summary>
        /// Returns the working folder mappings of the workspace with this name and owner.
        /// </summary>
        public DataTable GetWorkSpaceMaipping(string collectionid, string ws, string owner)
        {
            var folders = this.oConnection.GetTfsConnection(collectionid).GetService<VersionControlServer>().GetWorkspace(ws, owner).Folders;
            return EntityTranslator.ToModel(folders);
        }

        /// <summary>
        /// Deletes the first workspace that matches name, owner and computer. A false return from
        /// Delete becomes an exception, and so does finding no workspace at all.
        /// </summary>
        public void DeleteWorkSpace(string collectionid, string workspace, string owner, string computer)
        {
            Workspace ws = this.oConnection.GetTfsConnection(collectionid).GetService<VersionControlServer>().QueryWorkspaces(workspace, owner, computer).FirstOrDefault();
            if (ws != null)
            {
                if (!ws.Delete())
                {
                    throw new Exception("Unable to delete WorkSpace");
                }
            }
            else
            {
                throw new Exception("WorkSpace Not Found");
            }
        }

        /// <summary>
        /// Removes the working folder mapping that covers serverpath in the first matching
        /// workspace.
        /// </summary>
        public void DeleteWorkSpaceMapping(string collectionid, string workspace, string owner, string computer, string serverpath)
        {
            Workspace ws = this.oConnection.GetTfsConnection(collectionid).GetService<VersionControlServer>().QueryWorkspaces(workspace, owner, computer).FirstOrDefault();
            if (ws != null)
            {
                WorkingFolder wf = ws.GetWorkingFolderForServerItem(serverpath);
                ws.DeleteMapping(wf);
            }
            else
            {
                throw new Exception("WorkSpace Not Found");
            }
        }

        /// <summary>
        /// Builds area paths from the common structure XML, delegating to GetAreaIteration with
        /// type "Area".
        /// </summary>
        public List<string> GetAreas1(string collectionId, string projectName)
        {
            return GetAreaIteration(collectionId, projectName, "Area");
        }

        /// <summary>
        /// Finds the structure node whose name equals type and reads its node tree as XML with
        /// children included. Each Node element becomes a backslash path of its ancestor names,
        /// with the outermost one skipped. For a tree Area &gt; Web &gt; UI, the UI node's chain
        /// reversed is Area, Web, UI, and skipping one gives Web\UI, so the output is Proj\Web\UI.
        /// </summary>
        public List<string> GetAreaIteration(string collectionId, string projectName, string type)
        {
            TfsTeamProjectCollection tfs = this.oConnection.TfsConfigurationServer.GetTeamProjectCollection(new Guid(collectionId));
            ICommonStructureService ics = tfs.GetService<ICommonStructureService>();
            ProjectInfo project = ics.GetProjectFromName(projectName);
            NodeInfo[] structures = ics.ListStructures(project.Uri);

            var areas = XElement.Parse(ics.GetNodesXml(structures
                .Where(node => node.Name == type)
                .Select(node => node.Uri).ToArray(), true).OuterXml)
                .Descendants("Node")
                .Select(xe => new
                {
                    Name = xe.Attribute("Name").Value,
                    Path = xe.Attribute("Path").Value,
                    Id = xe.Attribute("NodeID").Value,
                    FullName = string.Join("\\", xe.AncestorsAndSelf("Node").Reverse().Skip(1).Select(n => n.Attribute("Name").Value))
                });

            // The list starts with the bare project name. Nodes whose name equals type are left
            // out, which drops the root, whose FullName would be empty.
            List<string> result = new List<string> { projectName };
            result.AddRange(from a in areas
                            where a.Name != type
                            select string.Format("{0}\\{1}", projectName, a.FullName));
            return result;
        }

        /// <summary>
        /// Walks the project's area tree from the work item store depth-first, adding each node as
        /// parent\name before its children, after the project name itself. A project P with area A
        /// containing B gives P, P\A, P\A\B.
        /// </summary>
        public List<string> GetAreas(string collectionId, string projectName)
        {
            TfsTeamProjectCollection tfs = this.oConnection.TfsConfigurationServer.GetTeamProjectCollection(new Guid(collectionId));
            WorkItemStore wis = tfs.GetService<WorkItemStore>();
            Project p = wis.Projects[projectName];
            List<string> areas = new List<string>();
            areas.Add(projectName);
            // The delegate is set to null first so the lambda assigned next can call itself
            // through the variable.
            Action<NodeCollection, string> addAreas = null;
            addAreas = delegate (NodeCollection nodecollection, string parent)
            {
                foreach (Node node in nodecollection)
                {
                    string path = parent + "\\" + node.Name;
                    areas.Add(path);
                    if (node.ChildNodes.Count > 0)
                    {
                        addAreas(node.ChildNodes, path);
                    }
                }
            };
            addAreas(p.AreaRootNodes, projectName);
            return areas;
        }

        /// <summary>
        /// Same depth-first walk as GetAreas, but over the iteration root nodes; the list named
        /// areas holds iteration paths here.
        /// </summary>
        public List<string> GetIterations(string collectionId, string projectName)
        {
            TfsTeamProjectCollection tfs = this.oConnection.TfsConfigurationServer.GetTeamProjectCollection(new Guid(collectionId));
            WorkItemStore wis = tfs.GetService<WorkItemStore>();
            Project p = wis.Projects[projectName];
            List<string> areas = new List<string>();
            areas.Add(projectName);
            Action<NodeCollection, string> addAreas = null;
            addAreas = delegate (NodeCollection nodecollection, string parent)
            {
                foreach (Node node in nodecollection)
                {
                    string path = parent + "\\" + node.Name;
                    areas.Add(path);
                    if (node.ChildNodes.Count > 0)
                    {
                        addAreas(node.ChildNodes, path);
                    }
                }
            };
            addAreas(p.IterationRootNodes, projectName);
            return areas;
        }

        /// <summary>
        /// Builds iteration paths from the common structure XML, delegating to GetAreaIteration
        /// with type "Iteration".
        /// </summary>
        public List<string> GetIterations1(string collectionId, string projectName)
        {
            return GetAreaIteration(collectionId, projectName, "Iteration");
        }
    }
}
