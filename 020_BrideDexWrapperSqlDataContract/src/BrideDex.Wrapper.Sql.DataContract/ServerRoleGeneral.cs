/*
 * Pairs a server role's name with a table of its members.
 */
using System.Data;
namespace BrideDex.Wrapper.Sql.DataContract
{
    public class ServerRoleGeneral
    {
        public string ServerRoleName { get; set; }
        public DataTable ServerRoleMembeShip { get; set; }
    }
}
