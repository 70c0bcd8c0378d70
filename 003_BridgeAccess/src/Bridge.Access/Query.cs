/*
 * Resolves a token per call to a query wrapper and returns query and column listings.
 */
using System.Data;

namespace BrideDex.Bridge.Access
{
    public static class Query
    {
        public static DataTable Columns(string token, string query) => Connection.GetQuery(token).Columns(query);

        public static DataTable Queries(string token) => Connection.GetQuery(token).Queries();
    }
}
