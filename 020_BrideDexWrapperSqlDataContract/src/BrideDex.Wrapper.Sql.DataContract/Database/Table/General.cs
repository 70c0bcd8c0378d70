/*
 * Defines the general section of a table's properties. It holds the creation date, name and
 * schema, where the table lives (Database, Server, User), its collation, and flags such as
 * ANSINulls, QuotedIdentifiers and Replicated. It also carries IsEncrypted, IsSchemaBound,
 * ExecuteAs and Recompile. Because View.Properties inherits Table.Properties, views use this same
 * shape.
 */
using System;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Table
{
    [DataContract]

    public class General
    {
        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Schema { get; set; }
        [DataMember]
        public bool IsSystemObject { get; set; }
        [DataMember]
        public bool ANSINulls { get; set; }
        [DataMember]
        public bool QuotedIdentifiers { get; set; }
        [DataMember]
        public bool Replicated { get; set; }
        [DataMember]
        public string Database { get; set; }
        [DataMember]
        public string Server { get; set; }
        [DataMember]
        public string User { get; set; }
        [DataMember]
        public string Collations { get; set; }
        [DataMember]
        public bool IsEncrypted { get; set; }
        [DataMember]
        public bool IsSchemaBound { get; set; }
        [DataMember]
        public string ExecuteAs { get; set; }
        [DataMember]
        public bool Recompile { get; set; }
    }
}
