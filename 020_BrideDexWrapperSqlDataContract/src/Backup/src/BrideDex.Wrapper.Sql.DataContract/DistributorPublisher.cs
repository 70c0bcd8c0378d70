using System.Runtime.Serialization;
using System.Data.Services.Client;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class DistributorPublisher
    {
        public string Publisher { get; set; }
        public string DistributionDatabases { get; set; }

        public AgentConnectionToPublisher Connection { get; set; }
        public Miscellaneous Misellaneousconnection { get; set; }

        public string AdministrativePassword { get; set; }
        public string AdministrativeConfirmPassword { get; set; }
    }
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
