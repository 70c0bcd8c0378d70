using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class ErrorLogs
    {
        private JobHistoryLists pvtjobhistorylists { get; set; }
        private SQLServer pvtsqlserver { get; set; }
        private SQLServerAgent pvtsqlserveragent { get; set; }
        private WindowsNT pvtwindowsnt { get; set; }
        private DatabaseLog pvtmail { get; set; }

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

        
        public JobHistoryLists JobHistory
        {
            get { return pvtjobhistorylists; }
            set { pvtjobhistorylists = value; }
        }
        public SQLServer SQlServer
        {
            get { return pvtsqlserver; }
            set { pvtsqlserver = value; }
        }
        public SQLServerAgent SQLServerAgent
        {
            get { return pvtsqlserveragent; }
            set { pvtsqlserveragent = value; }
        }
        public WindowsNT WindowsNTLog
        {
            get { return pvtwindowsnt; }
            set { pvtwindowsnt = value; }
        }

        public string InstanceerrorId
        {
            get;
            set;
        }
        public string ErrorLevel
        {
            get;
            set;
        }
        public string LogDate
        {
            get;
            set;
        }
        public DateTime ddd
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
        public string Source
        {
            get;
            set;
        }
        public string LogId
        {
            get;
            set;
        }
        public string ProcessId
        {
            get;
            set;
        }
        public string MailItemId
        {
            get;
            set;
        }
        public string AccountId
        {
            get;
            set;
        }
        public string LastModified
        {
            get;
            set;
        }
        public string LastModifiedBy
        {
            get;
            set;
        }
        public string Category
        {
            get;
            set;
        }
        public string Event
        {
            get;
            set;
        }
        public string User
        {
            get;
            set;
        }
        public string Computer
        {
            get;
            set;
        }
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
        public string StepId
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
        public string Server
        {
            get;
            set;
        }

        public List<JobHistory> JobhistoryProperties
        {
            get { return pvtjobhistory; }
            set { pvtjobhistory = value; }
        }
        public List<SQLServerLogs> SQLLogs
        {
            get { return pvtsqllogsviwer; }
            set { pvtsqllogsviwer = value; }
        }
        public List<SqlServerAgentLogs> SQLAgentLogs
        {
            get { return pvtsqlagentlogviwer; }
            set { pvtsqlagentlogviwer = value; }
        }
        public List<WindowsNTLog> WindowsLogs
        {
            get { return pvtwindowslogviwer; }
            set { pvtwindowslogviwer = value; }
        }
        public List<DatabaseMailLog> DatabaseLog
        {
            get { return pvtdatabasemaillog; }
            set { pvtdatabasemaillog = value; }
        }
    }
}
