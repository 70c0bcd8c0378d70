/*
 * Defines the data contract for a stored procedure. It holds the procedure's location, creation
 * date and execution context, and flags such as ANSINulls, Replicated, Encrypted and Recompile. It
 * also carries lists of extended properties, parameters and permissions. Parameters uses the
 * Parameter type declared in FunctioneProperties.cs, so procedures and functions share one
 * parameter shape.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Programmability
{
    [DataContract]
    public class StoredProcedureProperties
    {
        [DataMember]
        public string Database { get; set; }
        [DataMember]
        public string User { get; set; }
        [DataMember]
        public string Server { get; set; }
        /// <summary>
        /// No member sets an Order, so DataContractSerializer writes the members alphabetically and
        /// declaration order has no effect on the output.
        /// </summary>
        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public string Name { get; set; }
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
        public bool Replicated { get; set; }
        [DataMember]
        public bool Encrypted { get; set; }
        [DataMember]
        public bool Recompile { get; set; }
        //Extended Property
        [DataMember]
        public List<DBExtendedProperties> ExtendedProperties { get; set; }

        //Parameter of procedure
        [DataMember]
        public List<Parameter> Parameters { get; set; }
        //Permission
        [DataMember]
        public List<Permission> Permissions { get; set; }
    }
}
