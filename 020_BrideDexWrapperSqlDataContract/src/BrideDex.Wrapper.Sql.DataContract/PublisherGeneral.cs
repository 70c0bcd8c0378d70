/*
 * Serializes the distributor and distribution database names of a publisher.
 */
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class PublisherGeneral
    {
        [DataMember]
        public string Distributor { get; set; }
        [DataMember]
        public string DistributionDatabase { get; set; }
    }
}
