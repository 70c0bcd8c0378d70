using BrideDex.Wrapper.Sql.DataContract;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Smo = Microsoft.SqlServer.Management.Smo;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// Works at server level through SMOConnection, so it takes no database argument.
    /// </summary>
    public class ServerRole : ConnectionInfo
    {
        public ServerRole(SqlConnection connection) : base(connection)
        {
        }

        public string[] GetServerRoles()
        {
            // Returns only role names, in the order the SMO collection yields them.
            return SMOConnection.Roles.Cast<Smo.ServerRole>().Select(a => a.Name).ToArray();
        }

        public ServerRoleGeneral GetServerRoleGenralProperty(string serverrolename = null)
        {
            // The table has a single column "Member" and one row per name from EnumMemberNames. A
            // role with no members gives the column and no rows.
            var members = new DataTable("Members") { Columns = { "Member" } };
            foreach (string member in SMOConnection.Roles[serverrolename].EnumMemberNames())
            {
                members.Rows.Add(member);
            }
            // ServerRoleName echoes the argument as passed, not a name read back from the server.
            return new ServerRoleGeneral { ServerRoleName = serverrolename, ServerRoleMembeShip = members };
        }
    }
}
