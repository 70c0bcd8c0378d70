/*
 * Exposes database users: a listing per database, properties for one user, and a creation script.
 * The listing and script methods are static and resolve a user wrapper from the caller's token on
 * every call. GetUserProperties forwards to the instance's user field instead.
 */
using System.Data;
using System.Security.Permissions;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using BrideDex.Wrapper.Sql.DataContract;

namespace BrideDex.Bridge.Sql
{
    public class User
    {
        private Wrapper.Sql.User user;

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetDatabaseUsers(string token, string database)
        {
            // The wrapper returns the users of the named database. The token picks the connection.
            var resources = Connection.GetUser(token).GetDatabaseUsers(database);

            // Both pairs use the same name for the column and the source field, so the table has
            // Schema then Name columns.
            return resources.ToDataTable(new OrderedDictionary<string, string>
            {
                    {"Schema", "Schema"},
                    {"Name", "Name"}
            });
        }

        /// <summary>
        /// The properties method demands the Users role, where the listing and script methods
        /// demand Databases Users.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public UsersProperties GetUserProperties(string database = null, string users = null)
        {
            // Database comes first, then the user name. Both may be null and are forwarded
            // unchanged.
            return user.GetUserPropreties(database, users);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Scripts")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static string GetScript(string token, string user, string database = null)
        {
            // The user name parameter is forwarded as the object to script, and a null database is
            // passed as null.
            return Connection.GetUser(token).GetUserScript(user, database);
        }
    }
}
