/*
 * Brings the SQL Server, SQL Server Agent, Windows and Database Mail logs, plus job history,
 * together in one serializable object. It has three layers: archive listings for each log source
 * (JobHistoryLists, SQLServer, SQLServerAgent, WindowsNT, DatabaseLog), a flat set of string
 * fields describing one log row, and typed lists of rows for each log kind. All public properties
 * are [DataMember]s. The nested container and row classes are plain types, serialized through
 * these properties.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class ErrorLogs
    {
        /// <summary>
        /// These private auto-properties only back the public properties. They have no
        /// [DataMember], so only the public names reach the wire.
        /// </summary>
        private JobHistoryLists pvtjobhistorylists { get; set; }
        private SQLServer pvtsqlserver { get; set; }
        private SQLServerAgent pvtsqlserveragent { get; set; }
        private WindowsNT pvtwindowsnt { get; set; }
        private DatabaseLog pvtmail { get; set; }

        /// <summary>
        /// The names cross over. This property, DatabaseMailLog, holds a DatabaseLog container,
        /// while the DatabaseLog property further down holds a List&lt;DatabaseMailLog&gt; of rows.
        /// </summary>
        [DataMember]
        public DatabaseLog DatabaseMailLog
        {
            get { return pvtmail; }
            set { pvtmail = value; }
        }



        private List<JobHistory> pvtjobhistory { get; set; }
        private List<SQLServerLogs> pvtsqllogsviwer { get; set; }
        private List<SqlServerAgentLogs> pvtsqlagentlogviwer { get; set; }
        private List<WindowsNTLog> pvtwindowslogviwer { get; set; }
        private List<DatabaseMailLog> pvtdatabasemaillog { get; set; }

        
        /// <summary>
        /// This property holds the archive listing of type JobHistoryLists. The JobHistory row type
        /// itself appears only in JobhistoryProperties.
        /// </summary>
        [DataMember]
        public JobHistoryLists JobHistory
        {
            get { return pvtjobhistorylists; }
            set { pvtjobhistorylists = value; }
        }
        [DataMember]
        public SQLServer SQlServer
        {
            get { return pvtsqlserver; }
            set { pvtsqlserver = value; }
        }
        [DataMember]
        public SQLServerAgent SQLServerAgent
        {
            get { return pvtsqlserveragent; }
            set { pvtsqlserveragent = value; }
        }
        [DataMember]
        public WindowsNT WindowsNTLog
        {
            get { return pvtwindowsnt; }
            set { pvtwindowsnt = value; }
        }

        /// <summary>
        /// From here down to Server, the flat fields describe a single row. Their names overlap
        /// with the row classes, but not exactly: DatabaseMailLog uses LastModifiesDate and
        /// LastModifiesBy where this class uses LastModified and LastModifiedBy. Copying between
        /// them must map those names by hand.
        /// </summary>
        [DataMember]
        public string InstanceerrorId
        {
            get;
            set;
        }
        [DataMember]
        public string ErrorLevel
        {
            get;
            set;
        }
        [DataMember]
        public string LogDate
        {
            get;
            set;
        }
        /// <summary>
        /// The only DateTime among the row fields. It sits beside the string LogDate, and the two
        /// are set independently.
        /// </summary>
        [DataMember]
        public DateTime ddd
        {
            get;
            set;
        }
        [DataMember]
        public string Message
        {
            get;
            set;
        }
        [DataMember]
        public string LogType
        {
            get;
            set;
        }
        [DataMember]
        public string LogSource
        {
            get;
            set;
        }
        [DataMember]
        public string Source
        {
            get;
            set;
        }
        [DataMember]
        public string LogId
        {
            get;
            set;
        }
        [DataMember]
        public string ProcessId
        {
            get;
            set;
        }
        [DataMember]
        public string MailItemId
        {
            get;
            set;
        }
        [DataMember]
        public string AccountId
        {
            get;
            set;
        }
        [DataMember]
        public string LastModified
        {
            get;
            set;
        }
        [DataMember]
        public string LastModifiedBy
        {
            get;
            set;
        }
        [DataMember]
        public string Category
        {
            get;
            set;
        }
        [DataMember]
        public string Event
        {
            get;
            set;
        }
        [DataMember]
        public string User
        {
            get;
            set;
        }
        [DataMember]
        public string Computer
        {
            get;
            set;
        }
        [DataMember]
        public string InstanceId
        {
            get;
            set;
        }
        [DataMember]
        public string Status
        {
            get;
            set;
        }
        [DataMember]
        public string StepId
        {
            get;
            set;
        }
        [DataMember]
        public string JobName
        {
            get;
            set;
        }
        [DataMember]
        public string StepName
        {
            get;
            set;
        }
        [DataMember]
        public string Notifications
        {
            get;
            set;
        }
        [DataMember]
        public string Durations
        {
            get;
            set;
        }
        [DataMember]
        public string SqlSeverity
        {
            get;
            set;
        }
        [DataMember]
        public string SqlMessageId
        {
            get;
            set;
        }
        [DataMember]
        public string OperatorEmailed
        {
            get;
            set;
        }
        [DataMember]
        public string OperatorNetSend
        {
            get;
            set;
        }
        [DataMember]
        public string OperatorPaged
        {
            get;
            set;
        }
        [DataMember]
        public string RetriesAttempted
        {
            get;
            set;
        }
        [DataMember]
        public string Server
        {
            get;
            set;
        }

        /// <summary>
        /// One typed row list per log kind. Each starts null and is never created here, so callers
        /// must assign a list before adding to it.
        /// </summary>
        [DataMember]
        public List<JobHistory> JobhistoryProperties
        {
            get { return pvtjobhistory; }
            set { pvtjobhistory = value; }
        }
        [DataMember]
        public List<SQLServerLogs> SQLLogs
        {
            get { return pvtsqllogsviwer; }
            set { pvtsqllogsviwer = value; }
        }
        [DataMember]
        public List<SqlServerAgentLogs> SQLAgentLogs
        {
            get { return pvtsqlagentlogviwer; }
            set { pvtsqlagentlogviwer = value; }
        }
        [DataMember]
        public List<WindowsNTLog> WindowsLogs
        {
            get { return pvtwindowslogviwer; }
            set { pvtwindowslogviwer = value; }
        }
        [DataMember]
        public List<DatabaseMailLog> DatabaseLog
        {
            get { return pvtdatabasemaillog; }
            set { pvtdatabasemaillog = value; }
        }
    }
}
