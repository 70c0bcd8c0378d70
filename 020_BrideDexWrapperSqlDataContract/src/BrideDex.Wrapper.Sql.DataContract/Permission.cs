/*
 * Describes one securable or principal by name and type, together with its explicit permission
 * entries. Both the outer class and the nested entry class are [DataContract]s with every property
 * a [DataMember].
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class Permission
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public List<ExplicitPermission> ExplicitPermissions { get; set; }

        [DataContract]
        public class ExplicitPermission
        {
            [DataMember]
            public string Permission { get; set; }

            [DataMember]
            public string Grantor { get; set; }

            /// <summary>
            /// Grant, WithGrant and Deny are independent bools, so a single entry can carry any
            /// combination. Nothing here enforces a consistent state.
            /// </summary>
            [DataMember]
            public bool Grant { get; set; }

            [DataMember]
            public bool WithGrant { get; set; }

            [DataMember]
            public bool Deny { get; set; }
        }

    }
}
