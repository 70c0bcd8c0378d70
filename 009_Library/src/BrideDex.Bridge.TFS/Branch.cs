/*
 * Looks up a project's branches through the connection that a session token resolves to.
 */
using System.Data;

namespace BrideDex.Bridge.TFS
{
    public class Branch
    {
        public static DataTable Branches(string token, string collectionId, string project)
        {
            return Connection.GetBranch(token).Branches(collectionId, project);
        }
    }
}
