/*
 * Forwards work item queries and edits to a wrapper work item object resolved from the session
 * token. Lookup lists come back as List<object>, tables as DataTable, and create and update take a
 * JSON container that is first converted into a WorkItemString. Filtered results are parked in the
 * shared cache and handed back by key rather than returned directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrideDex.Wrapper.TFS.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Cache = BrideDex.Aura.Cache;
using BrideDex.Wrapper.TFS;

namespace BrideDex.Bridge.TFS
{
    public class WorkItem
    {
        /// <summary>
        /// Pairs a source and a target state name.
        /// </summary>
        public class Transition
        {
            public string To { get; set; }
            public string From { get; set; }
        }

        public static DataTable ProjectWorkItems(string token, string collectionId, string project)
        {
            return Connection.GetWorkItem(token).ProjectWorkItems(collectionId, project);
        }

        /// <summary>
        /// The long changeset id is narrowed to int for the wrapper; ChangeSets below keeps its
        /// long id as is.
        /// </summary>
        public static DataTable ChangesetWorkItems(string token, string collectionId, long changesetId)
        {
            return Connection.GetWorkItem(token).ChangesetWorkItems(collectionId, (int)changesetId);
        }

        public static DataTable BuildWorkItems(string token, string collectionId, string projectName, string buildNumber)
        {
            return Connection.GetWorkItem(token).BuildWorkItems(collectionId, projectName, buildNumber);
        }

        /// <summary>
        /// Instance method, unlike the rest: it runs the filter, stores the table in the cache
        /// under a new GUID for five minutes, and returns that GUID, so the caller must read the
        /// cache entry before it expires.
        /// </summary>
        public string FilterProjectWorkItems(string token, string collectionId, string project, string filter)
        {
            string result = System.Guid.NewGuid().ToString();
            var dt = Connection.GetWorkItem(token).FilterProjectWorkItems(collectionId, project, filter);
            Cache.State.Add(result, dt, new TimeSpan(0, 5, 0));
            return result;
        }

        public static List<object> GetWorkItemTypes(string token, string collectionId, string projectName)
        {
            return Connection.GetWorkItem(token).GetWorkItemTypes(collectionId, projectName).Cast<object>().ToList();
        }

        public static List<object> GetStates(string token, string collectionId, string projectName, string type, string currenttate)
        {
            return Connection.GetWorkItem(token).GetStates(collectionId, projectName, type, currenttate).Cast<object>().ToList();
        }

        public static List<object> GetReasons(string token, string collectionId, string projectName, string type, string currenttate, string currentreason)
        {
            return Connection.GetWorkItem(token).GetReasons(collectionId, projectName, type, currenttate, currentreason).Cast<object>().ToList();
        }

        public static List<object> GetAssignedTo(string token, string collectionId)
        {
            return Connection.GetWorkItem(token).GetAssignedTo(collectionId).Cast<object>().ToList();
        }

        public static string CreateWorkItem(string token, string collectionId, JContainer jcontainer)
        {
            // The container is written back to JSON text and deserialized into WorkItemString, so
            // JSON properties that match none of its members are not bound.
            var workitem = JsonConvert.DeserializeObject<WorkItemString>(jcontainer.ToString());
            Connection.GetWorkItem(token).CreateWorkItem(collectionId, workitem);
            return "WorkItem created successfully";
        }

        public static string UpdateWorkItem(string token, string collectionId, JContainer jcontainer)
        {
            // Same conversion as CreateWorkItem; which item gets updated is taken from the
            // deserialized object, not from a separate id argument.
            var workitem = JsonConvert.DeserializeObject<WorkItemString>(jcontainer.ToString());
            Connection.GetWorkItem(token).UpdateWorkItem(collectionId, workitem);
            return "WorkItem update successfully";
        }

        public static DataTable ChangeSets(string token, string collectionId, long id)
        {
            return Connection.GetWorkItem(token).ChangeSets(collectionId, id);
        }
    }
}
