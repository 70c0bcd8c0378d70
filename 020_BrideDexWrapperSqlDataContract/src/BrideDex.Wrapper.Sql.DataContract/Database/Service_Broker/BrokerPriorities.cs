/*
 * Defines the data contract for a Service Broker priority: its name, the contract and the local
 * and remote service names it applies to, and an integer PriorityLevel.
 */
using System;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Database.Service_Broker
{
    [DataContract]
    public class BrokerPriorities
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string ContractName { get; set; }
        [DataMember]
        public string LocalServiceName { get; set; }
        [DataMember]
        public string RemoteServiceName { get; set; }
        [DataMember]
        public Int32 PriorityLevel { get; set; }
    }
}
