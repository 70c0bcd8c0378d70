/*
 * Defines the data contract for a Service Broker queue. It holds the queue's name, execution
 * context and principal, its create and last-modified dates, and its file group. It also records
 * the activation, enqueue and retention flags, the maximum reader count, and the message count as
 * a 64-bit value. The procedure the queue refers to is split across three members.
 */
using System;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Database.Service_Broker
{
    [DataContract]
    public class QueueProperties
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Executioncontext { get; set; }
        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public DateTime LastModifiedDate { get; set; }
        [DataMember]
        public string ContextPrincipal { get; set; }
        [DataMember]
        public string FileGroup { get; set; }
        [DataMember]
        public bool IsActivationEnabled { get; set; }
        [DataMember]
        public bool IsEnqueuEnabled { get; set; }
        [DataMember]
        public bool IsretentionEnabled { get; set; }
        [DataMember]
        public Int32 MaximumReaders { get; set; }
        /// <summary>
        /// ProcedureDatabase, ProcedureName and ProcedureSchema together name one procedure in
        /// three parts rather than as a single qualified string.
        /// </summary>
        [DataMember]
        public string ProcedureDatabase { get; set; }
        [DataMember]
        public string ProcedureName { get; set; }
        [DataMember]
        public string ProcedureSchema { get; set; }
        [DataMember]
        public Int64 MessageCount { get; set; }
    }
}
