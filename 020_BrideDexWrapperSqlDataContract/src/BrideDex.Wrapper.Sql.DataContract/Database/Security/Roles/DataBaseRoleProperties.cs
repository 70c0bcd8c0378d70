/*
 * Holds a database role's general settings, securables and extended properties, using the same
 * three member types as application roles.
 */
namespace  BrideDex.Wrapper.Sql.DataContract.Database.Security.Roles
{
    public class DataBaseRoleProperties
    {
        public Role_General General { get; set; }

        public Securables Securables { get; set; }

        public Role_ExtendedProperties ExtendProperty { get; set; }
    }
}
