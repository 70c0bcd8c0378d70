/*
 * Models the securables and permissions shown for a name within a database. Securables lists the
 * chosen securables and carries explicit permissions both as a DataTable and as typed lists, along
 * with effective permissions and a search table. Explicit holds one permission with its grant,
 * with-grant and deny flags. Permission_Explicit and Permission_Effective group such rows under a
 * schema and a name.
 */
#region imported Namespace
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
#endregion

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class Securables
    {
        [DataMember]
        public string DatabaseName { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public List<Securables_Secuarble> Securable { get; set; }

        #region Explicit Permission

        [DataMember]
        public string Permissionforsysallcolumns { get; set; }
        /// <summary>
        /// Explicit permissions travel in two shapes, this table and the ExplicitPermission list,
        /// and nothing here keeps them in step.
        /// </summary>
        [DataMember]
        public DataTable ExplicitTable { get; set; }
        [DataMember]
        public List<Permission_Explicit> ExplicitPermission { get; set; }
        #endregion

        #region Effective Permission
        [DataMember]
        public List<Permission_Effective> EffectivePermission { get; set; }
        #endregion

        /// <summary>
        /// A single Explicit row, separate from the lists above.
        /// </summary>
        [DataMember]
        public Explicit Explicit { get; set; }

        [DataMember]
        public DataTable Search { get; set; }
    }

    [DataContract]
    public class Permission_Explicit
    {
        [DataMember]
        public string Schema { get; set; }
        [DataMember]
        public string PermissionName { get; set; }
        [DataMember]
        public List<Explicit> Permission { get; set; }
        /// <summary>
        /// Without DataMember this table is left out when the class is serialized through its data
        /// contract, unlike the list above.
        /// </summary>
        public DataTable PermissionTable { get; set; }
    }

    [DataContract]
    public class Securables_Secuarble
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Scheme { get; set; }
        [DataMember]
        public string Type { get; set; }
    }

    [DataContract]
    public class Explicit
    {
        [DataMember]
        public string Permission { get; set; }
        [DataMember]
        public string Grantor { get; set; }
        /// <summary>
        /// Grant, WithGrant and Deny are independent flags, and the class lets any combination of
        /// them be set.
        /// </summary>
        [DataMember]
        public bool Grant { get; set; }
        [DataMember]
        public bool WithGrant { get; set; }
        [DataMember]
        public bool Deny { get; set; }
        [DataMember]
        public string PermissionName { get; set; }
        [DataMember]
        public string Type { get; set; }
    }

    /// <summary>
    /// Three independent choice flags; nothing here makes them mutually exclusive.
    /// </summary>
    [DataContract]
    public class AddObjects
    {
        #region Explicit Permission

        [DataMember]
        public bool IsSelectedObject { get; set; }
        [DataMember]
        public bool IsAllObject { get; set; }
        [DataMember]
        public bool IsAllObjectBelongsToThisRole { get; set; }
        #endregion
    }

    [DataContract]
    public class Effective
    {
        [DataMember]
        public string Permission { get; set; }
        [DataMember]
        public string Coloumn { get; set; }
    }

    /// <summary>
    /// Carries no contract attributes, unlike its neighbours, and groups effective rows by schema
    /// and name.
    /// </summary>
    public class Permission_Effective
    {
        public string Schema { get; set; }
        public string Name { get; set; }
        public List<Effective> Permission { get; set; }
    }
}
