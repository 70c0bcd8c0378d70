/*
 * Defines the data contract for a user-defined table type. It holds where the type lives
 * (Database, Server, User), its name, a system-object flag and its creation date, plus lists of
 * permissions and extended properties. Unlike the other programmability contracts, it has no
 * Schema member.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Programmability
{
    [DataContract]
    public class UserDefinedTableTypeProperties
    {
        [DataMember]
        public string Database { get; set; }
        [DataMember]
        public string Server { get; set; }
        [DataMember]
        public string User { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public bool IsSystemObject { get; set; }
        [DataMember]
        public DateTime CreateDate { get; set; }
        
        [DataMember]
        public List<Permission> Permission { get; set; }
        [DataMember]
        public List<DBExtendedProperties> ExtendedProperties { get; set; }
    }
}
