/*
 * Defines the data contract for a Service Broker contract: its name, its owner, and a list of
 * MessagetTypeContract entries. Each entry pairs a message type name with a SendBy value.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Database.Service_Broker
{
    [DataContract]
    public class ContractsProperties
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Owner { get; set; }
        [DataMember]
        public List<MessagetTypeContract> MessageContract { get; set; }
    }

    public class MessagetTypeContract
    {
        [DataMember]
        public string MessageType { get; set; }
        [DataMember]
        public string SendBy { get; set; }
    }
}
