/*
 * Gathers a database's option settings for transfer. Collation, recovery model and compatibility
 * level sit at the top as strings, and the remaining options are split into six groups, each its
 * own class. DBOptions holds one instance of each group behind a serialized property. Every group
 * reference is null until it is assigned, so a caller filling or reading the options must create
 * or check each group separately.
 */
#region imported Namespace
using System.Runtime.Serialization;
#endregion

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class DBOptions
    {
        private DBOtherOptions_Automatic prvDBOptions_Automatic;
        private DBOtherOptions_Cursor prvDBOptions_Cursor;
        private DBOtherOptions_Miscellaneous prvDBOptions_Miscellaneous;
        private DBOtherOptions_Recovery prvDBOptions_Recovery;
        private DBOtherOptions_ServiceBroker prvDBOptions_ServiceBroker;
        private DBOtherOptions_State prvDBOptions_State;
        /// <summary>
        /// Three string fields declared together; prvDBCollaction backs DBCollation below despite
        /// the different spelling.
        /// </summary>
        private string prvDBCollaction, prvRecoveryModel, prvCompatibilityLevel;
        #region options
        [DataMember]
        public string DBCollation { get { return prvDBCollaction; } set { prvDBCollaction = value; } }
        [DataMember]
        public string RecoveryModel { get { return prvRecoveryModel; } set { prvRecoveryModel = value; } }
        [DataMember]
        public string CompatibilityLevel { get { return prvCompatibilityLevel; } set { prvCompatibilityLevel = value; } }
        /// <summary>
        /// Each group property only passes its field through, so setting one replaces the whole
        /// group object rather than merging values.
        /// </summary>
        [DataMember]
        public DBOtherOptions_Automatic DBOtherOption_Automatic { get { return prvDBOptions_Automatic; } set { prvDBOptions_Automatic = value; } }
        [DataMember]
        public DBOtherOptions_Cursor DBOtherOption_Cursor { get { return prvDBOptions_Cursor; } set { prvDBOptions_Cursor = value; } }
        [DataMember]
        public DBOtherOptions_Miscellaneous DBOtherOption_Miscellaneous { get { return prvDBOptions_Miscellaneous; } set { prvDBOptions_Miscellaneous = value; } }
        [DataMember]
        public DBOtherOptions_Recovery DBOtherOption_Recovery { get { return prvDBOptions_Recovery; } set { prvDBOptions_Recovery = value; } }
        [DataMember]
        public DBOtherOptions_ServiceBroker DBOtherOption_ServiceBroker { get { return prvDBOptions_ServiceBroker; } set { prvDBOptions_ServiceBroker = value; } }
        [DataMember]
        public DBOtherOptions_State DBOtherOption_State { get { return prvDBOptions_State; } set { prvDBOptions_State = value; } }
        #endregion
    }

    /// <summary>
    /// Automatic options; every flag is false in a newly created group.
    /// </summary>
    public class DBOtherOptions_Automatic
    {
        public bool AutoClose { get; set; }
        public bool AutoCreateStatistics { get; set; }
        public bool AutoShrink { get; set; }
        public bool AutoUpdate_Statistics { get; set; }
        public bool AutoUpdate_Statistics_Asynchronously { get; set; }
    }
    /// <summary>
    /// DefaultCursor is kept as text, so its allowed values are not checked here.
    /// </summary>
    public class DBOtherOptions_Cursor
    {
        public bool CloseCursorOnCommitEnabled { get; set; }
        public string DefaultCursor { get; set; }
    }

    /// <summary>
    /// Miscellaneous options are all flags except Parameterization, which is held as text like the
    /// other mode-style settings in this file.
    /// </summary>
    public class DBOtherOptions_Miscellaneous
    {
        public bool ANSINULLDefault { get; set; }
        public bool ANSINULLSEnabled { get; set; }
        public bool ANSINULLSPadingEnabled { get; set; }
        public bool ANSINULLSWarningsEnabled { get; set; }
        public bool ARITHMATICAbortEnabled { get; set; }
        public bool ConcentrateNullsYieldNull { get; set; }
        public bool CrossDatabaseOwnershipChainingEnabled { get; set; }
        public bool DateCorrelationOptimizationEnabled { get; set; }
        public bool NumericRoundAbort { get; set; }
        public string Parameterization { get; set; }
        public bool QuoteIdentifiersEnabled { get; set; }
        public bool RecirsiveTriggersEnabled { get; set; }
        public bool TrustWorthy { get; set; }
        public bool VarDecimalStorageFormatEnabled { get; set; }
    }

    /// <summary>
    /// Recovery options consist of PageVerify alone, held as text.
    /// </summary>
    public class DBOtherOptions_Recovery
    {
        public string PageVerify { get; set; }
    }

    /// <summary>
    /// Service broker options are three flags, and ServiceBrokerIdentifier is a bool here rather
    /// than an identifier value.
    /// </summary>
    public class DBOtherOptions_ServiceBroker
    {
        public bool BrokerEnabled { get; set; }
        public bool HonorBrokerPriority { get; set; }
        public bool ServiceBrokerIdentifier { get; set; }
    }

    /// <summary>
    /// State options: DatabaseState is a bool, while RestrictAccess is a string, so the access mode
    /// is passed on as text.
    /// </summary>
    public class DBOtherOptions_State
    {
        public bool DatabaseReadOnly { get; set; }
        public bool DatabaseState { get; set; }
        public bool EncryptionEnabled { get; set; }
        public string RestrictAccess { get; set; }
    }
}
