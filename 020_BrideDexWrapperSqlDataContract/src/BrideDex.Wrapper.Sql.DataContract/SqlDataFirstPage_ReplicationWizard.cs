/*
 * Aggregates a pull subscription's settings: the publication, connection and agent security,
 * subscription identity, options, snapshot, synchronization and web synchronization, plus the last
 * sync date and status. GeneralSubscription is the only data contract here. Its parts are plain
 * classes, so a data-contract serializer writes all of their public properties. Security nests
 * further groups such as AgentProcessSecurity and DistributorConnectionSecurity. No member is
 * initialized, so every group stays null until a caller assigns it.
 */
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class GeneralSubscription
    {
        /// <summary>
        /// The backing fields carry no [DataMember], so only the public properties below are
        /// serialized, under the property names rather than the field names.
        /// </summary>
        private PublicationIdentification prvtidentification;
        private Security pvtsecurity;
        private SubscriptionIdentification pvtidentification;
        private Options pvtpotion;
        private PullSnapshotProperties pvtsnapshot;
        private PullSynchronization pvtsynschronization;
        private PullWebSynchronization pvtwebsynchronization;
        /// <summary>
        /// Each property reads and writes its field directly, with no check or copy, so a caller
        /// that shares the assigned object sees any later changes to it.
        /// </summary>
        [DataMember]
        public PublicationIdentification PublicationIdentifications
        {
            get { return prvtidentification; }
            set { prvtidentification = value; }
        }
        [DataMember]
        public Security SecurityInSubscription
        {
            get { return pvtsecurity; }
            set { pvtsecurity = value; }
        }
        [DataMember]
        public SubscriptionIdentification SubscriptionIdentifications
        {
            get { return pvtidentification; }
            set { pvtidentification = value; }
        }
        [DataMember]
        public Options SubscriptionOptions
        {
            get { return pvtpotion; }
            set { pvtpotion = value; }
        }
        [DataMember]
        public PullSnapshotProperties SnapShot
        {
            get { return pvtsnapshot; }
            set { pvtsnapshot = value; }
        }
        [DataMember]
        public PullSynchronization Synchronization
        {
            get { return pvtsynschronization; }
            set { pvtsynschronization = value; }
        }
        [DataMember]
        public PullWebSynchronization WebSynchronization
        {
            get { return pvtwebsynchronization; }
            set { pvtwebsynchronization = value; }
        }

        /// <summary>
        /// LastSynchronizationDate is a string, so its format is set by whoever fills it.
        /// </summary>
        [DataMember]
        public string LastSynchronizationDate { get; set; }
        [DataMember]
        public string Status { get; set; }
    }

    public class PublicationIdentification
    {
        public string Publisher { get; set; }

        public string PublicationDatabaseName { get; set; }

        public string PublicationName { get; set; }
    }

    public class Security
    {
        public AgentProcessSecurity AgentSecurity { get; set; }

        public DistributorConnectionSecurity DistributionSecurity { get; set; }

        public PublisherConnectionSecurity PublisherSecurity { get; set; }

        public WebConnectionSecurity WebSecurity { get; set; }

        public SubscriberConnectionSecurity SubscriptionSecurity { get; set; }
    }

    public  class SubscriptionIdentification
    {
        public string Subscription { get; set; }

        public string SubscriptionDatabase { get; set; }

        public string DistributionAgentLocation { get; set; }

        public string MergeAgentLocation { get; set; }


        public string Description { get; set; }

        public string PartitionDefintion { get; set; }
    }

    public class Options
    {
        public string Status { get; set; }

        public bool Updatablesubscription { get; set; }

        public string SubscriptionType { get; set; }

        /// <summary>
        /// Priority is a double with no range check here.
        /// </summary>
        public double Priority { get; set; }

        public string SubscriberMethod { get; set; }

        public bool TransactionLooping { get; set; }
    }

    public class PullSynchronization
    {
        public bool ResolveConflicts { get; set; }

        /// <summary>
        /// UseWindowsSyncronizationManager is a string, not a bool like ResolveConflicts, so its
        /// values are whatever the producer writes.
        /// </summary>
        public string UseWindowsSyncronizationManager { get; set; }
    }

    public class PullWebSynchronization
    {
        public bool IsWebSynchronization { get; set; }

        public string WebServerAddress { get; set; }

        /// <summary>
        /// TimeOut is a long, and this class does not state its unit.
        /// </summary>
        public long TimeOut { get; set; }
    }

    public class PullSnapshotProperties
    {
        public bool IsSnapShotIniltalized { get; set; }

        public string SnapshotLocation { get; set; }

        public string SnapshotFolder { get; set; }
    }

    public class AgentProcessSecurity
    {
        /// <summary>
        /// Holds two sets of account and password fields plus two run-under flags. The flags are
        /// independent, and the passwords are stored as given and never compared.
        /// </summary>
        public string AgentProceesAccount { get; set; }

        public bool RunsUnderWindowsAccount { get; set; }

        public string ProceesAccount { get; set; }

        public string Password { get; set; }

        public string ConfirmPassword { get; set; }

        public bool RunsUndeerSQLServerAgent { get; set; }

        public string AccountName { get; set; }

        public string AccountPassword { get; set; }
        
    }

    public class DistributorConnectionSecurity
    {
        public string DistributorConnection { get; set; }

        /// <summary>
        /// ByImpersonating and SQLServerLogin are independent flags and SecurityMode is a separate
        /// string, so nothing here keeps the three consistent.
        /// </summary>
        public bool ByImpersonating { get; set; }

        public bool SQLServerLogin { get; set; }

        public string Login { get; set; }

        public string Password { get; set; }

        public string ConfirmPassword { get; set; }

        public string SecurityMode { get; set; }

        public string Account { get; set; }

        public string AccPassword { get; set; }
        
    }
}
