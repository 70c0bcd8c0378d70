/*
 * Static forwarders for changeset, history and shelveset queries; each call first turns the
 * session token into a fresh wrapper changeset object via Connection, then hands the arguments
 * over unchanged and returns its table.
 */
using System.Data;

namespace BrideDex.Bridge.TFS
{
    public class Changeset
    {
        public static DataTable Changesets(string token, string collectionId, string project, string isbranch)
        {
            return Connection.GetChangeset(token).Changesets(collectionId, project, isbranch);
        }

        /// <summary>
        /// The id arrives as long but the wrapper takes int, so it is narrowed here; values outside
        /// the int range do not fit.
        /// </summary>
        public static DataTable Changes(string token, string collectionId, long changesetId)
        {
            return Connection.GetChangeset(token).Changes(collectionId, (int)changesetId);
        }

        public static DataTable BuildChangeSets(string token, string collectionId, string project,
            string builddef, string number)
        {
            return Connection.GetChangeset(token).BuildChangesets(collectionId, project, builddef, number);
        }

        public static DataTable GetHistory(string token, string collectId, string path)
        {
            return Connection.GetChangeset(token).GetHistory(collectId, path);
        }

        /// <summary>
        /// The three shelveset methods identify a shelveset by its name plus owner, and differ only
        /// in which wrapper query they run.
        /// </summary>
        public static DataTable ShelveSets(string token, string collectionId, string name, string owner)
        {
            return Connection.GetChangeset(token).ShelveSets(collectionId, name, owner);
        }

        public static DataTable ShelveSetPendingSets(string token, string collectionId, string name, string owner)
        {
            return Connection.GetChangeset(token).ShelveSetPendingSets(collectionId, name, owner);
        }

        public static DataTable ShelveSetChanges(string token, string collectionId, string name, string owner)
        {
            return Connection.GetChangeset(token).ShelveSetChanges(collectionId, name, owner);
        }
    }
}
