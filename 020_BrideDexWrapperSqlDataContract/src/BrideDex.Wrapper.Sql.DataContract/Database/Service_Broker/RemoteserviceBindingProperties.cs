/*
 * Defines the data contract for a Service Broker remote service binding: its name, the certificate
 * user, an anonymous flag, the owner, and the remote service as a single string.
 */
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Database.Service_Broker
{
    [DataContract]
    public class RemoteserviceBindingProperties
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string CerificateUser { get; set; }
        [DataMember]
        public bool IsAnonymous { get; set; }
        [DataMember]
        public string Owner { get; set; }
        [DataMember]
        public string RemoteServices { get; set; }
    }
}
