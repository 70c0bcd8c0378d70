/*
 * Holds the data behind a database role's pages: extended properties as a DataTable, general
 * settings with membership and owned schemas as DataTables, an owner picker, and small row types
 * for owned schemas and role members.
 */
#region imported Namespace
using System.Data;
#endregion

namespace BrideDex.Wrapper.Sql.DataContract
{
    public class Role_ExtendedProperties
    {
        public string Datatbase { get; set; }
        public string Collations { get; set; }
        public DataTable Properties { get; set; }  
    }

    public class RoleProperties
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class Role_General
    {
        public string RoleName { get; set; }
        public string Owner { get; set; }
        public DataTable RoleMembership { get; set; }
        public DataTable SchemaOwned { get; set; }
        /// <summary>
        /// Password and ConfirmPassword are stored side by side, and this class does not compare
        /// them.
        /// </summary>
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        public SelectRoleDatabaseUserorRole SelectOwner { get;set; }
    }

    public class RoleOwnedSchmas
    {
        public bool IsChecked { get; set; }
        public string Schemas { get; set; }
    }

    public class RoleRoleMembers
    {
        public string RoleMembers { get; set; }
    }
}
