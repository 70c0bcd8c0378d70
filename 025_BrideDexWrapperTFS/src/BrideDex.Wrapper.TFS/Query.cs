/*
 * Lists and runs a project's saved work-item queries. Queries walks the project's query hierarchy
 * recursively and keeps the definitions whose path matches. ExecuteQuery loads one definition by
 * its GUID and runs its text against the store.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BrideDex.Wrapper.TFS.Entity;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace BrideDex.Wrapper.TFS
{
    public class Query
    {
        private readonly Connection oConnection;

        public Query(Connection connection)
        {
            oConnection = connection;
        }

        /// <summary>The project's saved queries, under the folder path when one is given.</summary>
        public DataTable Queries(string collectionId, string project, string path = null)
        {
            var store = oConnection.GetTfsConnection(collectionId).GetService<WorkItemStore>();
            var queries = new List<QueryDefinition>();
            // The delegate is declared as null first so that the lambda can call itself for nested
            // folders.
            Action<QueryFolder> collect = null;
            collect = folder =>
            {
                foreach (QueryItem item in folder)
                {
                    if (item is QueryFolder child)
                    {
                        collect(child);
                    }
                    else if (item is QueryDefinition definition && (string.IsNullOrEmpty(path) || definition.Path.StartsWith(path)))
                    {
                        queries.Add(definition);
                    }
                }
            };
            // The walk starts at the project's root query folder, so every query below it is
            // visited at any depth.
            collect(store.Projects[project].QueryHierarchy);
            return EntityTranslator.ToModel(queries);
        }

        public DataTable ExecuteQuery(string collectionId, string queryId)
        {
            var store = oConnection.GetTfsConnection(collectionId).GetService<WorkItemStore>();
            var definition = store.GetQueryDefinition(new Guid(queryId));
            // The "project" entry fills the @project macro in the query text with the name of the
            // project the query belongs to.
            var context = new Dictionary<string, string> { { "project", definition.Project.Name } };
            // Query returns a WorkItemCollection, so the overload that copies it into an array
            // builds the table.
            return EntityTranslator.ToModel(store.Query(definition.QueryText, context));
        }
    }
}
