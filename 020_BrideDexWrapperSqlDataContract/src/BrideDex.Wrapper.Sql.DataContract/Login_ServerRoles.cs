/*
 * Wraps the list of server roles for a login, pairing each role name with a checked flag; the list
 * is null until it is assigned.
 */
using System.Collections.Generic;

namespace BrideDex.Wrapper.Sql.DataContract
{
    public class Login_ServerRoles
    {
        private List<ServerRoleName> pvtlstname { get; set; }
        public List<ServerRoleName> ServerRoles
        {
            get { return pvtlstname; }
            set { pvtlstname = value; }
        }

    }

    public class ServerRoleName
    {
        public string Roles { get; set; }
        public bool Ischecked { get; set; }
    }
}
