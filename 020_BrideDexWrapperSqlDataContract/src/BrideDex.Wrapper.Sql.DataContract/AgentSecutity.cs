/*
 * Holds the security settings for three replication agents: snapshot, log reader and queue reader.
 * Data goes down three levels: AgentSecutity holds one wrapper per agent, each wrapper holds one
 * security object, and that object holds the connection, the account mode flags and the
 * credentials. Only AgentSecutity is a [DataContract]; the wrappers and security classes are plain
 * types serialized through its [DataMember] properties.
 */
using System.Runtime.Serialization;
using System.Data.Services.Client;

namespace BrideDex.Wrapper.Sql.DataContract
{
    /// <summary>
    /// All three members start null, and so does the security object inside each wrapper. A caller
    /// filling the snapshot settings must first create a SnapShotAgent and a SnapshotAgentSecurity,
    /// then set the leaf values.
    /// </summary>
    [DataContract]
    public class AgentSecutity
    {
        private SnapShotAgent pvtsnapshotagent;
        private LogReaderAgent pvtlogreaderagent;
        private QueueReaderAgent pvtqueuereaderagent;
        [DataMember]
        public SnapShotAgent SnapShotAgentSecurity
        {
            get { return pvtsnapshotagent; }
            set { pvtsnapshotagent = value; }
        }
        [DataMember]
        public LogReaderAgent LogReaderAgentSecurity
        {
            get { return pvtlogreaderagent; }
            set { pvtlogreaderagent = value; }
        }
        [DataMember]
        public  QueueReaderAgent QueueReaderAgentSecurity
        {
            get { return pvtqueuereaderagent; }
            set { pvtqueuereaderagent = value; }
        }
    }
    /// <summary>
    /// This class and the ones below carry no [DataContract] attribute, so DataContractSerializer
    /// treats them as plain types and writes their public read/write properties.
    /// </summary>
    public class QueueReaderAgent
    {
        private QueueReaderAgentSecurity pvtqueue;
        public QueueReaderAgentSecurity QueueReaderSecurity
        {
            get { return pvtqueue; }
            set { pvtqueue = value; }
        }
    }
    public class SnapShotAgent
    {
        private SnapshotAgentSecurity pvtsnapsecurity;
        public SnapshotAgentSecurity SnapSecurity
        {
            get { return pvtsnapsecurity; }
            set { pvtsnapsecurity = value; }
        }
    }
    public class LogReaderAgent
    {
        private LogReaderAgentSecurity pvtlogsecurity;
        public LogReaderAgentSecurity LogReaderSecurity
        {
            get { return pvtlogsecurity; }
            set { pvtlogsecurity = value; }
        }
    }
    /// <summary>
    /// The mode flags are independent bools. Nothing here stops more than one from being true, and
    /// no code checks that WinPassword matches WinConfirmPassword or that Password matches
    /// ConfirmPassword.
    /// </summary>
    public class LogReaderAgentSecurity
    {
        public string LogReaderConnection { get; set; }

        public bool ByWindowsAccount { get; set; }
        public string WinLogin { get; set; }
        public string WinPassword { get; set; }
        public string WinConfirmPassword { get; set; }

        public bool BySQLServerAgent { get; set; }

        public bool ByImpersonating { get; set; }


        public bool SQLServerLogin { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
    }
    /// <summary>
    /// Has the same members as LogReaderAgentSecurity apart from the connection property's name, so
    /// code that maps one can mirror the other.
    /// </summary>
    public class SnapshotAgentSecurity
    {
        public string SnapShotConnection { get; set; }

        public bool ByWindowsAccount { get; set; }
        public string WinLogin { get; set; }
        public string WinPassword { get; set; }
        public string WinConfirmPassword { get; set; }

        public bool BySQLServerAgent { get; set; }

        public bool ByImpersonating { get; set; }


        public bool SQLServerLogin { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
    }

    /// <summary>
    /// Unlike the other two security classes, this one offers only the Windows-account and SQL
    /// Server Agent modes, with no impersonation or SQL Server login members.
    /// </summary>
    public class QueueReaderAgentSecurity
    {
        public string QueueReaderConnection { get; set; }

        public bool ByWindowsAccount { get; set; }
        public string WinLogin { get; set; }
        public string WinPassword { get; set; }
        public string WinConfirmPassword { get; set; }

        public bool BySQLServerAgent { get; set; }

    }
}
