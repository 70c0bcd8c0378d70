/*
 * Defines the row and listing types for SQL Server Agent job history. JobHistory is one history
 * row with string fields only. JobHistoryLists pairs a name with a list of archive/job-name
 * entries and is what ErrorLogs.JobHistory holds. None of these classes has serialization
 * attributes, so they are written as plain types through ErrorLogs.
 */
using System.Collections.Generic;

namespace BrideDex.Wrapper.Sql.DataContract
{
    /// <summary>
    /// Every member is a string, including ids, durations, severity and the operator notification
    /// fields, so any parsing into numbers or dates is left to the consumer.
    /// </summary>
    public class JobHistory
    {
        public string InstanceId
        {
            get;
            set;
        }
        public string Status
        {
            get;
            set;
        }
        public string LogDate
        {
            get;
            set;
        }
        public string Message
        {
            get;
            set;
        }
        public string LogType
        {
            get;
            set;
        }
        public string LogSource
        {
            get;
            set;
        }
        public string StepId
        {
            get;
            set;
        }
        public string Server
        {
            get;
            set;
        }
        public string JobName
        {
            get;
            set;
        }
        public string StepName
        {
            get;
            set;
        }
        public string Notifications
        {
            get;
            set;
        }
        public string Durations
        {
            get;
            set;
        }
        public string SqlSeverity
        {
            get;
            set;
        }
        public string SqlMessageId
        {
            get;
            set;
        }
        public string OperatorEmailed
        {
            get;
            set;
        }
        public string OperatorNetSend
        {
            get;
            set;
        }
        public string OperatorPaged
        {
            get;
            set;
        }
        public string RetriesAttempted
        {
            get;
            set;
        }
    }

    public class JobHistoryListsViewer
    {
        public string ArchiveNo { get; set; }
        public string JobName { get; set; }
    }

    public class JobHistoryLists
    {
        public string Name { get; set; }
        /// <summary>
        /// This private auto-property only backs History and starts null, so a caller must assign a
        /// list before adding entries.
        /// </summary>
        private List<JobHistoryListsViewer> pvthistoryviwer{ get; set; }

        public List<JobHistoryListsViewer> History
        {
            get { return pvthistoryviwer; }
            set { pvthistoryviwer = value; }
        }
    }
}
