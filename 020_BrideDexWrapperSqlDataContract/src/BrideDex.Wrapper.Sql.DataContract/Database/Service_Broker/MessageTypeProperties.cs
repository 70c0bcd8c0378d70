/*
 * Defines the data contract for a Service Broker message type: its name, validation setting,
 * owner, and the XML schema collection together with the database that holds it.
 */
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Database.Service_Broker
{
    [DataContract]
    public class MessageTypeProperties
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string MessageTypeValidation { get; set; }
        [DataMember]
        public string Owner { get; set; }
        [DataMember]
        public string XMLSchemaCollation { get; set; }
        [DataMember]
        public string XMLSchemaCollationDatabase { get; set; }
    }
}
