/*
 * Forwards query listing and execution to a wrapper query object built from the session token; a
 * null path is passed through unchanged.
 */
using System.Data;

namespace BrideDex.Bridge.TFS
{
    public class Query
    {
        public static DataTable Queries(string token, string collecgtionId, string project, string path = null)
        {
            return Connection.GetQuery(token).Queries(collecgtionId, project, path);
        }

        public static DataTable ExecuteQuery(string token, string collectionId, string queryId)
        {
            return Connection.GetQuery(token).ExecuteQuery(collectionId, queryId);
        }
    }
}
