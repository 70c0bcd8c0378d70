/*
 * Groups publication and subscription option flags into small classes that
 * SubscriptionOptionProperites brings together, and adds a separate audit settings holder. Only
 * the aggregate is a data contract. Its parts carry no attributes, so a data-contract serializer
 * writes all of their public properties. Every member is an auto-property, so an unset group stays
 * null and an unset flag or count stays false or zero.
 */
using System.Runtime.Serialization;
namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class SubscriptionOptionProperites
    {
        /// <summary>
        /// No Name is given on these attributes, so each member's wire name is its property name,
        /// and renaming a property changes the contract.
        /// </summary>
        [DataMember]
        public Creation_synchronization Creation_Synchronization { get; set; }
        [DataMember]
        public Peet_Peer_Replication PeerReplication { get; set; }
        [DataMember]
        public SchemaReplication ReplicationSchema { get; set; }
        [DataMember]
        public UpdateSubscription UpdatableSubscription { get; set; }
        [DataMember]
        public Conflictreports ConflictReportsCentrally { get; set; }
        [DataMember]
        public MergeCreateAndSynchronization CreateAndSynchronizationMergePublication { get; set; }
        [DataMember]
        public Filter Filtering { get; set; }

        [DataMember]
        public MergeProcess MergeProcesses { get; set; }
    }

    public class Creation_synchronization
    {
        public bool IndependentDistributionAgent { get; set; }
        public bool SnapShotAlwaysAvailabale { get; set; }
        public bool AllowAnonymousSubscription { get; set; }
        public bool AttachableSubscriptionDatabase { get; set; }
        public bool AllowPullSubscription { get; set; }
        public bool AllowInitializationFromBackUpFiles { get; set; }
        public bool AllowNonSQLServerSubscriber { get; set; }
    }

    public class Peet_Peer_Replication 
    {
        public bool AllowPeerToPeerSubscription { get; set; }
        public bool PeerToPeerConflictDetection { get; set; }
        /// <summary>
        /// PeerOriginatorId is a plain int with no range check, and it reads as zero until it is
        /// set.
        /// </summary>
        public int PeerOriginatorId { get; set; }
        public bool ContinueReplicationAfterConflictDetection { get; set; }
    }

    public class SchemaReplication
    {
        public bool ReplicationSchemaChanges { get; set; }
    }

    public class UpdateSubscription
    {
        public bool AllowImmeediateUpdatingSubscription { get; set; }
        public bool AllowQueuedUpdatingSubscription { get; set; }
    }

    public class Conflictreports
    {
        public bool ReportsConflictCentrally { get; set; }
    }

    public class MergeCreateAndSynchronization
    {
        /// <summary>
        /// These repeat three flags from Creation_synchronization as separate properties, and
        /// nothing here keeps the two copies in step.
        /// </summary>
        public bool AllowAnonymousSubscription { get; set; }
        public bool AttachableSubscriptionDatabase { get; set; }
        public bool AllowPullSubscription { get; set; }
    }

    public class Filter
    {
        public bool AllowParameterizedFilters { get; set; }
        public bool PreComputePartitions { get; set; }
        public bool OptimizeSynchronization { get; set; }

    }

    public class MergeProcess
    {
        public bool LimitConcurrentProcess { get; set; }
        /// <summary>
        /// MaximumConcurrentProcess is stored whatever LimitConcurrentProcess says, and no code
        /// here ties the count to the flag.
        /// </summary>
        public int MaximumConcurrentProcess { get; set; }

    }

    /// <summary>
    /// The size limits are unitless longs. IsMB, ISGB, IsTB and IsUnlimited are independent
    /// booleans, so nothing here stops more than one of them from being set.
    /// </summary>
    public class Audit_General
    {
        public string AuditName { get; set; }
        public long Delay { get; set; }
        public bool ShutDown { get; set; }
        public string AuditType { get; set; }
        public string FilePath { get; set; }
        public long Maximum { get; set; }
        public bool Unlimited { get; set; }
        public long MaximumFile { get; set; }
        public bool IsMB { get; set; }
        public bool ISGB { get; set; }
        public bool IsTB { get; set; }
        public bool IsUnlimited { get; set; }
        public bool ReserverDiskPlace { get; set; }
    }
}
