/*
 * Describes a publisher as seen from the distributor: its name, its distribution database, how the
 * agent connects to it, other details and an administrative password pair. The two nested objects
 * are plain classes, serialized through the [DataMember] properties of DistributorPublisher.
 */
using System.Runtime.Serialization;
using System.Data.Services.Client;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class DistributorPublisher
    {
        [DataMember]
        public string Publisher { get; set; }
        [DataMember]
        public string DistributionDatabases { get; set; }

        [DataMember]
        public AgentConnectionToPublisher Connection { get; set; }
        [DataMember]
        public Miscellaneous Misellaneousconnection { get; set; }

        [DataMember]
        public string AdministrativePassword { get; set; }
        [DataMember]
        public string AdministrativeConfirmPassword { get; set; }
    }
    /// <summary>
    /// AgentConnectionMode is a free-form string, so the allowed values are set by whatever code
    /// reads it. The password pair is stored without comparison.
    /// </summary>
    public class AgentConnectionToPublisher
    {
        public string AgentConnectionMode { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
    }
    public class Miscellaneous
    {
        public string PublisherType { get; set; }
        public string DistributionDatabaseName { get; set; }
        public string DistributionFolder { get; set; }
    }
}
