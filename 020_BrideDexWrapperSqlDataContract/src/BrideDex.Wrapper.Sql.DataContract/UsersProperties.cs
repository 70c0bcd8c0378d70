/*
 * Models a database user's property pages. UsersProperties links a general page, a securables page
 * and an extended-properties page. Users_General names the user and how it maps to a login, a
 * certificate, a key or none of these, along with a default schema, owned schemas, role
 * memberships and a schema picker. The remaining classes are rows for those lists and the picker's
 * state.
 */
#region custom usings
using System.Data;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
#endregion

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class UsersProperties
    {
        public Users_General General { get; set; }
        public UserSecurable Securables { get; set; }
        public UserExtendProperties ExtendProperties { get; set; }
    }

    [DataContract]
    public class Users_General
    {
        /// <summary>
        /// Private auto-property backing Select; both carry DataMember.
        /// </summary>
        [DataMember]
        private SelectSchema pvtselect { get; set; }
        [DataMember]
        public SelectSchema Select { get { return pvtselect; } set { pvtselect = value; } }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string LoginName { get; set; }
        /// <summary>
        /// Each name string has a bool beside it: LogName for LoginName, and likewise Certificate,
        /// Key and Without. The class lets any number of these flags be true.
        /// </summary>
        [DataMember]
        public bool LogName { get; set; }
        [DataMember]
        public string CertificateName { get; set; }
        [DataMember]
        public bool Certificate { get; set; }
        [DataMember]
        public string KeyName { get; set; }
        [DataMember]
        public bool Key { get; set; }
        [DataMember]
        public string WitoutLogin { get; set; }
        [DataMember]
        public bool Without { get; set; }
        [DataMember]
        public string Defaultschema { get; set; }
        /// <summary>
        /// Private and separate from OwnedSchemas below, which is its own auto-property.
        /// </summary>
        [DataMember]
        private DataTable pvtOwnedSchemas { get; set; }
        [DataMember]
        private List<UserRole> pvtRoleMembers { get; set; }
        [DataMember]
        public List<UserSchema>  OwnedSchemas { get; set; }
        /// <summary>
        /// Reads and writes pvtRoleMembers, so RoleMembers and the private member hold the same
        /// list.
        /// </summary>
        [DataMember]
        public List<UserRole> RoleMembers { get { return pvtRoleMembers; } set { pvtRoleMembers = value; } }
    }

    /// <summary>
    /// Adds nothing to Securables.
    /// </summary>
    public class UserSecurable : Securables
    {
    }

    /// <summary>
    /// Adds nothing to Role_ExtendedProperties.
    /// </summary>
    public class UserExtendProperties : Role_ExtendedProperties
    {
    }

    public class UserSchema
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public bool Ischecked { get; set; }
        [DataMember]
        public string SchemaName { get; set; }
    }

    public class UserRole
    {
        [DataMember]
        public bool Ischecked { get; set; }
        [DataMember]
        public string RoleName { get; set; }
    }

    /// <summary>
    /// Picker state: object-type and browse tables, with chosen names kept in StringBuilders and
    /// ObjectNames held as text.
    /// </summary>
    public class SelectSchema
    {
        [DataMember]
        public DataTable ObjectTypes { get; set; }
        [DataMember]
        public StringBuilder ObjectNameSelected { get; set; }
        [DataMember]
        public DataTable BrowseTable { get; set; }
        [DataMember]
        public StringBuilder CheckNames { get; set; }
        [DataMember]
        public string ObjectNames { get; set; }
    }
    public class ObjectTypes
    {
        [DataMember]
        public bool IsChecked { get; set; }
        [DataMember]
        public string Types { get; set; }
    }

    public class BrowseSchmas
    {
        [DataMember]
        public int Indexno { get; set; }
        [DataMember]
        public bool Ischecked { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Type { get; set; }
    }
}
