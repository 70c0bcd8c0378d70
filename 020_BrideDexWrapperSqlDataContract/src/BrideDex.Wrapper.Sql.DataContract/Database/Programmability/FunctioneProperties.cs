/*
 * Defines the data contracts that describe a database function. It records where the function
 * lives (Database, Server, User, Schema), when it was created, its setting flags and its
 * FunctionType, along with lists of extended properties, parameters and permissions. Parameter is
 * declared here but StoredProcedureProperties uses it too, so a change to its members changes both
 * contracts. Every property here is marked DataMember, and DataContractSerializer leaves out any
 * member that lacks the attribute.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Programmability
{
    [DataContract]
    public class FunctioneProperties
    {
        [DataMember]
        public string Database { get; set; }
        [DataMember]
        public string User { get; set; }
        [DataMember]
        public string Server { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public string ExecuteAs { get; set; }
        [DataMember]
        public string Schema { get; set; }
        [DataMember]
        public bool IsSystemObject { get; set; }
        [DataMember]
        public bool ANSINulls { get; set; }
        [DataMember]
        public bool QuotedIdentifiers { get; set; }
        [DataMember]
        public bool Encrypted { get; set; }
        [DataMember]
        public bool SchemaBound { get; set; }
        [DataMember]
        public string FunctionType { get; set; }
        [DataMember]
        public List<DBExtendedProperties> ExtendedProperties { get; set; }
        [DataMember]
        public List<Parameter> Parameters { get; set; }
        [DataMember]
        public List<Permission> Permissions { get; set; }
    }

    [DataContract]
    public class Parameter{

        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string DataType { get; set; }
        [DataMember]
        public bool OutputParameter { get; set; }
        /// <summary>
        /// Kept as text rather than a typed value, so a default of any SQL type fits in one member.
        /// </summary>
        [DataMember]
        public string DefaultValue { get; set; }
    }
}
