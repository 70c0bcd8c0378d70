/*
 * Holds the property pages for a synonym: general details, permissions, and extended properties
 * reused from the database contract.
 */
#region imported Namespace
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
#endregion

namespace BrideDex.Wrapper.Sql.DataContract
{
    /// <summary>
    /// SYNExtendedProperties, SYNGeneralProperties and SYNPermissionProperties declare no members.
    /// </summary>
    public class SYNExtendedProperties
    {
    }

    public class SYNGeneralProperties
    {
    }

    [DataContract]
    public class Synonyms_ExtendedProperties : DBExtendedProperties
    {
    }

    /// <summary>
    /// Two name fields belong to the synonym, and five more name a server, a database, a schema, an
    /// object type and an object.
    /// </summary>
    public class Synonyms_General
    {
        [DataMember]
        public string SynonymName { get; set; }
        [DataMember]
        public string SynonymSchema { get; set; }
        [DataMember]
        public string ServerName { get; set; }
        [DataMember]
        public string DatabaseName { get; set; }
        [DataMember]
        public string Schema { get; set; }
        [DataMember]
        public string ObjectType { get; set; }
        [DataMember]
        public string ObjectName { get; set; }
    }

    [DataContract]
    public class Synonyms_Permission
    {
        [DataMember]
        public string Owner { get; set; }
        [DataMember]
        public string SynonymName { get; set; }
        [DataMember]
        public List<Permission> Users_Roles { get; set; }
        /// <summary>
        /// Explicit rows use the nested ExplicitPermission type of Permission, while Effective
        /// arrives as a DataTable.
        /// </summary>
        [DataMember]
        public List<Permission.ExplicitPermission> Explicit { get; set; }

        [DataMember]
        public DataTable Effective { get; set; }
    }

    public class SYNPermissionProperties
    {
    }
}
