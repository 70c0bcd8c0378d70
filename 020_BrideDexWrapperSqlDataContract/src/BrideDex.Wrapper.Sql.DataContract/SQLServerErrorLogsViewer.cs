/*
 * Defines the row and archive-listing types for the SQL Server, SQL Server Agent, Windows and
 * Database Mail logs, together with the small containers that ErrorLogs holds. SQLServerLogs is
 * the one keyed entity: it is marked with a WCF Data Services key on UID and assigns that key when
 * it is built. The other classes are plain types, with archive-listing classes kept apart from row
 * classes for each log source.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Data.Services.Common;
using BrideDex.Aura.Instruments;

namespace BrideDex.Wrapper.Sql.DataContract
{
    /// <summary>
    /// DataServiceKey tells WCF Data Services that UID identifies each entity, so UID must be set
    /// and different for every row exposed that way.
    /// </summary>
    [DataContract]
    [DataServiceKey("UID")]
    public class SQLServerLogs 
    {
        /// <summary>
        /// Fills UID from ShortGuid.NewGuid().Value when the object is built, so new rows have a
        /// key without the caller setting one. A later assignment to UID replaces it.
        /// </summary>
        public SQLServerLogs()
        {
            UID = ShortGuid.NewGuid().Value;
         }

        public string UID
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
        public string Source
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
    }
    /// <summary>
    /// Has much the same columns as SQLServerLogs, but no UID and no key attribute.
    /// </summary>
    public class SqlServerAgentLogs
    {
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
        public string ErrorLevel
        {
            get;
            set;
        }
        public string Source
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
    
    }
    /// <summary>
    /// The archive-listing types don't agree on types. Here CreatedDate is a DateTime, while
    /// SQLServerAgentLogsViewer stores it as a string, and WindowsNTLogsViewer stores Archieveno as
    /// a string and has no date at all.
    /// </summary>
    public class SQLServerLogsViewer
    {
        public int Archieveno { get; set; }
        public  string Archieves { get; set; }
        public DateTime CreatedDate { get; set; }
    }
    public class SQLServerAgentLogsViewer
    {
        public int Archieveno { get; set; }
        public string Archieves { get; set; }
        public string CreatedDate { get; set; }
    }
    public class WindowsNTLogsViewer
    {
        public string Archieveno { get; set; }
        public string Archieves { get; set; }

    }
    /// <summary>
    /// Holds both a string Date and a DateTime LogDate, which are set independently. Unlike the
    /// other row classes, its LogDate is typed.
    /// </summary>
    public class WindowsNTLog
    {
        public string ErrorLevel
        {
            get;
            set;
        }
        public string Date
        {
            get;
            set;
        }
        public DateTime LogDate
        {
            get;
            set;
        }
        public string Source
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

    }
    /// <summary>
    /// The audit fields are named LastModifiesDate and LastModifiesBy. This differs from the
    /// LastModified and LastModifiedBy fields on ErrorLogs, so copying between them needs an
    /// explicit mapping.
    /// </summary>
    public class DatabaseMailLog
    {
        public string EventType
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
        public string LastModifiesDate
        {
            get;
            set;
        }
        public string LastModifiesBy
        {
            get;
            set;
        }

    }
    /// <summary>
    /// The private auto-property backs the public list and starts null. The same holds for the
    /// SQLServerAgent and WindowsNT containers below.
    /// </summary>
    public class SQLServer
    {
        private List<SQLServerLogsViewer> pvtsqlserverlogsviwer { get; set; }

        public List<SQLServerLogsViewer> SQLServerLogsViwer
        {
            get { return pvtsqlserverlogsviwer; }
            set { pvtsqlserverlogsviwer = value; }
        }
    }
    public class SQLServerAgent
    {
        public string Name { get; set; }

        private List<SQLServerAgentLogsViewer> pvtsqlserverlagentlogviwer { get; set; }

        public List<SQLServerAgentLogsViewer> SQLServerAgentLogsViwer
        {
            get { return pvtsqlserverlagentlogviwer; }
            set { pvtsqlserverlagentlogviwer = value; }
        }
    }
    public class WindowsNT
    {
        public string Name { get; set; }

        private List<WindowsNTLogsViewer> pvtsqlwindowslogviwer { get; set; }

        public List<WindowsNTLogsViewer> WindowsNtLogLogsViwer
        {
            get { return pvtsqlwindowslogviwer; }
            set { pvtsqlwindowslogviwer = value; }
        }
    }
    public class MailsLogsViewer
    {
        public string Name { get; set; }
    }
    /// <summary>
    /// Unlike the other containers, this holds a single MailsLogsViewer rather than a list of
    /// archive entries.
    /// </summary>
    public class DatabaseLog
    {
        public MailsLogsViewer MailLogs { get; set; }
        public string Name { get; set; }
    }
    
}
