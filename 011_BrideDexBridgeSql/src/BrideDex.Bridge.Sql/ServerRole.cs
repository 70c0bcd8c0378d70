/*
 * Lists server roles for a token's connection as a DataTable, and reads one role's general
 * properties through a held wrapper instance.
 */
using System.Data;
using BrideDex.Aura.Instruments;

namespace BrideDex.Bridge.Sql
{
    public partial class ServerRole
    {
        public static DataTable GetServerRole(string token)
        {
            return Connection.GetServerRole(token).GetServerRoles().ToDataTable("ServerRole","Name");
        }
    }
    public partial class ServerRole
    {
        private Wrapper.Sql.ServerRole serverrole;

        public Wrapper.Sql.DataContract.ServerRoleGeneral GetServerRoleGeneralProperties(string serverrolename = null)
        {
            // A null role name is forwarded unchanged.
            return serverrole.GetServerRoleGenralProperty(serverrolename);
        }
    }
}
