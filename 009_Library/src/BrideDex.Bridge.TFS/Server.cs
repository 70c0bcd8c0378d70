/*
 * Static entry points for server-level TFS operations: collections, projects, source control
 * browsing, check-in and check-out, users and groups, pending changes, labels, workspaces, areas
 * and iterations. Apart from the template methods, each one resolves a new wrapper server object
 * from the session token and forwards its arguments; action methods return a fixed confirmation
 * string once the wrapper call returns. The filter and sort templates come from EntityTranslator
 * and need no connection.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrideDex.Wrapper.TFS;
using BrideDex.Wrapper.TFS.Entity;
using Cache = BrideDex.Aura.Cache;


namespace BrideDex.Bridge.TFS
{
    public class Server
    {
        
        public static DataTable Collections(string token)
        {
            return Connection.GetServer(token).Collections();
        }

        public static DataTable Projects(string token, string collectionId)
        {
            return Connection.GetServer(token).Projects(collectionId);
        }

        public static DataTable SourceControl(string token, string collectionId, string path = null)
        {
            // A missing path is normalised to an empty string before the wrapper call, unlike
            // Query.Queries which passes null on.
            if (path == null) path = string.Empty;
            return Connection.GetServer(token).SourceControl(collectionId, path);
        }


        /// <summary>
        /// The changeset, label and shelveset/owner arguments are handed over together; which one
        /// selects the version is decided by the wrapper.
        /// </summary>
        public static string DownloadFile(string token, string collectionid, string path, string changeset, string label, string shelveset, string owner)
        {
            return Connection.GetServer(token).DownloadFile(collectionid, path, changeset, label, shelveset, owner);
        }

        public static string CheckOut(string token, string collectionid, string client, string path)
        {
            return Connection.GetServer(token).CheckOut(collectionid, client, path);
        }

        /// <summary>
        /// The content is passed as a string; the confirmation text comes back only if the wrapper
        /// check-in finishes without throwing.
        /// </summary>
        public static string CheckIn(string token, string collectionid, string client, string path, string content, string comment)
        {
            Connection.GetServer(token).CheckIn(collectionid, client, path, content, comment);
            return "File Checked in successfully";
        }

        public static DataTable GetValidUsers(string token, string collectionid)
        {
            return Connection.GetServer(token).GetValidUsers(collectionid);
        }

        public static DataTable GetValidGroups(string token, string collectionid)
        {
            return Connection.GetServer(token).GetValidGroups(collectionid);
        }

        public static DataTable GetPendingSets(string token, string collectionid, string project)
        {
            return Connection.GetServer(token).GetPendingSets(collectionid, project);
        }

        public static DataTable GetPendingChanges(string token, string collectionid, string project, string pendset)
        {
            return Connection.GetServer(token).GetPendingChanges(collectionid, project, pendset);
        }

        /// <summary>
        /// Unlike the other actions, this returns the wrapper's integer result directly rather than
        /// a message.
        /// </summary>
        public static int Unlock(string token, string collectionid, string pendset, string serveritem, string undo)
        {
            return Connection.GetServer(token).Unlock(collectionid, pendset, serveritem, undo);
        }
        
        public static string UndoPendingChanges(string token, string collectionid, string client, string path)
        {
            Connection.GetServer(token).UndoPendingChanges(collectionid, client, path);
            return "Operation Completed Successfully";
        }

        public static DataTable GetLabels(string token, string collectionid, string project)
        {
            return Connection.GetServer(token).GetLabels(collectionid, project);
        }

        public static DataTable GetLabelItems(string token, string collectionid, string project, string label)
        {
            return Connection.GetServer(token).GetLabelItems(collectionid, project, label);
        }

        public static DataTable FilterTemplate()
        {
            return EntityTranslator.FilterTemplate();
        }

        /// <summary>
        /// Starts from a fresh sort template; for type "Build" it adds one row sorting on StartTime
        /// with the second column set to "No", and any other type gets the template unchanged.
        /// </summary>
        public static DataTable DefaultSort(string token, string type)
        {
            var dt = SortTemplate();
            if (type == "Build")
            {
                dt.Rows.Add("StartTime", "No");
                // AcceptChanges marks the added row as Unchanged, so callers inspecting row state
                // see it as part of the baseline, not a pending addition.
                dt.AcceptChanges();
            }
            return dt;
        }

        public static DataTable SortTemplate()
        {
            return EntityTranslator.SortTemplate();
        }


        public static DataTable GetWorkSpaces(string token, string collectionid)
        {
            return Connection.GetServer(token).GetWorkSpaces(collectionid);
        }

        public static DataTable GetWorkSpaceMapping(string token, string collectionid, string ws, string owner)
        {
            return Connection.GetServer(token).GetWorkSpaceMaipping(collectionid, ws, owner);
        }

        /// <summary>
        /// A mapping is identified by workspace, owner, computer and server path; DeleteWorkSpace
        /// below takes the same key without the path.
        /// </summary>
        public static string DeleteWorkSpaceMapping(string token, string collectionid, string workspace, string owner, string computer, string serverpath)
        {
            Connection.GetServer(token).DeleteWorkSpaceMapping(collectionid, workspace, owner, computer, serverpath);
            return "Workspace mapping deleted successfully";
        }

        public static string DeleteWorkSpace(string token, string collectionid, string workspace, string owner, string computer)
        {
            Connection.GetServer(token).DeleteWorkSpace(collectionid, workspace, owner, computer);
            return "Workspace deleted successfullu";
        }

        public static List<object> GetAreas(string token, string collectionId, string projectName)
        {
            // Cast<object>().ToList() copies the wrapper's sequence into a new List<object>,
            // enumerating it once here.
            return Connection.GetServer(token).GetAreas(collectionId, projectName).Cast<object>().ToList();
        }

        public static List<object> GetIterations(string token, string collectionId, string projectName)
        {
            return Connection.GetServer(token).GetIterations(collectionId, projectName).Cast<object>().ToList();
        }
    }
}
