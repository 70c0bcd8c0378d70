/*
 * Reads SQL Server error logs through SMO, Windows event logs through System.Diagnostics.EventLog,
 * and the Database Mail event table through a direct query, then reshapes the results into
 * DataTables and ErrorLogs lists. The private readers build ErrorLogs wrappers whose DatabaseLog
 * or WindowsLogs lists carry the entries, and most public methods just forward to them.
 * GetErrorLogsProperties takes a caller-assembled ErrorLogs holding up to five source lists and
 * encodes which lists are non-null as a five-digit number. That number picks a table schema, and
 * every schema except the all-null one is filled from GetErrorsList, which merges the present
 * lists into one newest-first sequence.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Text;
using BrideDex.Wrapper.Sql.DataContract;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Wmi;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// Declares no fields of its own; the Connection and SMOConnection members it reads come from
    /// ConnectionInfo. Connection supplies the connection string for the mail query, and
    /// SMOConnection supplies the context that SMO Server objects are built over.
    /// </summary>
    public class SqlLogs : ConnectionInfo
    {
        /// <summary>
        /// Passes the connection straight to the base and does nothing else, so any use of the
        /// connection happens later inside the reader methods.
        /// </summary>
        public SqlLogs(SqlConnection connection) : base(connection)
        {

        }

        /// <summary>
        /// Forwards to GetSQlServer and returns one row per error log archive with its ArchiveNo
        /// and CreateDate. An ArchiveNo from this table is the value GetSQlServerLogProperties
        /// expects.
        /// </summary>
        public DataTable GetSQlServerLogsList()
        {
            return GetSQlServer();
        }

        /// <summary>
        /// Forwards to GetDatabaseLogsList, whose only element is the exact string that
        /// GetDatabasemailLogProperties compares against before it runs the mail query.
        /// </summary>
        public string[] GetDatabaseMailLog()
        {
            return GetDatabaseLogsList();
        }

        /// <summary>
        /// Forwards to GetWindowsLogList. The names it returns are the same strings
        /// GetWindoesNtProperties compares against each event log's Log property, so passing them
        /// back selects those logs.
        /// </summary>
        public string[] GetWindowsLogs()
        {
            return GetWindowsLogList();
        }


        /// <summary>
        /// Forwards the archive number to GetSQLServerLogProperties. There it is narrowed with
        /// Convert.ToInt32, so a value outside the int range throws OverflowException before any
        /// log is read.
        /// </summary>
        public DataTable GetSQlServerLogProperties(long archive)
        {
            return GetSQLServerLogProperties(archive);
        }

        /// <summary>
        /// Forwards to GetDatabaseMailLogs. When maillog equals "Database Mail Log" exactly, the
        /// result holds one ErrorLogs whose DatabaseLog lists every row of the mail event table;
        /// any other value gives an empty list.
        /// </summary>
        public List<ErrorLogs> GetDatabasemailLogProperties(string maillog)
        {
            return GetDatabaseMailLogs(maillog);
        }

        /// <summary>
        /// Forwards to GetWindowsNT, which keeps only entries generated on the same calendar day as
        /// dt from the named event logs. It returns a one-element list whose WindowsLogs holds them
        /// newest first.
        /// </summary>
        public List<ErrorLogs> GetWindoesNtProperties(List<string> windowsnt, DateTime dt)
        {
            return GetWindowsNT(windowsnt, dt);
        }

        /// <summary>
        /// Copies only ArchiveNo and CreateDate from each source row into a new two-column table
        /// and drops every other column. A source table lacking either column makes the row indexer
        /// throw on the first row. The method is static because it uses nothing from the instance.
        /// </summary>
        public static DataTable ConvertLogList(DataTable dataTable)
        {
            DataTable alertstable = new DataTable();
            // The column types are fixed here, so Rows.Add below converts each source value to
            // Int32 or DateTime and throws ArgumentException when a value cannot be converted.
            alertstable.Columns.Add("ArchiveNo", typeof(Int32));
            alertstable.Columns.Add("CreateDate", typeof(DateTime));
            // Rows are copied in source order. An empty source still yields a table with both
            // columns and no rows.
            foreach (DataRow dr in dataTable.Rows)
            {
                alertstable.Rows.Add(new object[] { dr["ArchiveNo"], dr["CreateDate"] });
            }

            // AcceptChanges marks every added row Unchanged, so the returned table reports no
            // pending changes to code that binds, merges or calls GetChanges on it.
            alertstable.AcceptChanges();
            return alertstable;
        }

        /// <summary>
        /// Lists the server's error log archives by asking SMO for them and keeps just the archive
        /// number and creation date through ConvertLogList.
        /// </summary>
        private DataTable GetSQlServer()
        {
            // A new SMO Server is built over the base class's connection context on each call;
            // nothing is cached between calls.
            Server server = new Server(SMOConnection.ConnectionContext);
            return ConvertLogList(server.EnumErrorLogs());
        }


        /// <summary>
        /// Getting Sqlserverlog Properties
        /// </summary>
        private DataTable GetSQLServerLogProperties(long archive)
        {

            // As in GetSQlServer, a fresh Server is created over the shared connection context for
            // each read.
            Server server = new Server(SMOConnection.ConnectionContext);

            // ReadErrorLog returns the entries of one archive as a DataTable, which is handed back
            // unchanged. Archive 0 is SQL Server's current log and 1 the most recent archived one.
            // The Convert.ToInt32 narrowing throws OverflowException for values above
            // Int32.MaxValue, such as 3000000000.
            return server.ReadErrorLog(Convert.ToInt32(archive));
        }

        /// <summary>
        /// Getting respective WindowsEventlog Properties
        /// </summary>
        private string[] GetWindowsLogList()
        {

            // Collects one viewer object per event log, so the names can be sorted before they are
            // copied out.
            List<WindowsNTLogsViewer> lstwindowsnt = new List<WindowsNTLogsViewer>();
            List<string> lstwindowsntlogname = new List<string>();
            // Serves only as a scratch holder for the current log name; each list entry below is a
            // new object copied from it.
            WindowsNTLogsViewer windowlogview = new WindowsNTLogsViewer();

            // Only the Name of this ManagedComputer is used: it names the machine whose event logs
            // are enumerated.
            ManagedComputer mn = new ManagedComputer();

            // GetEventLogs lists every event log defined on the named machine; the Log property of
            // each is the name that GetWindowsNT later matches against.
            EventLog[] eventLogs = EventLog.GetEventLogs(mn.Name);
            foreach (EventLog eventlog in eventLogs)
            {
                // The scratch object is overwritten on every pass. The next line copies the value
                // into a fresh instance, so list entries never share one reference and each keeps
                // its own name.
                windowlogview.Archieves = eventlog.Log;
                lstwindowsnt.Add(new WindowsNTLogsViewer { Archieves = windowlogview.Archieves });
            }

            // Sorts by name before copying out. For example, the logs System, Application and
            // Security come back as Application, Security, System. A machine with no logs gives an
            // empty array.
            foreach (WindowsNTLogsViewer logs in lstwindowsnt.OrderBy(logs => (logs.Archieves)))
            {
                lstwindowsntlogname.Add(logs.Archieves);
            }

            return lstwindowsntlogname.ToArray();
        }

        /// <summary>
        /// Getting respective Database mail Log
        /// </summary>
        private List<ErrorLogs> GetDatabaseMailLogs(string maillog)
        {
            // Holds the single ErrorLogs wrapper that is returned; it stays empty unless the name
            // matches.
            List<ErrorLogs> lsterrorlog = new List<ErrorLogs>();
            // Collects one DatabaseMailLog per row read. It is attached to the wrapper only after
            // the reader is exhausted.
            List<DatabaseMailLog> lstmaillog = new List<DatabaseMailLog>();

            ErrorLogs e1log = new ErrorLogs();
            // Scratch holder that is overwritten for every row; each stored entry is a new object
            // copied from it.
            DatabaseMailLog msglog = new DatabaseMailLog();

            // Uses ordinal, case-sensitive string equality, so only the exact name produced by
            // GetDatabaseLogsList runs the query. Something like "database mail log" returns an
            // empty list.
            if (maillog == "Database Mail Log")
            {

                // Opens a separate SqlConnection from the base Connection's connection string, so
                // the connection object passed to the constructor is neither opened nor closed
                // here. The using blocks dispose the reader, command and connection even when a
                // read throws.
                using (SqlConnection con = new SqlConnection(Connection.ConnectionString))
                using (SqlCommand cmd = new SqlCommand(" SELECT * FROM msdb.dbo.sysmail_event_log", con))
                {
                    // The connection must be open before ExecuteReader. It is closed when the
                    // using block for the connection ends.
                    con.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        // Each Read advances one row of msdb.dbo.sysmail_event_log. With no rows
                        // the loop body never runs and DatabaseLog becomes an empty list.
                        while (dr.Read())
                        {

                            // Every column is turned into text with ToString. A database NULL
                            // (DBNull) becomes an empty string, so a row with no mailitem_id gets
                            // MailItemId "".
                            msglog.EventType = dr["event_type"].ToString();
                            // log_date is stored as the text of the reader's value in the current
                            // culture. GetErrorsList later parses it back with Convert.ToDateTime,
                            // which relies on that same culture.
                            msglog.LogDate = dr["log_date"].ToString();
                            msglog.Message = dr["description"].ToString();
                            // LogType and LogSource are constants rather than columns, so every
                            // mail entry carries the same two labels.
                            msglog.LogType = "Database Mail";
                            msglog.LogSource = "Database Mail Log";
                            msglog.LogId = dr["Log_id"].ToString();
                            msglog.ProcessId = dr["process_id"].ToString();
                            msglog.MailItemId = dr["mailitem_id"].ToString();
                            msglog.AccountId = dr["account_id"].ToString();
                            msglog.LastModifiesDate = dr["last_mod_date"].ToString();
                            msglog.LastModifiesBy = dr["last_mod_user"].ToString();


                            // Copies the scratch fields into a new DatabaseMailLog. Adding msglog
                            // itself would put the same object in the list for every row, and all
                            // entries would show the last row's values.
                            lstmaillog.Add(new DatabaseMailLog { EventType = msglog.EventType, LogDate = msglog.LogDate, Message = msglog.Message, LogType = msglog.LogType, LogSource = msglog.LogSource, MailItemId = msglog.MailItemId, ProcessId = msglog.ProcessId, AccountId = msglog.AccountId, LastModifiesBy = msglog.LastModifiesBy, LastModifiesDate = msglog.LastModifiesDate, LogId = msglog.LogId });
                        }
                    }
                }
                // The full row list is attached to the wrapper only after the reader loop ends,
                // and the wrapper becomes the single element of the result.
                e1log.DatabaseLog = lstmaillog;
                lsterrorlog.Add(e1log);

            }
            else
            {
                lstmaillog.Add(new DatabaseMailLog { EventType = string.Empty, LogDate = string.Empty, Message = string.Empty, LogType = string.Empty, LogSource = string.Empty, MailItemId = string.Empty, ProcessId = string.Empty, AccountId = string.Empty, LastModifiesBy = string.Empty, LastModifiesDate = string.Empty, LogId = string.Empty });
            }

            // Returns one ErrorLogs when the name matched and an empty list otherwise. Callers
            // that read index 0 must handle the empty case.
            return lsterrorlog;
        }

        /// <summary>
        /// Reads the requested event logs and keeps only entries from logdate's calendar day. All
        /// entries are gathered into one WindowsNTLog list, which is ordered newest first and
        /// wrapped in a single ErrorLogs.
        /// </summary>
        private List<ErrorLogs> GetWindowsNT(List<string> lstarchieveno, DateTime logdate)
        {
            // The wrapper that is returned. Its own ErrorLevel is written by the audit checks
            // below, while its WindowsLogs gets the collected entries at the end.
            ErrorLogs e1log = new ErrorLogs();
            // Scratch record overwritten for each entry; only fresh copies of it are stored.
            WindowsNTLog windowsnt = new WindowsNTLog();

            ManagedComputer mn = new ManagedComputer();

            List<ErrorLogs> lsterrorslog = new List<ErrorLogs>();
            List<WindowsNTLog> lstwindows = new List<WindowsNTLog>();

            // The machine's logs are enumerated once per call, and that array is scanned again for
            // every requested name.
            EventLog[] eventLogs = EventLog.GetEventLogs(mn.Name);
            // Requested names are visited in sorted order. A name that matches no log adds
            // nothing, and a name listed twice reads that log twice and adds its entries twice.
            foreach (string archieve in lstarchieveno.OrderBy(archieve => archieve))
            {
                foreach (EventLog eventlog in eventLogs)
                {
                    // Exact, case-sensitive match against the log's Log name, the same string
                    // GetWindowsLogList returns.
                    if (eventlog.Log == archieve)
                    {


                        // For the log named Security no entries are read. A single placeholder
                        // entry with empty text fields is added instead.
                        if (eventlog.Log == "Security")
                        {
                            // All text fields of the scratch record are blanked, so the
                            // placeholder carries no values left over from an earlier entry.
                            windowsnt.ErrorLevel = string.Empty;
                            windowsnt.Date = string.Empty;
                            windowsnt.Source = string.Empty;
                            windowsnt.Message = string.Empty;
                            windowsnt.LogType = string.Empty;
                            windowsnt.LogSource = string.Empty;
                            windowsnt.Category = string.Empty;
                            windowsnt.Event = string.Empty;
                            windowsnt.User = string.Empty;
                            windowsnt.Computer = string.Empty;
                            // LogDate is not set on this placeholder, so it keeps DateTime's
                            // default (the minimum value). After the newest-first ordering at the
                            // end of the method it is always the last entry.
                            lstwindows.Add(new WindowsNTLog { ErrorLevel = windowsnt.ErrorLevel, Date = windowsnt.Date, Source = windowsnt.Source, Message = windowsnt.Message, LogType = windowsnt.LogType, LogSource = windowsnt.LogSource, Category = windowsnt.Category, Event = windowsnt.Event, User = windowsnt.User, Computer = windowsnt.Computer });
                        }
                        else
                        {

                            // Walks every entry in the log and relies on the day check below to
                            // keep or skip each one. Large logs are therefore read in full even
                            // when few entries match.
                            foreach (EventLogEntry ev in eventlog.Entries)
                            {
                                // Compares the two dates as short-date strings in the current
                                // culture, so any time on the same day matches. With logdate on 5
                                // March, an entry at 23:59 on 5 March is kept and one at 00:01 on
                                // 6 March is not.
                                if ((ev.TimeGenerated.ToShortDateString() == logdate.ToShortDateString()) && eventlog.Entries.Count != 0)
                                {
                                    // The two audit checks write to the returned wrapper, not to
                                    // the entry. Each audit entry overwrites the wrapper's
                                    // ErrorLevel, so it ends up holding the type of the last audit
                                    // entry met.
                                    if (ev.EntryType == EventLogEntryType.SuccessAudit)
                                    {
                                        e1log.ErrorLevel = "SuccessAudit";
                                    }

                                    if (ev.EntryType == EventLogEntryType.FailureAudit)
                                    {
                                        e1log.ErrorLevel = "FailureAudit";
                                    }

                                    // Maps the remaining entry types to their names. Any other
                                    // type, audits included, falls through to "0", so a
                                    // SuccessAudit entry is stored with ErrorLevel "0".
                                    if (ev.EntryType == EventLogEntryType.Information)
                                    {
                                        windowsnt.ErrorLevel = "Information";
                                    }
                                    else if (ev.EntryType == EventLogEntryType.Warning)
                                    {
                                        windowsnt.ErrorLevel = "Warning";
                                    }
                                    else if (ev.EntryType == EventLogEntryType.Error)
                                    {
                                        windowsnt.ErrorLevel = "Error";
                                    }
                                    else
                                    {
                                        windowsnt.ErrorLevel = "0";
                                    }

                                    // LogDate keeps the full DateTime. It is the key for the
                                    // newest-first sort below and for the day grouping in
                                    // GetErrorsList.
                                    windowsnt.LogDate = ev.TimeGenerated;
                                    windowsnt.Message = ev.Message;
                                    windowsnt.Source = ev.Source;
                                    windowsnt.LogType = "Windows NT";
                                    windowsnt.LogSource = eventlog.Log;
                                    windowsnt.Category = ev.Category;
                                    // InstanceId is a number, so it is stored as its decimal text.
                                    windowsnt.Event = ev.InstanceId.ToString();
                                    windowsnt.User = ev.UserName;
                                    windowsnt.Computer = ev.MachineName;

                                    // Copies the scratch record into a new WindowsNTLog. Adding
                                    // windowsnt itself would make every stored entry show the last
                                    // entry's values.
                                    lstwindows.Add(new WindowsNTLog { ErrorLevel = windowsnt.ErrorLevel, LogDate = windowsnt.LogDate, Source = windowsnt.Source, Message = windowsnt.Message, LogType = windowsnt.LogType, LogSource = windowsnt.LogSource, Category = windowsnt.Category, Event = windowsnt.Event, User = windowsnt.User, Computer = windowsnt.Computer });

                                }
                            }
                        }
                    }
                }
            }
            // Sorts ascending by the DateTime LogDate, and the Reverse call below flips the order
            // to newest first. Entries at 10:00 and 09:00 on the same day end up ordered 10:00,
            // 09:00.
            lstwindows.Sort((windowlog1, windowlog2) => windowlog1.LogDate.CompareTo(windowlog2.LogDate));
            lstwindows.Reverse();
            // The wrapper carries the collected entries, and the result list always has exactly
            // this one element, even when no entry matched.
            e1log.WindowsLogs = lstwindows;
            lsterrorslog.Add(e1log);

            return lsterrorslog;
        }

        /// <summary>
        /// Getting all Errorlogs properites.
        /// </summary>
        public DataTable GetErrorLogsProperties(ErrorLogs errorlog)
        {
            // Receives the merged entries inside whichever case runs. Only case 0 adds to it
            // directly.
            List<ErrorLogs> lstsqlassistantlog = new List<ErrorLogs>();
            DataTable dt = new DataTable();
            // Builds a five-character string of 0s and 1s, one per source list, in a fixed order:
            // DatabaseLog, SQLAgentLogs, SQLLogs, JobhistoryProperties, WindowsLogs.
            StringBuilder builder1 = new StringBuilder();
            // First digit, worth 10000 after parsing: whether DatabaseLog is present.
            if (errorlog.DatabaseLog != null)
            {

                builder1.Append(1);
            }
            else
            {

                builder1.Append(0);
            }

            // Second digit, worth 1000: whether SQLAgentLogs is present.
            if (errorlog.SQLAgentLogs != null)
            {
                builder1.Append(1);
            }
            else
            {
                builder1.Append(0);
            }

            // Third digit, worth 100: whether SQLLogs is present.
            if (errorlog.SQLLogs != null)
            {

                builder1.Append(1);
            }
            else
            {

                builder1.Append(0);
            }


            // Fourth digit, worth 10: whether JobhistoryProperties is present.
            if (errorlog.JobhistoryProperties != null)
            {
                builder1.Append(1);
            }
            else
            {

                builder1.Append(0);
            }

            // Fifth digit, worth 1: whether WindowsLogs is present. Only null is tested, so an
            // empty list still counts as present.
            if (errorlog.WindowsLogs != null)
            {
                builder1.Append(1);
            }
            else
            {

                builder1.Append(0);
            }

            // Parsing as decimal drops leading zeros. With only JobhistoryProperties and
            // WindowsLogs present, the string is "00011" and i is 11. With all five null it is
            // "00000" and i is 0.
            int i = Convert.ToInt32(builder1.ToString());

            // Each case value is one combination of present lists and chooses a table name and
            // column set. Every path assigns dt, so the empty table created above is never what is
            // returned.
            switch (i)
            {
                // Selected when only DatabaseLog is present (digits 10000). The table has eleven
                // text columns: the shared ErrorType, Date, Message, LogType and LogSource, plus
                // the mail-specific ids and modification fields.
                case 10000:

                    DataTable table1 = new DataTable("DatabaseLog");
                    DataColumn column1 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column2 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column3 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column4 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column5 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column6 = new DataColumn("LogId", Type.GetType("System.String"));
                    DataColumn column7 = new DataColumn("ProcessId", Type.GetType("System.String"));
                    DataColumn column8 = new DataColumn("MailItemId", Type.GetType("System.String"));
                    DataColumn column9 = new DataColumn("AccountId", Type.GetType("System.String"));
                    DataColumn column10 = new DataColumn("LastMofifed", Type.GetType("System.String"));
                    DataColumn column11 = new DataColumn("LastMofifiedBy", Type.GetType("System.String"));
                    //Adding the Columns
                    table1.Columns.Add(column1);
                    table1.Columns.Add(column2);
                    table1.Columns.Add(column3);
                    table1.Columns.Add(column4);
                    table1.Columns.Add(column5);
                    table1.Columns.Add(column6);
                    table1.Columns.Add(column7);
                    table1.Columns.Add(column8);
                    table1.Columns.Add(column9);
                    table1.Columns.Add(column10);
                    table1.Columns.Add(column11);


                    // Every case fills its rows from GetErrorsList, so the row order is the
                    // newest-first order that method produces, unless a case re-sorts.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    // Each name written to row must match a column added above; the DataRow
                    // indexer throws ArgumentException for an unknown column name. Columns that
                    // are not written stay DBNull in the row.
                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table1.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["LogId"] = lst.LogId;
                        row["ProcessId"] = lst.ProcessId;
                        row["MailItemId"] = lst.MailItemId;
                        row["AccountId"] = lst.AccountId;
                        // The table's column names are spelled LastMofifed and LastMofifiedBy, and
                        // every case uses that spelling, so consumers must read the columns by
                        // these exact names.
                        row["LastMofifed"] = lst.LastModified;
                        row["LastMofifiedBy"] = lst.LastModifiedBy;

                        //Binding rows into datatable
                        table1.Rows.Add(row);
                    }

                    // The finished table becomes the method's result; the break ends the switch.
                    dt = table1;
                    break;

                // Selected when only SQLAgentLogs is present (digits 01000). The table has
                // eighteen text columns: InstanceId, the shared columns, and the step, server,
                // notification and operator fields.
                case 1000:
                    DataTable table2 = new DataTable("JobHistoryLog");
                    DataColumn column21 = new DataColumn("InstanceId", Type.GetType("System.String"));
                    DataColumn column12 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column13 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column14 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column15 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column16 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column17 = new DataColumn("StepId", Type.GetType("System.String"));
                    DataColumn column18 = new DataColumn("Server", Type.GetType("System.String"));
                    DataColumn column19 = new DataColumn("JobName", Type.GetType("System.String"));
                    DataColumn column20 = new DataColumn("StepName", Type.GetType("System.String"));
                    DataColumn column22 = new DataColumn("Notifications", Type.GetType("System.String"));
                    DataColumn column23 = new DataColumn("Durations", Type.GetType("System.String"));
                    DataColumn column24 = new DataColumn("SQL Severity", Type.GetType("System.String"));
                    DataColumn column25 = new DataColumn("SQL Message Id", Type.GetType("System.String"));
                    DataColumn column26 = new DataColumn("Operator Emailed", Type.GetType("System.String"));
                    DataColumn column27 = new DataColumn("Operator Net sent", Type.GetType("System.String"));
                    DataColumn column28 = new DataColumn("Operator Paged", Type.GetType("System.String"));
                    DataColumn column29 = new DataColumn("Retries Attempted", Type.GetType("System.String"));



                    //Adding the Columns
                    table2.Columns.Add(column21);
                    table2.Columns.Add(column12);
                    table2.Columns.Add(column13);
                    table2.Columns.Add(column14);
                    table2.Columns.Add(column15);
                    table2.Columns.Add(column16);
                    table2.Columns.Add(column17);
                    table2.Columns.Add(column18);
                    table2.Columns.Add(column19);
                    table2.Columns.Add(column20);
                    table2.Columns.Add(column22);
                    table2.Columns.Add(column23);
                    table2.Columns.Add(column24);
                    table2.Columns.Add(column25);
                    table2.Columns.Add(column26);
                    table2.Columns.Add(column27);
                    table2.Columns.Add(column28);
                    table2.Columns.Add(column29);

                    // The rows come from the merged list of every present source. Here that is
                    // just the agent entries.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table2.NewRow();

                        // InstanceId takes each entry's InstanceerrorId. Only job history entries
                        // get a non-empty value from GetErrorsList; the other sources set it to an
                        // empty string.
                        row["InstanceId"] = lst.InstanceerrorId;
                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["StepId"] = lst.StepId;
                        row["Server"] = lst.Server;
                        row["JobName"] = lst.JobName;
                        row["StepName"] = lst.StepName;
                        row["Notifications"] = lst.Notifications;
                        row["Durations"] = lst.Durations;
                        row["SQL Severity"] = lst.SqlSeverity;
                        row["SQL Message Id"] = lst.SqlMessageId;
                        row["Operator Emailed"] = lst.OperatorEmailed;
                        row["Operator Net sent"] = lst.OperatorNetSend;
                        row["Operator Paged"] = lst.OperatorPaged;
                        row["Retries Attempted"] = lst.RetriesAttempted;


                        //Binding rows into datatable
                        table2.Rows.Add(row);
                    }

                    // Returns this eighteen-column table as the result.
                    dt = table2;
                    break;
                // Selected when only SQLLogs is present (digits 00100). The table has six text
                // columns, the shared ones plus Source.
                case 100:
                    DataTable table3 = new DataTable("SQLServerLogs");
                    DataColumn column30 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column31 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column32 = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column33 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column34 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column35 = new DataColumn("LogSource", Type.GetType("System.String"));

                    //Adding the Columns
                    table3.Columns.Add(column30);
                    table3.Columns.Add(column31);
                    table3.Columns.Add(column32);
                    table3.Columns.Add(column33);
                    table3.Columns.Add(column34);
                    table3.Columns.Add(column35);

                    // With only SQLLogs present, the merged list holds just the SQL Server log
                    // entries, newest first.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table3.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        // Source comes from the entry's own Source field, which GetErrorsList
                        // copies from each SQL Server log entry.
                        row["Source"] = lst.Source;

                        //Binding rows into datatable
                        table3.Rows.Add(row);
                    }

                    // Returns the six-column table.
                    dt = table3;
                    break;
                // Selected when only JobhistoryProperties is present (digits 00010). The table has
                // just the five shared text columns, so any other job fields of the entries are
                // not written.
                case 10:
                    DataTable table4 = new DataTable("SQLAgentLogs");
                    DataColumn column36 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column37 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column38 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column39 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column40 = new DataColumn("LogSource", Type.GetType("System.String"));

                    //Adding the Columns
                    table4.Columns.Add(column36);
                    table4.Columns.Add(column37);
                    table4.Columns.Add(column38);
                    table4.Columns.Add(column39);
                    table4.Columns.Add(column40);

                    // Job history entries are merged and ordered by GetErrorsList, which parses
                    // each LogDate to compare times.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table4.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        //Binding rows into datatable
                        table4.Rows.Add(row);
                    }

                    // Returns the five-column table.
                    dt = table4;
                    break;
                // Selected when only WindowsLogs is present (digits 00001). The table has ten text
                // columns: the shared ones plus Source, Category, Event, User and Computer.
                case 1:
                    DataTable table5 = new DataTable("WindowsLog");
                    DataColumn column41 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column42 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column43 = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column44 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column45 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column46 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column47 = new DataColumn("Category", Type.GetType("System.String"));
                    DataColumn column48 = new DataColumn("Event", Type.GetType("System.String"));
                    DataColumn column49 = new DataColumn("User", Type.GetType("System.String"));
                    DataColumn column50 = new DataColumn("Computer", Type.GetType("System.String"));


                    //Adding the Columns
                    table5.Columns.Add(column41);
                    table5.Columns.Add(column42);
                    table5.Columns.Add(column43);
                    table5.Columns.Add(column44);
                    table5.Columns.Add(column45);
                    table5.Columns.Add(column46);
                    table5.Columns.Add(column47);
                    table5.Columns.Add(column48);
                    table5.Columns.Add(column49);
                    table5.Columns.Add(column50);

                    // GetErrorsList turns each WindowsNTLog into text fields, giving an empty
                    // string for a missing User or Message.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table5.NewRow();


                        // Date receives the entry's LogDate text, which for Windows entries is the
                        // DateTime formatted in the current culture by GetErrorsList.
                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["Source"] = lst.Source;
                        row["Category"] = lst.Category;
                        row["Event"] = lst.Event;
                        row["User"] = lst.User;
                        row["Computer"] = lst.Computer;
                        //Binding rows into datatable
                        table5.Rows.Add(row);
                    }

                    // Returns the ten-column table.
                    dt = table5;
                    break;
                // Selected when DatabaseLog and SQLAgentLogs are present (digits 11000). The table
                // has twenty-four text columns, covering the job fields and the mail fields.
                case 11000:
                    DataTable table6 = new DataTable("DatabaseJobHistoryLog");
                    DataColumn column51 = new DataColumn("InstanceId", Type.GetType("System.String"));
                    DataColumn column52 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column53 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column54 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column55 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column56 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column57 = new DataColumn("StepId", Type.GetType("System.String"));
                    DataColumn column58 = new DataColumn("Server", Type.GetType("System.String"));
                    DataColumn column59 = new DataColumn("JobName", Type.GetType("System.String"));
                    DataColumn column60 = new DataColumn("StepName", Type.GetType("System.String"));
                    DataColumn column61 = new DataColumn("Notifications", Type.GetType("System.String"));
                    DataColumn column62 = new DataColumn("Durations", Type.GetType("System.String"));
                    DataColumn column63 = new DataColumn("SQL Severity", Type.GetType("System.String"));
                    DataColumn column64 = new DataColumn("SQL Message Id", Type.GetType("System.String"));
                    DataColumn column65 = new DataColumn("Operator Emailed", Type.GetType("System.String"));
                    DataColumn column66 = new DataColumn("Operator Net sent", Type.GetType("System.String"));
                    DataColumn column67 = new DataColumn("Operator Paged", Type.GetType("System.String"));
                    DataColumn column68 = new DataColumn("Retries Attempted", Type.GetType("System.String"));
                    DataColumn column69 = new DataColumn("LogId", Type.GetType("System.String"));
                    DataColumn column70 = new DataColumn("ProcessId", Type.GetType("System.String"));
                    DataColumn column71 = new DataColumn("MailItemId", Type.GetType("System.String"));
                    DataColumn column72 = new DataColumn("AccountId", Type.GetType("System.String"));
                    DataColumn column73 = new DataColumn("LastMofifed", Type.GetType("System.String"));
                    DataColumn column74 = new DataColumn("LastMofifiedBy", Type.GetType("System.String"));


                    //Adding the Columns
                    table6.Columns.Add(column51);
                    table6.Columns.Add(column52);
                    table6.Columns.Add(column53);
                    table6.Columns.Add(column54);
                    table6.Columns.Add(column55);
                    table6.Columns.Add(column56);
                    table6.Columns.Add(column57);
                    table6.Columns.Add(column58);
                    table6.Columns.Add(column59);
                    table6.Columns.Add(column60);
                    table6.Columns.Add(column61);
                    table6.Columns.Add(column62);
                    table6.Columns.Add(column63);
                    table6.Columns.Add(column64);
                    table6.Columns.Add(column65);
                    table6.Columns.Add(column66);
                    table6.Columns.Add(column67);
                    table6.Columns.Add(column68);
                    table6.Columns.Add(column69);
                    table6.Columns.Add(column70);
                    table6.Columns.Add(column71);
                    table6.Columns.Add(column72);
                    table6.Columns.Add(column73);
                    table6.Columns.Add(column74);

                    // The merged list interleaves mail and agent entries by time, newest first.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table6.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["StepId"] = lst.StepId;
                        row["Server"] = lst.Server;
                        row["JobName"] = lst.JobName;
                        row["StepName"] = lst.StepName;
                        row["Notifications"] = lst.Notifications;
                        row["Durations"] = lst.Durations;
                        row["SQL Severity"] = lst.SqlSeverity;
                        row["SQL Message Id"] = lst.SqlMessageId;
                        row["Operator Emailed"] = lst.OperatorEmailed;
                        row["Operator Net sent"] = lst.OperatorNetSend;
                        row["Operator Paged"] = lst.OperatorPaged;
                        row["Retries Attempted"] = lst.RetriesAttempted;
                        row["LogId"] = string.Empty;
                        row["ProcessId"] = string.Empty;
                        row["MailItemId"] = string.Empty;
                        row["AccountId"] = string.Empty;
                        row["LastMofifed"] = string.Empty;
                        row["LastMofifiedBy"] = string.Empty;
                        // InstanceId is written last, but column order is fixed by the Add calls
                        // above, so the order of these assignments does not affect the table
                        // layout.
                        row["InstanceId"] = lst.InstanceerrorId;




                        //Binding rows into datatable
                        table6.Rows.Add(row);
                    }

                    // Returns the twenty-four-column table.
                    dt = table6;
                    break;
                // Selected when DatabaseLog and SQLLogs are present (digits 10100). The table has
                // twelve text columns: the shared ones, Source, and the mail fields.
                case 10100:
                DataTable table7 = new DataTable("DatabaseSQlLogs");
                    DataColumn column75 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column76 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column77 = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column78 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column79 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column80 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column81 = new DataColumn("LogId", Type.GetType("System.String"));
                    DataColumn column82 = new DataColumn("ProcessId", Type.GetType("System.String"));
                    DataColumn column83 = new DataColumn("MailItemId", Type.GetType("System.String"));
                    DataColumn column84 = new DataColumn("AccountId", Type.GetType("System.String"));
                    DataColumn column85 = new DataColumn("LastMofifed", Type.GetType("System.String"));
                    DataColumn column86 = new DataColumn("LastMofifiedBy", Type.GetType("System.String"));

                    //Adding the Columns
                    table7.Columns.Add(column75);
                    table7.Columns.Add(column76);
                    table7.Columns.Add(column77);
                    table7.Columns.Add(column78);
                    table7.Columns.Add(column79);
                    table7.Columns.Add(column80);
                    table7.Columns.Add(column81);
                    table7.Columns.Add(column82);
                    table7.Columns.Add(column83);
                    table7.Columns.Add(column84);
                    table7.Columns.Add(column85);
                    table7.Columns.Add(column86);

                    // Mail and SQL Server log entries arrive merged in one newest-first sequence,
                    // so rows from the two sources alternate by time.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table7.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        // Source is empty for mail entries, because GetErrorsList sets it to an
                        // empty string for them.
                        row["Source"] = lst.Source;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["LogId"] = lst.LogId;
                        row["ProcessId"] = lst.ProcessId;
                        row["MailItemId"] = lst.MailItemId;
                        row["AccountId"] = lst.AccountId;
                        row["LastMofifed"] = lst.LastModified;
                        row["LastMofifiedBy"] = lst.LastModifiedBy;
                        


                        //Binding rows into datatable
                        table7.Rows.Add(row);
                    }

                    // Returns the twelve-column table.
                    dt = table7;

                    break;
                // Selected when DatabaseLog and JobhistoryProperties are present (digits 10010).
                // The table has eleven text columns, the shared ones plus the mail fields;
                // job-specific fields are not part of this schema.
                case 10010:
                DataTable table8 = new DataTable("DatabaseSQLAgentLogs");
                    DataColumn column87 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column88 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column89 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column90 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column91 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column92 = new DataColumn("LogId", Type.GetType("System.String"));
                    DataColumn column93 = new DataColumn("ProcessId", Type.GetType("System.String"));
                    DataColumn column94 = new DataColumn("MailItemId", Type.GetType("System.String"));
                    DataColumn column95 = new DataColumn("AccountId", Type.GetType("System.String"));
                    DataColumn column96 = new DataColumn("LastMofifed", Type.GetType("System.String"));
                    DataColumn column97 = new DataColumn("LastMofifiedBy", Type.GetType("System.String"));

                    //Adding the Columns
                    table8.Columns.Add(column87);
                    table8.Columns.Add(column88);
                    table8.Columns.Add(column89);
                    table8.Columns.Add(column90);
                    table8.Columns.Add(column91);
                    table8.Columns.Add(column92);
                    table8.Columns.Add(column93);
                    table8.Columns.Add(column94);
                    table8.Columns.Add(column95);
                    table8.Columns.Add(column96);
                    table8.Columns.Add(column97);


                    // The merged list mixes mail and job history entries by time. Entries in the
                    // same second are further ordered by JobName in reverse.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table8.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["LogId"] = lst.LogId;
                        row["ProcessId"] = lst.ProcessId;
                        row["MailItemId"] = lst.MailItemId;
                        row["AccountId"] = lst.AccountId;
                        row["LastMofifed"] = lst.LastModified;
                        row["LastMofifiedBy"] = lst.LastModifiedBy;
                        

                        //Binding rows into datatable
                        table8.Rows.Add(row);
                    }

                    // Returns the eleven-column table.
                    dt = table8;
                    break;
                // Selected when DatabaseLog and WindowsLogs are present (digits 10001). The table
                // has sixteen text columns, holding both the event log fields and the mail fields.
                case 10001:
                    DataTable table9 = new DataTable("DatabaseAndWindowsLog");
                    DataColumn column98 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column99 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column100 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column101 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column102 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column103 = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column104 = new DataColumn("Category", Type.GetType("System.String"));
                    DataColumn column105 = new DataColumn("Event", Type.GetType("System.String"));
                    DataColumn column106 = new DataColumn("User", Type.GetType("System.String"));
                    DataColumn column107 = new DataColumn("Computer", Type.GetType("System.String"));
                    DataColumn column108 = new DataColumn("LogId", Type.GetType("System.String"));
                    DataColumn column109 = new DataColumn("ProcessId", Type.GetType("System.String"));
                    DataColumn column110 = new DataColumn("MailItemId", Type.GetType("System.String"));
                    DataColumn column111 = new DataColumn("AccountId", Type.GetType("System.String"));
                    DataColumn column112 = new DataColumn("LastMofifed", Type.GetType("System.String"));
                    DataColumn column113 = new DataColumn("LastMofifiedBy", Type.GetType("System.String"));

                    //Adding the Columns
                    table9.Columns.Add(column98);
                    table9.Columns.Add(column99);
                    table9.Columns.Add(column100);
                    table9.Columns.Add(column101);
                    table9.Columns.Add(column102);
                    table9.Columns.Add(column103);
                    table9.Columns.Add(column104);
                    table9.Columns.Add(column105);
                    table9.Columns.Add(column106);
                    table9.Columns.Add(column107);
                    table9.Columns.Add(column108);
                    table9.Columns.Add(column109);
                    table9.Columns.Add(column110);
                    table9.Columns.Add(column111);
                    table9.Columns.Add(column112);
                    table9.Columns.Add(column113);

                    // Mail entries carry empty Category, Event, User and Computer, and Windows
                    // entries carry no mail ids, so each row fills only its own source's columns.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table9.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["Source"] = lst.Source;
                        row["Category"] = lst.Category;
                        row["Event"] = lst.Event;
                        row["User"] = lst.User;
                        row["Computer"] = lst.Computer;
                        row["LogId"] = lst.LogId;
                        row["ProcessId"] = lst.ProcessId;
                        row["MailItemId"] = lst.MailItemId;
                        row["AccountId"] = lst.AccountId;
                        row["LastMofifed"] = lst.LastModified;
                        row["LastMofifiedBy"] = lst.LastModifiedBy;


                        //Binding rows into datatable
                        table9.Rows.Add(row);
                    }

                    // Returns the sixteen-column table.
                    dt = table9;
                    break;

                // Selected when SQLAgentLogs and SQLLogs are present (digits 01100). Nineteen
                // columns are added to the table: InstanceId, the shared ones, the job fields and
                // Source.
                case 1100:
                    DataTable table = new DataTable("SQLLogsJobHistoryLog");
                    DataColumn col61 = new DataColumn("InstanceId", Type.GetType("System.String"));
                    DataColumn cole = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn cole1 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn cole2 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn cole3 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn cole4 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn cole5 = new DataColumn("StepId", Type.GetType("System.String"));
                    DataColumn cole6 = new DataColumn("Server", Type.GetType("System.String"));
                    DataColumn cole7 = new DataColumn("JobName", Type.GetType("System.String"));
                    DataColumn cole8 = new DataColumn("StepName", Type.GetType("System.String"));
                    DataColumn cole9 = new DataColumn("Notifications", Type.GetType("System.String"));
                    DataColumn cole10 = new DataColumn("Durations", Type.GetType("System.String"));
                    DataColumn cole11 = new DataColumn("SQL Severity", Type.GetType("System.String"));
                    DataColumn cole12 = new DataColumn("SQL Message Id", Type.GetType("System.String"));
                    DataColumn cole13 = new DataColumn("Operator Emailed", Type.GetType("System.String"));
                    DataColumn cole14 = new DataColumn("Operator Net sent", Type.GetType("System.String"));
                    DataColumn cole15 = new DataColumn("Operator Paged", Type.GetType("System.String"));
                    DataColumn cole16 = new DataColumn("Retries Attempted", Type.GetType("System.String"));
                    DataColumn cole17 = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn cole18 = new DataColumn("InstanceId", Type.GetType("System.String"));


                    //Adding the Columns
                    table.Columns.Add(col61);
                    table.Columns.Add(cole);
                    table.Columns.Add(cole1);
                    table.Columns.Add(cole2);
                    table.Columns.Add(cole3);
                    table.Columns.Add(cole4);
                    table.Columns.Add(cole5);
                    table.Columns.Add(cole6);
                    table.Columns.Add(cole7);
                    table.Columns.Add(cole8);
                    table.Columns.Add(cole9);
                    table.Columns.Add(cole10);
                    table.Columns.Add(cole11);
                    table.Columns.Add(cole12);
                    table.Columns.Add(cole13);
                    table.Columns.Add(cole14);
                    table.Columns.Add(cole15);
                    table.Columns.Add(cole16);
                    table.Columns.Add(cole17);

                    // Agent and SQL Server log entries arrive merged newest first.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["StepId"] = lst.StepId;
                        row["Server"] = lst.Server;
                        row["JobName"] = lst.JobName;
                        row["StepName"] = lst.StepName;
                        row["Notifications"] = lst.Notifications;
                        row["Durations"] = lst.Durations;
                        row["SQL Severity"] = lst.SqlSeverity;
                        row["SQL Message Id"] = lst.SqlMessageId;
                        row["Operator Emailed"] = lst.OperatorEmailed;
                        row["Operator Net sent"] = lst.OperatorNetSend;
                        row["Operator Paged"] = lst.OperatorPaged;
                        row["Retries Attempted"] = lst.RetriesAttempted;
                        // The Source column is filled from LogSource, not from the entry's Source
                        // field.
                        row["Source"] = lst.LogSource;
                        row["InstanceId"] = lst.InstanceerrorId;

                        //Binding rows into datatable
                        table.Rows.Add(row);
                    }

                    // Returns the nineteen-column table.
                    dt = table;
                    break;
                // Selected when SQLAgentLogs and JobhistoryProperties are present (digits 01010).
                // The table has eighteen text columns: InstanceId, the shared ones and the job
                // fields.
                case 1010:
                    DataTable table10 = new DataTable("JobHistoryLogSQLAgentLog");
                    DataColumn column114 = new DataColumn("InstanceId", Type.GetType("System.String"));
                    DataColumn column115 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column116 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column117 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column118 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column119 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column120 = new DataColumn("StepId", Type.GetType("System.String"));
                    DataColumn column121 = new DataColumn("Server", Type.GetType("System.String"));
                    DataColumn column122 = new DataColumn("JobName", Type.GetType("System.String"));
                    DataColumn column123 = new DataColumn("StepName", Type.GetType("System.String"));
                    DataColumn column124 = new DataColumn("Notifications", Type.GetType("System.String"));
                    DataColumn column125 = new DataColumn("Durations", Type.GetType("System.String"));
                    DataColumn column126 = new DataColumn("SQL Severity", Type.GetType("System.String"));
                    DataColumn column127 = new DataColumn("SQL Message Id", Type.GetType("System.String"));
                    DataColumn column128 = new DataColumn("Operator Emailed", Type.GetType("System.String"));
                    DataColumn column129 = new DataColumn("Operator Net sent", Type.GetType("System.String"));
                    DataColumn column130 = new DataColumn("Operator Paged", Type.GetType("System.String"));
                    DataColumn column131 = new DataColumn("Retries Attempted", Type.GetType("System.String"));


                    //Adding the Columns
                    table10.Columns.Add(column114);
                    table10.Columns.Add(column115);
                    table10.Columns.Add(column116);
                    table10.Columns.Add(column117);
                    table10.Columns.Add(column118);
                    table10.Columns.Add(column119);
                    table10.Columns.Add(column120);
                    table10.Columns.Add(column121);
                    table10.Columns.Add(column122);
                    table10.Columns.Add(column123);
                    table10.Columns.Add(column124);
                    table10.Columns.Add(column125);
                    table10.Columns.Add(column126);
                    table10.Columns.Add(column127);
                    table10.Columns.Add(column128);
                    table10.Columns.Add(column129);
                    table10.Columns.Add(column130);
                    table10.Columns.Add(column131);

                    // Agent and job history entries are merged. Job history entries come with
                    // their step, server and operator fields filled.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table10.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["StepId"] = lst.StepId;
                        row["Server"] = lst.Server;
                        row["JobName"] = lst.JobName;
                        row["StepName"] = lst.StepName;
                        row["Notifications"] = lst.Notifications;
                        row["Durations"] = lst.Durations;
                        row["SQL Severity"] = lst.SqlSeverity;
                        row["SQL Message Id"] = lst.SqlMessageId;
                        row["Operator Emailed"] = lst.OperatorEmailed;
                        row["Operator Net sent"] = lst.OperatorNetSend;
                        row["Operator Paged"] = lst.OperatorPaged;
                        row["Retries Attempted"] = lst.RetriesAttempted;
                        row["InstanceId"] = lst.InstanceerrorId;

                        //Binding rows into datatable
                        table10.Rows.Add(row);
                    }

                    // Returns the eighteen-column table.
                    dt = table10;
                    break;
                // Selected when SQLAgentLogs and WindowsLogs are present (digits 01001). The table
                // has twenty-two text columns, the job layout plus Category, Event, User and
                // Computer.
                case 1001:
                    DataTable table11 = new DataTable("JobHistoryLogWindowsNTLog");
                    DataColumn column132 = new DataColumn("InstanceId", Type.GetType("System.String"));
                    DataColumn column133 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column134 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column135 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column136 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column137 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column138 = new DataColumn("StepId", Type.GetType("System.String"));
                    DataColumn column139 = new DataColumn("Server", Type.GetType("System.String"));
                    DataColumn column140 = new DataColumn("JobName", Type.GetType("System.String"));
                    DataColumn column141 = new DataColumn("StepName", Type.GetType("System.String"));
                    DataColumn column142 = new DataColumn("Notifications", Type.GetType("System.String"));
                    DataColumn column143 = new DataColumn("Durations", Type.GetType("System.String"));
                    DataColumn column144 = new DataColumn("SQL Severity", Type.GetType("System.String"));
                    DataColumn column145 = new DataColumn("SQL Message Id", Type.GetType("System.String"));
                    DataColumn column146 = new DataColumn("Operator Emailed", Type.GetType("System.String"));
                    DataColumn column147 = new DataColumn("Operator Net sent", Type.GetType("System.String"));
                    DataColumn column148 = new DataColumn("Operator Paged", Type.GetType("System.String"));
                    DataColumn column149 = new DataColumn("Retries Attempted", Type.GetType("System.String"));
                    DataColumn column150 = new DataColumn("Category", Type.GetType("System.String"));
                    DataColumn column151 = new DataColumn("Event", Type.GetType("System.String"));
                    DataColumn column152 = new DataColumn("User", Type.GetType("System.String"));
                    DataColumn column153 = new DataColumn("Computer", Type.GetType("System.String"));


                    //Adding the Columns
                    table11.Columns.Add(column132);
                    table11.Columns.Add(column133);
                    table11.Columns.Add(column134);
                    table11.Columns.Add(column135);
                    table11.Columns.Add(column136);
                    table11.Columns.Add(column137);
                    table11.Columns.Add(column138);
                    table11.Columns.Add(column139);
                    table11.Columns.Add(column140);
                    table11.Columns.Add(column141);
                    table11.Columns.Add(column142);
                    table11.Columns.Add(column143);
                    table11.Columns.Add(column144);
                    table11.Columns.Add(column145);
                    table11.Columns.Add(column146);
                    table11.Columns.Add(column147);
                    table11.Columns.Add(column148);
                    table11.Columns.Add(column149);
                    table11.Columns.Add(column150);
                    table11.Columns.Add(column151);
                    table11.Columns.Add(column152);
                    table11.Columns.Add(column153);

                    // Agent and Windows entries arrive merged by time, newest first.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table11.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["StepId"] = lst.StepId;
                        row["Server"] = lst.Server;
                        row["JobName"] = lst.JobName;
                        row["StepName"] = lst.StepName;
                        row["Notifications"] = lst.Notifications;
                        row["Durations"] = lst.Durations;
                        row["SQL Severity"] = lst.SqlSeverity;
                        row["SQL Message Id"] = lst.SqlMessageId;
                        row["Operator Emailed"] = lst.OperatorEmailed;
                        row["Operator Net sent"] = lst.OperatorNetSend;
                        row["Operator Paged"] = lst.OperatorPaged;
                        row["Retries Attempted"] = lst.RetriesAttempted;
                        row["Category"] = string.Empty;
                        row["Event"] = string.Empty;
                        row["User"] = string.Empty;
                        row["Computer"] = string.Empty;
                        row["InstanceId"] = lst.InstanceerrorId;
                        //Binding rows into datatable
                        table11.Rows.Add(row);
                    }

                    // Returns the twenty-two-column table.
                    dt = table11;
                    break;
                // Selected when SQLLogs and JobhistoryProperties are present (digits 00110). The
                // table has six text columns, the shared ones plus Source.
                case 110:
                    DataTable table12 = new DataTable("SQL Logs And SQLAgent Logs");
                    DataColumn column154 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column155 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column156 = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column157 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column158 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column159 = new DataColumn("LogSource", Type.GetType("System.String"));

                    //Adding the Columns
                    table12.Columns.Add(column154);
                    table12.Columns.Add(column155);
                    table12.Columns.Add(column156);
                    table12.Columns.Add(column157);
                    table12.Columns.Add(column158);
                    table12.Columns.Add(column159);

                    // SQL Server log and job history entries are merged. Job entries have Source
                    // copied from their LogSource by GetErrorsList.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table12.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Source"] = lst.Source;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;

                        //Binding rows into datatable
                        table12.Rows.Add(row);
                    }

                    // Returns the six-column table.
                    dt = table12;
                    break;
                // Selected when SQLLogs and WindowsLogs are present (digits 00101). The table has
                // ten text columns, the shared ones plus Source and the four event log fields.
                case 101:
                    DataTable table13 = new DataTable("SQL Logs And WindowsNT Logs");
                    DataColumn column160 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column161 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column162 = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column163 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column164 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column165 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column166 = new DataColumn("Category", Type.GetType("System.String"));
                    DataColumn column167 = new DataColumn("Event", Type.GetType("System.String"));
                    DataColumn column168 = new DataColumn("User", Type.GetType("System.String"));
                    DataColumn column169 = new DataColumn("Computer", Type.GetType("System.String"));

                    //Adding the Columns
                    table13.Columns.Add(column160);
                    table13.Columns.Add(column161);
                    table13.Columns.Add(column162);
                    table13.Columns.Add(column163);
                    table13.Columns.Add(column164);
                    table13.Columns.Add(column165);
                    table13.Columns.Add(column166);
                    table13.Columns.Add(column167);
                    table13.Columns.Add(column168);
                    table13.Columns.Add(column169);

                    // SQL Server log entries carry no Category, Event, User or Computer values, so
                    // those cells come from whatever the merged entry holds.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table13.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Source"] = lst.Source;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["Category"] = lst.Category;
                        row["Event"] = lst.Event;
                        row["User"] = lst.User;
                        row["Computer"] = lst.Computer;
                        //Binding rows into datatable
                        table13.Rows.Add(row);
                    }

                    // Returns the ten-column table.
                    dt = table13;
                    break;
                // Selected when JobhistoryProperties and WindowsLogs are present (digits 00011).
                // The table has the same ten text columns as the SQL and Windows layout.
                case 11:
                    DataTable table14 = new DataTable("SQL Agent Logs And WindowsNT Logs");
                    DataColumn column170 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column171 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column172 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column173 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column174 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column175 = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column176 = new DataColumn("Category", Type.GetType("System.String"));
                    DataColumn column177 = new DataColumn("Event", Type.GetType("System.String"));
                    DataColumn column178 = new DataColumn("User", Type.GetType("System.String"));
                    DataColumn column179 = new DataColumn("Computer", Type.GetType("System.String"));

                    //Adding the Columns
                    table14.Columns.Add(column170);
                    table14.Columns.Add(column171);
                    table14.Columns.Add(column172);
                    table14.Columns.Add(column173);
                    table14.Columns.Add(column174);
                    table14.Columns.Add(column175);
                    table14.Columns.Add(column176);
                    table14.Columns.Add(column177);
                    table14.Columns.Add(column178);
                    table14.Columns.Add(column179);

                    // Job history and Windows entries are merged newest first; entries in the same
                    // second are ordered by JobName in reverse.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table14.NewRow();
                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Source"] = lst.Source;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["Category"] = lst.Category;
                        row["Event"] = lst.Event;
                        row["User"] = lst.User;
                        row["Computer"] = lst.Computer;

                        //Binding rows into datatable
                        table14.Rows.Add(row);
                    }

                    // Returns the ten-column table.
                    dt = table14;
                    break;
                // Selected when DatabaseLog, SQLAgentLogs and SQLLogs are present (digits 11100).
                // The table has twenty-five text columns: InstanceId, the shared ones, the job
                // fields, Source and the mail fields.
                case 11100:
                DataTable table15 = new DataTable("DatabaseMail Log JobHistoryLog SQL Logs");
                    DataColumn column180 = new DataColumn("InstanceId", Type.GetType("System.String"));
                    DataColumn column181 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column182 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column183 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column184 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column185 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column186 = new DataColumn("StepId", Type.GetType("System.String"));
                    DataColumn column187 = new DataColumn("Server", Type.GetType("System.String"));
                    DataColumn column188 = new DataColumn("JobName", Type.GetType("System.String"));
                    DataColumn column189 = new DataColumn("StepName", Type.GetType("System.String"));
                    DataColumn column190 = new DataColumn("Notifications", Type.GetType("System.String"));
                    DataColumn column191 = new DataColumn("Durations", Type.GetType("System.String"));
                    DataColumn column192 = new DataColumn("SQL Severity", Type.GetType("System.String"));
                    DataColumn column193 = new DataColumn("SQL Message Id", Type.GetType("System.String"));
                    DataColumn column194 = new DataColumn("Operator Emailed", Type.GetType("System.String"));
                    DataColumn column195 = new DataColumn("Operator Net sent", Type.GetType("System.String"));
                    DataColumn column196 = new DataColumn("Operator Paged", Type.GetType("System.String"));
                    DataColumn column197 = new DataColumn("Retries Attempted", Type.GetType("System.String"));
                    DataColumn column198 = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column199 = new DataColumn("LogId", Type.GetType("System.String"));
                    DataColumn column200 = new DataColumn("ProcessId", Type.GetType("System.String"));
                    DataColumn column201 = new DataColumn("MailItemId", Type.GetType("System.String"));
                    DataColumn column202 = new DataColumn("AccountId", Type.GetType("System.String"));
                    DataColumn column203 = new DataColumn("LastMofifed", Type.GetType("System.String"));
                    DataColumn column204 = new DataColumn("LastMofifiedBy", Type.GetType("System.String"));


                    //Adding the Columns
                    table15.Columns.Add(column180);
                    table15.Columns.Add(column181);
                    table15.Columns.Add(column182);
                    table15.Columns.Add(column183);
                    table15.Columns.Add(column184);
                    table15.Columns.Add(column185);
                    table15.Columns.Add(column186);
                    table15.Columns.Add(column187);
                    table15.Columns.Add(column188);
                    table15.Columns.Add(column189);
                    table15.Columns.Add(column190);
                    table15.Columns.Add(column191);
                    table15.Columns.Add(column192);
                    table15.Columns.Add(column193);
                    table15.Columns.Add(column194);
                    table15.Columns.Add(column195);
                    table15.Columns.Add(column196);
                    table15.Columns.Add(column197);
                    table15.Columns.Add(column198);
                    table15.Columns.Add(column199);
                    table15.Columns.Add(column200);
                    table15.Columns.Add(column201);
                    table15.Columns.Add(column202);
                    table15.Columns.Add(column203);
                    table15.Columns.Add(column204);

                    // All three present sources are merged into one newest-first sequence before
                    // the rows are written.
                    lstsqlassistantlog = GetErrorsList(errorlog);


                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table15.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["StepId"] = lst.StepId;
                        row["Server"] = lst.Server;
                        row["JobName"] = lst.JobName;
                        row["StepName"] = lst.StepName;
                        row["Notifications"] = lst.Notifications;
                        row["Durations"] = lst.Durations;
                        row["SQL Severity"] = lst.SqlSeverity;
                        row["SQL Message Id"] = lst.SqlMessageId;
                        row["Operator Emailed"] = lst.OperatorEmailed;
                        row["Operator Net sent"] = lst.OperatorNetSend;
                        row["Operator Paged"] = lst.OperatorPaged;
                        row["Retries Attempted"] = lst.RetriesAttempted;
                        row["LogId"] = string.Empty;
                        row["ProcessId"] = string.Empty;
                        row["MailItemId"] = string.Empty;
                        row["AccountId"] = string.Empty;
                        row["LastMofifed"] = string.Empty;
                        row["LastMofifiedBy"] = string.Empty;
                        // Source takes the entry's LogSource here, as in the other job layouts
                        // that have a Source column.
                        row["Source"] = lst.LogSource;
                        row["InstanceId"] = lst.InstanceerrorId;
                        //Binding rows into datatable
                        table15.Rows.Add(row);
                    }

                    // Returns the twenty-five-column table.
                    dt = table15;
                    break;
                // Selected when DatabaseLog, SQLAgentLogs and JobhistoryProperties are present
                // (digits 11010). The table has twenty-four text columns: the shared ones, the job
                // fields, the mail fields and Source, with no InstanceId column.
                case 11010:
                DataTable table16 = new DataTable("DatabaseMail JobHistory SQLAgent Logs");
                    DataColumn column213 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column214 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column215 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column216 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column217 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column218 = new DataColumn("StepId", Type.GetType("System.String"));
                    DataColumn column219 = new DataColumn("Server", Type.GetType("System.String"));
                    DataColumn column220 = new DataColumn("JobName", Type.GetType("System.String"));
                    DataColumn column221 = new DataColumn("StepName", Type.GetType("System.String"));
                    DataColumn column222 = new DataColumn("Notifications", Type.GetType("System.String"));
                    DataColumn column223 = new DataColumn("Durations", Type.GetType("System.String"));
                    DataColumn column224 = new DataColumn("SQL Severity", Type.GetType("System.String"));
                    DataColumn column225 = new DataColumn("SQL Message Id", Type.GetType("System.String"));
                    DataColumn column226 = new DataColumn("Operator Emailed", Type.GetType("System.String"));
                    DataColumn column227 = new DataColumn("Operator Net sent", Type.GetType("System.String"));
                    DataColumn column228 = new DataColumn("Operator Paged", Type.GetType("System.String"));
                    DataColumn column229 = new DataColumn("Retries Attempted", Type.GetType("System.String"));
                    DataColumn column230 = new DataColumn("LogId", Type.GetType("System.String"));
                    DataColumn column231 = new DataColumn("ProcessId", Type.GetType("System.String"));
                    DataColumn column232 = new DataColumn("MailItemId", Type.GetType("System.String"));
                    DataColumn column233 = new DataColumn("AccountId", Type.GetType("System.String"));
                    DataColumn column234 = new DataColumn("LastMofifed", Type.GetType("System.String"));
                    DataColumn column235 = new DataColumn("LastMofifiedBy", Type.GetType("System.String"));
                    DataColumn column236 = new DataColumn("Source", Type.GetType("System.String"));


                    //Adding the Columns
                    table16.Columns.Add(column213);
                    table16.Columns.Add(column214);
                    table16.Columns.Add(column215);
                    table16.Columns.Add(column216);
                    table16.Columns.Add(column217);
                    table16.Columns.Add(column218);
                    table16.Columns.Add(column219);
                    table16.Columns.Add(column220);
                    table16.Columns.Add(column221);
                    table16.Columns.Add(column222);
                    table16.Columns.Add(column223);
                    table16.Columns.Add(column224);
                    table16.Columns.Add(column225);
                    table16.Columns.Add(column226);
                    table16.Columns.Add(column227);
                    table16.Columns.Add(column228);
                    table16.Columns.Add(column229);
                    table16.Columns.Add(column230);
                    table16.Columns.Add(column231);
                    table16.Columns.Add(column232);
                    table16.Columns.Add(column233);
                    table16.Columns.Add(column234);
                    table16.Columns.Add(column235);
                    table16.Columns.Add(column236);

                    lstsqlassistantlog = GetErrorsList(errorlog);

                    // Re-sorts the merged entries by the LogDate text, then JobName, and reverses
                    // the result. Row order therefore follows the string form of LogDate rather
                    // than the parsed-time order GetErrorsList produced.
                    foreach (ErrorLogs lst in lstsqlassistantlog.OrderBy(errorlogs => errorlogs.LogDate).ThenBy(errorlogs => errorlogs.JobName).Reverse())
                    {
                        DataRow row = table16.NewRow();
                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["StepId"] = lst.StepId;
                        row["Server"] = lst.Server;
                        row["JobName"] = lst.JobName;
                        row["StepName"] = lst.StepName;
                        row["Notifications"] = lst.Notifications;
                        row["Durations"] = lst.Durations;
                        row["SQL Severity"] = lst.SqlSeverity;
                        row["SQL Message Id"] = lst.SqlMessageId;
                        row["Operator Emailed"] = lst.OperatorEmailed;
                        row["Operator Net sent"] = lst.OperatorNetSend;
                        row["Operator Paged"] = lst.OperatorPaged;
                        row["Retries Attempted"] = lst.RetriesAttempted;
                        row["LogId"] = lst.LogId;
                        row["ProcessId"] = lst.ProcessId;
                        row["MailItemId"] = lst.MailItemId;
                        row["AccountId"] = lst.AccountId;
                        row["LastMofifed"] = lst.LastModified;
                        row["LastMofifiedBy"] = lst.LastModifiedBy;




                        //Binding rows into datatable
                        table16.Rows.Add(row);
                    }

                    // Returns the twenty-four-column table.
                    dt = table16;
                    break;
                // Selected when DatabaseLog, SQLAgentLogs and WindowsLogs are present (digits
                // 11001). The table has twenty-eight text columns, adding Source and the four
                // event log fields to the mail and job layout.
                case 11001:
                DataTable table17 = new DataTable("DatabaseMail JobHistory WindowsNT Logs");
                    DataColumn column237 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column238 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column239 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column240 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column241 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column242 = new DataColumn("StepId", Type.GetType("System.String"));
                    DataColumn column243 = new DataColumn("Server", Type.GetType("System.String"));
                    DataColumn column244 = new DataColumn("JobName", Type.GetType("System.String"));
                    DataColumn column245 = new DataColumn("StepName", Type.GetType("System.String"));
                    DataColumn column246 = new DataColumn("Notifications", Type.GetType("System.String"));
                    DataColumn column247 = new DataColumn("Durations", Type.GetType("System.String"));
                    DataColumn column248 = new DataColumn("SQL Severity", Type.GetType("System.String"));
                    DataColumn column249 = new DataColumn("SQL Message Id", Type.GetType("System.String"));
                    DataColumn column250 = new DataColumn("Operator Emailed", Type.GetType("System.String"));
                    DataColumn column251 = new DataColumn("Operator Net sent", Type.GetType("System.String"));
                    DataColumn column252 = new DataColumn("Operator Paged", Type.GetType("System.String"));
                    DataColumn column253 = new DataColumn("Retries Attempted", Type.GetType("System.String"));
                    DataColumn column254 = new DataColumn("LogId", Type.GetType("System.String"));
                    DataColumn column255 = new DataColumn("ProcessId", Type.GetType("System.String"));
                    DataColumn column256 = new DataColumn("MailItemId", Type.GetType("System.String"));
                    DataColumn column257 = new DataColumn("AccountId", Type.GetType("System.String"));
                    DataColumn column258 = new DataColumn("LastMofifed", Type.GetType("System.String"));
                    DataColumn column259 = new DataColumn("LastMofifiedBy", Type.GetType("System.String"));
                    DataColumn column260 = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column261 = new DataColumn("Category", Type.GetType("System.String"));
                    DataColumn column262 = new DataColumn("Event", Type.GetType("System.String"));
                    DataColumn column263 = new DataColumn("User", Type.GetType("System.String"));
                    DataColumn column264 = new DataColumn("Computer", Type.GetType("System.String"));


                    //Adding the Columns
                    table17.Columns.Add(column237);
                    table17.Columns.Add(column238);
                    table17.Columns.Add(column239);
                    table17.Columns.Add(column240);
                    table17.Columns.Add(column241);
                    table17.Columns.Add(column242);
                    table17.Columns.Add(column243);
                    table17.Columns.Add(column244);
                    table17.Columns.Add(column245);
                    table17.Columns.Add(column246);
                    table17.Columns.Add(column247);
                    table17.Columns.Add(column248);
                    table17.Columns.Add(column249);
                    table17.Columns.Add(column250);
                    table17.Columns.Add(column251);
                    table17.Columns.Add(column252);
                    table17.Columns.Add(column253);
                    table17.Columns.Add(column254);
                    table17.Columns.Add(column255);
                    table17.Columns.Add(column256);
                    table17.Columns.Add(column257);
                    table17.Columns.Add(column258);
                    table17.Columns.Add(column259);
                    table17.Columns.Add(column260);
                    table17.Columns.Add(column261);
                    table17.Columns.Add(column262);
                    table17.Columns.Add(column263);
                    table17.Columns.Add(column264);

                    lstsqlassistantlog = GetErrorsList(errorlog);

                    // Like the previous case, rows are reordered by the LogDate text and then
                    // JobName, newest text last before Reverse, so the order follows string
                    // comparison of the dates.
                    foreach (ErrorLogs lst in lstsqlassistantlog.OrderBy(errorlogs => errorlogs.LogDate).ThenBy(errorlogs => errorlogs.JobName).Reverse())
                    {
                        DataRow row = table17.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["StepId"] = lst.StepId;
                        row["Server"] = lst.Server;
                        row["JobName"] = lst.JobName;
                        row["StepName"] = lst.StepName;
                        row["Notifications"] = lst.Notifications;
                        row["Durations"] = lst.Durations;
                        row["SQL Severity"] = lst.SqlSeverity;
                        row["SQL Message Id"] = lst.SqlMessageId;
                        row["Operator Emailed"] = lst.OperatorEmailed;
                        row["Operator Net sent"] = lst.OperatorNetSend;
                        row["Operator Paged"] = lst.OperatorPaged;
                        row["Retries Attempted"] = lst.RetriesAttempted;
                        row["LogId"] = lst.LogId;
                        row["ProcessId"] = lst.ProcessId;
                        row["MailItemId"] = lst.MailItemId;
                        row["AccountId"] = lst.AccountId;
                        row["LastMofifed"] = lst.LastModified;
                        row["LastMofifiedBy"] = lst.LastModifiedBy;
                        //Binding rows into datatable
                        table17.Rows.Add(row);
                    }

                    // Returns the twenty-eight-column table.
                    dt = table17;
                    break;
                // Selected when SQLAgentLogs, SQLLogs and JobhistoryProperties are present (digits
                // 01110). Nineteen text columns are added: InstanceId, the shared ones, the job
                // fields and Source.
                case 1110:
                    DataTable table19 = new DataTable("JobHistoryLog SQLLogs SQLAgentLogs");
                    DataColumn column379 = new DataColumn("InstanceId", Type.GetType("System.String"));
                    DataColumn column380 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column381 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column382 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column383 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column384 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column385 = new DataColumn("StepId", Type.GetType("System.String"));
                    DataColumn column386 = new DataColumn("Server", Type.GetType("System.String"));
                    DataColumn column387 = new DataColumn("JobName", Type.GetType("System.String"));
                    DataColumn column388 = new DataColumn("StepName", Type.GetType("System.String"));
                    DataColumn column389 = new DataColumn("Notifications", Type.GetType("System.String"));
                    DataColumn column390 = new DataColumn("Durations", Type.GetType("System.String"));
                    DataColumn column391 = new DataColumn("SQL Severity", Type.GetType("System.String"));
                    DataColumn column392 = new DataColumn("SQL Message Id", Type.GetType("System.String"));
                    DataColumn column393 = new DataColumn("Operator Emailed", Type.GetType("System.String"));
                    DataColumn column394 = new DataColumn("Operator Net sent", Type.GetType("System.String"));
                    DataColumn column395 = new DataColumn("Operator Paged", Type.GetType("System.String"));
                    DataColumn column396 = new DataColumn("Retries Attempted", Type.GetType("System.String"));

                    DataColumn column397 = new DataColumn("Source", Type.GetType("System.String"));

                    //Adding the Columns
                    table19.Columns.Add(column379);
                    table19.Columns.Add(column380);
                    table19.Columns.Add(column381);
                    table19.Columns.Add(column382);
                    table19.Columns.Add(column383);
                    table19.Columns.Add(column384);
                    table19.Columns.Add(column385);
                    table19.Columns.Add(column386);
                    table19.Columns.Add(column387);
                    table19.Columns.Add(column388);
                    table19.Columns.Add(column389);
                    table19.Columns.Add(column390);
                    table19.Columns.Add(column391);
                    table19.Columns.Add(column392);
                    table19.Columns.Add(column393);
                    table19.Columns.Add(column394);
                    table19.Columns.Add(column395);
                    table19.Columns.Add(column396);
                    table19.Columns.Add(column397);

                    // The three sources arrive merged by time, newest first.
                    lstsqlassistantlog = GetErrorsList(errorlog);




                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table19.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["StepId"] = lst.StepId;
                        row["Server"] = lst.Server;
                        row["JobName"] = lst.JobName;
                        row["StepName"] = lst.StepName;
                        row["Notifications"] = lst.Notifications;
                        row["Durations"] = lst.Durations;
                        row["SQL Severity"] = lst.SqlSeverity;
                        row["SQL Message Id"] = lst.SqlMessageId;
                        row["Operator Emailed"] = lst.OperatorEmailed;
                        row["Operator Net sent"] = lst.OperatorNetSend;
                        row["Operator Paged"] = lst.OperatorPaged;
                        row["Retries Attempted"] = lst.RetriesAttempted;
                        row["Source"] = lst.LogSource;
                        row["InstanceId"] = lst.InstanceerrorId;
                        //Binding rows into datatable
                        table19.Rows.Add(row);
                    }

                    // Returns the nineteen-column table.
                    dt = table19;
                    break;
                // Selected when SQLAgentLogs, SQLLogs and WindowsLogs are present (digits 01101).
                // The table has twenty-three text columns: the job layout plus Source, Category,
                // Event, User and Computer.
                case 1101:
                    DataTable table20 = new DataTable("JobHistoryLog SQLLogs WindowsLogs");
                    DataColumn column398 = new DataColumn("InstanceId", Type.GetType("System.String"));
                    DataColumn column399 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column400 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column401 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column402 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column403 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column404 = new DataColumn("StepId", Type.GetType("System.String"));
                    DataColumn column405 = new DataColumn("Server", Type.GetType("System.String"));
                    DataColumn column406 = new DataColumn("JobName", Type.GetType("System.String"));
                    DataColumn column407 = new DataColumn("StepName", Type.GetType("System.String"));
                    DataColumn column408 = new DataColumn("Notifications", Type.GetType("System.String"));
                    DataColumn column409 = new DataColumn("Durations", Type.GetType("System.String"));
                    DataColumn column410 = new DataColumn("SQL Severity", Type.GetType("System.String"));
                    DataColumn column411 = new DataColumn("SQL Message Id", Type.GetType("System.String"));
                    DataColumn column412 = new DataColumn("Operator Emailed", Type.GetType("System.String"));
                    DataColumn column413 = new DataColumn("Operator Net sent", Type.GetType("System.String"));
                    DataColumn column414 = new DataColumn("Operator Paged", Type.GetType("System.String"));
                    DataColumn column415 = new DataColumn("Retries Attempted", Type.GetType("System.String"));
                    DataColumn column416 = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column417 = new DataColumn("Category", Type.GetType("System.String"));
                    DataColumn column418 = new DataColumn("Event", Type.GetType("System.String"));
                    DataColumn column419 = new DataColumn("User", Type.GetType("System.String"));
                    DataColumn column420 = new DataColumn("Computer", Type.GetType("System.String"));

                    //Adding the Columns
                    table20.Columns.Add(column398);
                    table20.Columns.Add(column399);
                    table20.Columns.Add(column400);
                    table20.Columns.Add(column401);
                    table20.Columns.Add(column402);
                    table20.Columns.Add(column403);
                    table20.Columns.Add(column404);
                    table20.Columns.Add(column405);
                    table20.Columns.Add(column406);
                    table20.Columns.Add(column407);
                    table20.Columns.Add(column408);
                    table20.Columns.Add(column409);
                    table20.Columns.Add(column410);
                    table20.Columns.Add(column411);
                    table20.Columns.Add(column412);
                    table20.Columns.Add(column413);
                    table20.Columns.Add(column414);
                    table20.Columns.Add(column415);
                    table20.Columns.Add(column416);
                    table20.Columns.Add(column417);
                    table20.Columns.Add(column418);
                    table20.Columns.Add(column419);
                    table20.Columns.Add(column420);

                    // The three present sources are merged newest first before the rows are built.
                    lstsqlassistantlog = GetErrorsList(errorlog);




                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table20.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["StepId"] = lst.StepId;
                        row["Server"] = lst.Server;
                        row["JobName"] = lst.JobName;
                        row["StepName"] = lst.StepName;
                        row["Notifications"] = lst.Notifications;
                        row["Durations"] = lst.Durations;
                        row["SQL Severity"] = lst.SqlSeverity;
                        row["SQL Message Id"] = lst.SqlMessageId;
                        row["Operator Emailed"] = lst.OperatorEmailed;
                        row["Operator Net sent"] = lst.OperatorNetSend;
                        row["Operator Paged"] = lst.OperatorPaged;
                        row["Retries Attempted"] = lst.RetriesAttempted;
                        row["Source"] = lst.LogSource;
                        row["Category"] = string.Empty;
                        row["Event"] = string.Empty;
                        row["User"] = string.Empty;
                        row["Computer"] = string.Empty;
                        row["InstanceId"] = lst.InstanceerrorId;
                        //Binding rows into datatable
                        table20.Rows.Add(row);
                    }

                    // Returns the twenty-three-column table.
                    dt = table20;
                    break;
                // Selected when SQLAgentLogs, JobhistoryProperties and WindowsLogs are present
                // (digits 01011). It uses the same twenty-three-column layout as the previous
                // case.
                case 1011:
                    DataTable table21 = new DataTable("JobHistoryLog SQLAgentLogs WindowsNTLogs");
                    DataColumn column421 = new DataColumn("InstanceId", Type.GetType("System.String"));
                    DataColumn column422 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column423 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column424 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column425 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column426 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column427 = new DataColumn("StepId", Type.GetType("System.String"));
                    DataColumn column428 = new DataColumn("Server", Type.GetType("System.String"));
                    DataColumn column429 = new DataColumn("JobName", Type.GetType("System.String"));
                    DataColumn column430 = new DataColumn("StepName", Type.GetType("System.String"));
                    DataColumn column431 = new DataColumn("Notifications", Type.GetType("System.String"));
                    DataColumn column432 = new DataColumn("Durations", Type.GetType("System.String"));
                    DataColumn column433 = new DataColumn("SQL Severity", Type.GetType("System.String"));
                    DataColumn column434 = new DataColumn("SQL Message Id", Type.GetType("System.String"));
                    DataColumn column435 = new DataColumn("Operator Emailed", Type.GetType("System.String"));
                    DataColumn column436 = new DataColumn("Operator Net sent", Type.GetType("System.String"));
                    DataColumn column437 = new DataColumn("Operator Paged", Type.GetType("System.String"));
                    DataColumn column438 = new DataColumn("Retries Attempted", Type.GetType("System.String"));
                    DataColumn column439 = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column440 = new DataColumn("Category", Type.GetType("System.String"));
                    DataColumn column441 = new DataColumn("Event", Type.GetType("System.String"));
                    DataColumn column442 = new DataColumn("User", Type.GetType("System.String"));
                    DataColumn column443 = new DataColumn("Computer", Type.GetType("System.String"));

                    //Adding the Columns
                    table21.Columns.Add(column421);
                    table21.Columns.Add(column422);
                    table21.Columns.Add(column423);
                    table21.Columns.Add(column424);
                    table21.Columns.Add(column425);
                    table21.Columns.Add(column426);
                    table21.Columns.Add(column427);
                    table21.Columns.Add(column428);
                    table21.Columns.Add(column429);
                    table21.Columns.Add(column430);
                    table21.Columns.Add(column431);
                    table21.Columns.Add(column432);
                    table21.Columns.Add(column433);
                    table21.Columns.Add(column434);
                    table21.Columns.Add(column435);
                    table21.Columns.Add(column436);
                    table21.Columns.Add(column437);
                    table21.Columns.Add(column438);
                    table21.Columns.Add(column439);
                    table21.Columns.Add(column440);
                    table21.Columns.Add(column441);
                    table21.Columns.Add(column442);
                    table21.Columns.Add(column443);

                    // Agent, job history and Windows entries arrive merged by time.
                    lstsqlassistantlog = GetErrorsList(errorlog);




                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table21.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["StepId"] = lst.StepId;
                        row["Server"] = lst.Server;
                        row["JobName"] = lst.JobName;
                        row["StepName"] = lst.StepName;
                        row["Notifications"] = lst.Notifications;
                        row["Durations"] = lst.Durations;
                        row["SQL Severity"] = lst.SqlSeverity;
                        row["SQL Message Id"] = lst.SqlMessageId;
                        row["Operator Emailed"] = lst.OperatorEmailed;
                        row["Operator Net sent"] = lst.OperatorNetSend;
                        row["Operator Paged"] = lst.OperatorPaged;
                        row["Retries Attempted"] = lst.RetriesAttempted;
                        row["Source"] = lst.LogSource;
                        row["Category"] = string.Empty;
                        row["Event"] = string.Empty;
                        row["User"] = string.Empty;
                        row["Computer"] = string.Empty;
                        row["InstanceId"] = lst.InstanceerrorId;
                        //Binding rows into datatable
                        table21.Rows.Add(row);
                    }

                    // Returns the twenty-three-column table.
                    dt = table21;
                    break;
                // Selected when DatabaseLog, SQLLogs and JobhistoryProperties are present (digits
                // 10110). The table has twelve text columns: the shared ones, Source and the mail
                // fields.
                case 10110:
                    DataTable table22 = new DataTable("DatabaseMail SQLLogs SQLAgentLogs");
                    DataColumn column444 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column445 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column446 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column447 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column448 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column449 = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column450 = new DataColumn("LogId", Type.GetType("System.String"));
                    DataColumn column451 = new DataColumn("ProcessId", Type.GetType("System.String"));
                    DataColumn column452 = new DataColumn("MailItemId", Type.GetType("System.String"));
                    DataColumn column453 = new DataColumn("AccountId", Type.GetType("System.String"));
                    DataColumn column454 = new DataColumn("LastMofifed", Type.GetType("System.String"));
                    DataColumn column455 = new DataColumn("LastMofifiedBy", Type.GetType("System.String"));



                    //Adding the Columns
                    table22.Columns.Add(column444);
                    table22.Columns.Add(column445);
                    table22.Columns.Add(column446);
                    table22.Columns.Add(column447);
                    table22.Columns.Add(column448);
                    table22.Columns.Add(column449);
                    table22.Columns.Add(column450);
                    table22.Columns.Add(column451);
                    table22.Columns.Add(column452);
                    table22.Columns.Add(column453);
                    table22.Columns.Add(column454);
                    table22.Columns.Add(column455);


                    // Mail, SQL Server log and job history entries are merged newest first.
                    // Job-specific fields are not part of this schema.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table22.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Source"] = lst.Source;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["LogId"] = lst.LogId;
                        row["ProcessId"] = lst.ProcessId;
                        row["MailItemId"] = lst.MailItemId;
                        row["AccountId"] = lst.AccountId;
                        row["LastMofifed"] = lst.LastModified;
                        row["LastMofifiedBy"] = lst.LastModifiedBy;



                        //Binding rows into datatable
                        table22.Rows.Add(row);
                    }

                    // Returns the twelve-column table.
                    dt = table22;
                    break;
                // Selected when DatabaseLog, SQLLogs and WindowsLogs are present (digits 10101).
                // The table has sixteen text columns, covering the mail fields and the event log
                // fields.
                case 10101:
                    DataTable table23 = new DataTable("DatabaseMail SQLLogs WindowsNT Logs");
                    DataColumn column456 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column457 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column458 = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column459 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column460 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column461 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column462 = new DataColumn("LogId", Type.GetType("System.String"));
                    DataColumn column463 = new DataColumn("ProcessId", Type.GetType("System.String"));
                    DataColumn column464 = new DataColumn("MailItemId", Type.GetType("System.String"));
                    DataColumn column465 = new DataColumn("AccountId", Type.GetType("System.String"));
                    DataColumn column466 = new DataColumn("LastMofifed", Type.GetType("System.String"));
                    DataColumn column467 = new DataColumn("LastMofifiedBy", Type.GetType("System.String"));
                    DataColumn column468 = new DataColumn("Category", Type.GetType("System.String"));
                    DataColumn column469 = new DataColumn("Event", Type.GetType("System.String"));
                    DataColumn column470 = new DataColumn("User", Type.GetType("System.String"));
                    DataColumn column471 = new DataColumn("Computer", Type.GetType("System.String"));



                    //Adding the Columns
                    table23.Columns.Add(column456);
                    table23.Columns.Add(column457);
                    table23.Columns.Add(column458);
                    table23.Columns.Add(column459);
                    table23.Columns.Add(column460);
                    table23.Columns.Add(column461);
                    table23.Columns.Add(column462);
                    table23.Columns.Add(column463);
                    table23.Columns.Add(column464);
                    table23.Columns.Add(column465);
                    table23.Columns.Add(column466);
                    table23.Columns.Add(column467);
                    table23.Columns.Add(column468);
                    table23.Columns.Add(column469);
                    table23.Columns.Add(column470);
                    table23.Columns.Add(column471);


                    // Each merged entry fills the columns its source provides. The rest hold the
                    // empty strings GetErrorsList assigns, or whatever that source leaves unset.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table23.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Source"] = lst.Source;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["LogId"] = lst.LogId;
                        row["ProcessId"] = lst.ProcessId;
                        row["MailItemId"] = lst.MailItemId;
                        row["AccountId"] = lst.AccountId;
                        row["LastMofifed"] = lst.LastModified;
                        row["LastMofifiedBy"] = lst.LastModifiedBy;
                        row["Category"] = lst.Category;
                        row["Event"] = lst.Event;
                        row["User"] = lst.User;
                        row["Computer"] = lst.Computer;



                        //Binding rows into datatable
                        table23.Rows.Add(row);
                    }

                    // Returns the sixteen-column table.
                    dt = table23;
                    break;
                // Selected when DatabaseLog, JobhistoryProperties and WindowsLogs are present
                // (digits 10011). It uses the same sixteen-column layout as the previous case.
                case 10011:
                    DataTable table24 = new DataTable("DatabaseMail  SQLAgentLogs WindowsNTLogs");
                    DataColumn column472 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column473 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column474 = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column475 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column476 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column477 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column478 = new DataColumn("LogId", Type.GetType("System.String"));
                    DataColumn column479 = new DataColumn("ProcessId", Type.GetType("System.String"));
                    DataColumn column480 = new DataColumn("MailItemId", Type.GetType("System.String"));
                    DataColumn column481 = new DataColumn("AccountId", Type.GetType("System.String"));
                    DataColumn column482 = new DataColumn("LastMofifed", Type.GetType("System.String"));
                    DataColumn column483 = new DataColumn("LastMofifiedBy", Type.GetType("System.String"));
                    DataColumn column484 = new DataColumn("Category", Type.GetType("System.String"));
                    DataColumn column485 = new DataColumn("Event", Type.GetType("System.String"));
                    DataColumn column486 = new DataColumn("User", Type.GetType("System.String"));
                    DataColumn column487 = new DataColumn("Computer", Type.GetType("System.String"));


                    //Adding the Columns
                    table24.Columns.Add(column472);
                    table24.Columns.Add(column473);
                    table24.Columns.Add(column474);
                    table24.Columns.Add(column475);
                    table24.Columns.Add(column476);
                    table24.Columns.Add(column477);
                    table24.Columns.Add(column478);
                    table24.Columns.Add(column479);
                    table24.Columns.Add(column480);
                    table24.Columns.Add(column481);
                    table24.Columns.Add(column482);
                    table24.Columns.Add(column483);
                    table24.Columns.Add(column484);
                    table24.Columns.Add(column485);
                    table24.Columns.Add(column486);
                    table24.Columns.Add(column487);


                    // Mail, job history and Windows entries are merged newest first; entries in
                    // the same second are ordered by JobName in reverse.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table24.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Source"] = lst.Source;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["LogId"] = lst.LogId;
                        row["ProcessId"] = lst.ProcessId;
                        row["MailItemId"] = lst.MailItemId;
                        row["AccountId"] = lst.AccountId;
                        row["LastMofifed"] = lst.LastModified;
                        row["LastMofifiedBy"] = lst.LastModifiedBy;
                        row["Category"] = lst.Category;
                        row["Event"] = lst.Event;
                        row["User"] = lst.User;
                        row["Computer"] = lst.Computer;



                        //Binding rows into datatable
                        table24.Rows.Add(row);
                    }

                    // Returns the sixteen-column table.
                    dt = table24;
                    break;
                // Selected when SQLLogs, JobhistoryProperties and WindowsLogs are present (digits
                // 00111). The table has ten text columns, the shared ones plus Source and the four
                // event log fields.
                case 111:

                    DataTable table25 = new DataTable("SQLLogs AgentLogs WindowsLogs");
                    DataColumn column488 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column489 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column490 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column491 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column492 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column493 = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column494 = new DataColumn("Category", Type.GetType("System.String"));
                    DataColumn column495 = new DataColumn("Event", Type.GetType("System.String"));
                    DataColumn column496 = new DataColumn("User", Type.GetType("System.String"));
                    DataColumn column497 = new DataColumn("Computer", Type.GetType("System.String"));



                    //Adding the Columns
                    table25.Columns.Add(column488);
                    table25.Columns.Add(column489);
                    table25.Columns.Add(column490);
                    table25.Columns.Add(column491);
                    table25.Columns.Add(column492);
                    table25.Columns.Add(column493);
                    table25.Columns.Add(column494);
                    table25.Columns.Add(column495);
                    table25.Columns.Add(column496);
                    table25.Columns.Add(column497);


                    // The three present sources arrive merged by time.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table25.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Source"] = lst.Source;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["Category"] = lst.Category;
                        row["Event"] = lst.Event;
                        row["User"] = lst.User;
                        row["Computer"] = lst.Computer;



                        //Binding rows into datatable
                        table25.Rows.Add(row);
                    }

                    // Returns the ten-column table.
                    dt = table25;
                    break;

                // Selected when DatabaseLog, SQLAgentLogs, SQLLogs and JobhistoryProperties are
                // present (digits 11110). The table has twenty-five text columns: InstanceId, the
                // shared ones, the job fields, Source and the mail fields.
                case 11110:
                DataTable table26 = new DataTable("DatabaseLogs JobHistoryLogs SQLLogs,AgentLogs");
                    DataColumn column98z = new DataColumn("InstanceId", Type.GetType("System.String"));
                    DataColumn column101z = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column102z = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column103z = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column104z = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column105z = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column106z = new DataColumn("StepId", Type.GetType("System.String"));
                    DataColumn column107z = new DataColumn("Server", Type.GetType("System.String"));
                    DataColumn column108z = new DataColumn("JobName", Type.GetType("System.String"));
                    DataColumn column109z = new DataColumn("StepName", Type.GetType("System.String"));
                    DataColumn column110z = new DataColumn("Notifications", Type.GetType("System.String"));
                    DataColumn column111z = new DataColumn("Durations", Type.GetType("System.String"));
                    DataColumn column112z = new DataColumn("SQL Severity", Type.GetType("System.String"));
                    DataColumn column113z = new DataColumn("SQL Message Id", Type.GetType("System.String"));
                    DataColumn column114z = new DataColumn("Operator Emailed", Type.GetType("System.String"));
                    DataColumn column115z = new DataColumn("Operator Net sent", Type.GetType("System.String"));
                    DataColumn column116z = new DataColumn("Operator Paged", Type.GetType("System.String"));
                    DataColumn column117z = new DataColumn("Retries Attempted", Type.GetType("System.String"));

                    DataColumn column118z = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column119z = new DataColumn("LogId", Type.GetType("System.String"));
                    DataColumn column120z = new DataColumn("ProcessId", Type.GetType("System.String"));
                    DataColumn column121z = new DataColumn("MailItemId", Type.GetType("System.String"));
                    DataColumn column122z = new DataColumn("AccountId", Type.GetType("System.String"));
                    DataColumn column123z = new DataColumn("LastMofifed", Type.GetType("System.String"));
                    DataColumn column124z = new DataColumn("LastMofifiedBy", Type.GetType("System.String"));


                    //Adding the Columns
                    table26.Columns.Add(column98z);
                    table26.Columns.Add(column101z);
                    table26.Columns.Add(column102z);
                    table26.Columns.Add(column103z);
                    table26.Columns.Add(column104z);
                    table26.Columns.Add(column105z);
                    table26.Columns.Add(column106z);
                    table26.Columns.Add(column107z);
                    table26.Columns.Add(column108z);
                    table26.Columns.Add(column109z);
                    table26.Columns.Add(column110z);
                    table26.Columns.Add(column111z);
                    table26.Columns.Add(column112z);
                    table26.Columns.Add(column113z);
                    table26.Columns.Add(column114z);
                    table26.Columns.Add(column115z);
                    table26.Columns.Add(column116z);
                    table26.Columns.Add(column117z);
                    table26.Columns.Add(column118z);
                    table26.Columns.Add(column119z);
                    table26.Columns.Add(column120z);
                    table26.Columns.Add(column121z);
                    table26.Columns.Add(column122z);
                    table26.Columns.Add(column123z);
                    table26.Columns.Add(column124z);

                    // Four sources are merged into one newest-first list before the rows are
                    // written.
                    lstsqlassistantlog = GetErrorsList(errorlog);


                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table26.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["StepId"] = lst.StepId;
                        row["Server"] = lst.Server;
                        row["JobName"] = lst.JobName;
                        row["StepName"] = lst.StepName;
                        row["Notifications"] = lst.Notifications;
                        row["Durations"] = lst.Durations;
                        row["SQL Severity"] = lst.SqlSeverity;
                        row["SQL Message Id"] = lst.SqlMessageId;
                        row["Operator Emailed"] = lst.OperatorEmailed;
                        row["Operator Net sent"] = lst.OperatorNetSend;
                        row["Operator Paged"] = lst.OperatorPaged;
                        row["Retries Attempted"] = lst.RetriesAttempted;
                        row["Source"] = lst.LogSource;
                        row["LogId"] = string.Empty;
                        row["ProcessId"] = string.Empty;
                        row["MailItemId"] = string.Empty;
                        row["AccountId"] = string.Empty;
                        row["LastMofifed"] = string.Empty;
                        row["LastMofifiedBy"] = string.Empty;
                        row["InstanceId"] = lst.InstanceerrorId;
                        //Binding rows into datatable
                        table26.Rows.Add(row);
                    }

                    // Returns the twenty-five-column table.
                    dt = table26;
                    break;
                // Selected when SQLAgentLogs, SQLLogs, JobhistoryProperties and WindowsLogs are
                // present (digits 01111). The table has twenty-three text columns: the job layout
                // plus Source and the four event log fields.
                case 1111:

                    DataTable table27 = new DataTable("JobHistoryLog SQLLogs AgentLogs WindowsNtLogs");
                    DataColumn column501 = new DataColumn("InstanceId", Type.GetType("System.String"));
                    DataColumn column502 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column503 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column504 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column505 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column506 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column507 = new DataColumn("StepId", Type.GetType("System.String"));
                    DataColumn column508 = new DataColumn("Server", Type.GetType("System.String"));
                    DataColumn column509 = new DataColumn("JobName", Type.GetType("System.String"));
                    DataColumn column510 = new DataColumn("StepName", Type.GetType("System.String"));
                    DataColumn column511 = new DataColumn("Notifications", Type.GetType("System.String"));
                    DataColumn column512 = new DataColumn("Durations", Type.GetType("System.String"));
                    DataColumn column513 = new DataColumn("SQL Severity", Type.GetType("System.String"));
                    DataColumn column514 = new DataColumn("SQL Message Id", Type.GetType("System.String"));
                    DataColumn column515 = new DataColumn("Operator Emailed", Type.GetType("System.String"));
                    DataColumn column516 = new DataColumn("Operator Net sent", Type.GetType("System.String"));
                    DataColumn column517 = new DataColumn("Operator Paged", Type.GetType("System.String"));
                    DataColumn column518 = new DataColumn("Retries Attempted", Type.GetType("System.String"));

                    DataColumn column519 = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column520 = new DataColumn("Category", Type.GetType("System.String"));
                    DataColumn column521 = new DataColumn("Event", Type.GetType("System.String"));
                    DataColumn column522 = new DataColumn("User", Type.GetType("System.String"));
                    DataColumn column523 = new DataColumn("Computer", Type.GetType("System.String"));



                    //Adding the Columns
                    table27.Columns.Add(column501);
                    table27.Columns.Add(column502);
                    table27.Columns.Add(column503);
                    table27.Columns.Add(column504);
                    table27.Columns.Add(column505);
                    table27.Columns.Add(column506);
                    table27.Columns.Add(column507);
                    table27.Columns.Add(column508);
                    table27.Columns.Add(column509);
                    table27.Columns.Add(column510);
                    table27.Columns.Add(column511);
                    table27.Columns.Add(column512);
                    table27.Columns.Add(column513);
                    table27.Columns.Add(column514);
                    table27.Columns.Add(column515);
                    table27.Columns.Add(column516);
                    table27.Columns.Add(column517);
                    table27.Columns.Add(column518);
                    table27.Columns.Add(column519);
                    table27.Columns.Add(column520);
                    table27.Columns.Add(column521);
                    table27.Columns.Add(column522);
                    table27.Columns.Add(column523);

                    // Four sources are merged newest first.
                    lstsqlassistantlog = GetErrorsList(errorlog);



                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table27.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["StepId"] = lst.StepId;
                        row["Server"] = lst.Server;
                        row["JobName"] = lst.JobName;
                        row["StepName"] = lst.StepName;
                        row["Notifications"] = lst.Notifications;
                        row["Durations"] = lst.Durations;
                        row["SQL Severity"] = lst.SqlSeverity;
                        row["SQL Message Id"] = lst.SqlMessageId;
                        row["Operator Emailed"] = lst.OperatorEmailed;
                        row["Operator Net sent"] = lst.OperatorNetSend;
                        row["Operator Paged"] = lst.OperatorPaged;
                        row["Retries Attempted"] = lst.RetriesAttempted;
                        row["Source"] = lst.LogSource;
                        row["Category"] = string.Empty;
                        row["Event"] = string.Empty;
                        row["User"] = string.Empty;
                        row["Computer"] = string.Empty;
                        row["InstanceId"] = lst.InstanceerrorId;
                        //Binding rows into datatable
                        table27.Rows.Add(row);
                    }

                    // Returns the twenty-three-column table.
                    dt = table27;
                    break;
                // Selected when DatabaseLog, SQLLogs, JobhistoryProperties and WindowsLogs are
                // present (digits 10111). The table has sixteen text columns, the shared ones plus
                // Source, the mail fields and the event log fields.
                case 10111:
                    DataTable table28 = new DataTable("DatabaseMailLogs SQLLogs AgentLogs WindowsNTLogs");
                    DataColumn column472z = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column473z = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column474z = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column475z = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column476z = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column477z = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column478z = new DataColumn("LogId", Type.GetType("System.String"));
                    DataColumn column479z = new DataColumn("ProcessId", Type.GetType("System.String"));
                    DataColumn column480z = new DataColumn("MailItemId", Type.GetType("System.String"));
                    DataColumn column481z = new DataColumn("AccountId", Type.GetType("System.String"));
                    DataColumn column482z = new DataColumn("LastMofifed", Type.GetType("System.String"));
                    DataColumn column483z = new DataColumn("LastMofifiedBy", Type.GetType("System.String"));
                    DataColumn column484z = new DataColumn("Category", Type.GetType("System.String"));
                    DataColumn column485z = new DataColumn("Event", Type.GetType("System.String"));
                    DataColumn column486z = new DataColumn("User", Type.GetType("System.String"));
                    DataColumn column487z = new DataColumn("Computer", Type.GetType("System.String"));


                    //Adding the Columns
                    table28.Columns.Add(column472z);
                    table28.Columns.Add(column473z);
                    table28.Columns.Add(column474z);
                    table28.Columns.Add(column475z);
                    table28.Columns.Add(column476z);
                    table28.Columns.Add(column477z);
                    table28.Columns.Add(column478z);
                    table28.Columns.Add(column479z);
                    table28.Columns.Add(column480z);
                    table28.Columns.Add(column481z);
                    table28.Columns.Add(column482z);
                    table28.Columns.Add(column483z);
                    table28.Columns.Add(column484z);
                    table28.Columns.Add(column485z);
                    table28.Columns.Add(column486z);
                    table28.Columns.Add(column487z);


                    // Four sources are merged newest first before the rows are written.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table28.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Source"] = lst.Source;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["LogId"] = lst.LogId;
                        row["ProcessId"] = lst.ProcessId;
                        row["MailItemId"] = lst.MailItemId;
                        row["AccountId"] = lst.AccountId;
                        row["LastMofifed"] = lst.LastModified;
                        row["LastMofifiedBy"] = lst.LastModifiedBy;
                        row["Category"] = lst.Category;
                        row["Event"] = lst.Event;
                        row["User"] = lst.User;
                        row["Computer"] = lst.Computer;



                        //Binding rows into datatable
                        table28.Rows.Add(row);
                    }

                    // Returns the sixteen-column table.
                    dt = table28;
                    break;
                // Reached when all five lists are present. Among the thirty-two possible digit
                // strings, only 11011 and 11101 have no case of their own and fall to default. The
                // table has twenty-nine text columns, every column used by any other layout.
                case 11111:
                default: // a combination without a table of its own is listed with every column
                    DataTable table31 = new DataTable("AllLogs");
                    DataColumn column601 = new DataColumn("InstanceId", Type.GetType("System.String"));
                    DataColumn column602 = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column603 = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column604 = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column605 = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column606 = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column607 = new DataColumn("StepId", Type.GetType("System.String"));
                    DataColumn column608 = new DataColumn("Server", Type.GetType("System.String"));
                    DataColumn column609 = new DataColumn("JobName", Type.GetType("System.String"));
                    DataColumn column610 = new DataColumn("StepName", Type.GetType("System.String"));
                    DataColumn column611 = new DataColumn("Notifications", Type.GetType("System.String"));
                    DataColumn column612 = new DataColumn("Durations", Type.GetType("System.String"));
                    DataColumn column613 = new DataColumn("SQL Severity", Type.GetType("System.String"));
                    DataColumn column614 = new DataColumn("SQL Message Id", Type.GetType("System.String"));
                    DataColumn column615 = new DataColumn("Operator Emailed", Type.GetType("System.String"));
                    DataColumn column616 = new DataColumn("Operator Net sent", Type.GetType("System.String"));
                    DataColumn column617 = new DataColumn("Operator Paged", Type.GetType("System.String"));
                    DataColumn column618 = new DataColumn("Retries Attempted", Type.GetType("System.String"));
                    DataColumn column619 = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column620 = new DataColumn("Category", Type.GetType("System.String"));
                    DataColumn column621 = new DataColumn("Event", Type.GetType("System.String"));
                    DataColumn column622 = new DataColumn("User", Type.GetType("System.String"));
                    DataColumn column623 = new DataColumn("Computer", Type.GetType("System.String"));
                    DataColumn column624 = new DataColumn("LogId", Type.GetType("System.String"));
                    DataColumn column625 = new DataColumn("ProcessId", Type.GetType("System.String"));
                    DataColumn column626 = new DataColumn("MailItemId", Type.GetType("System.String"));
                    DataColumn column627 = new DataColumn("AccountId", Type.GetType("System.String"));
                    DataColumn column628 = new DataColumn("LastMofifed", Type.GetType("System.String"));
                    DataColumn column629 = new DataColumn("LastMofifiedBy", Type.GetType("System.String"));

                    //Adding the Columns
                    table31.Columns.Add(column601);
                    table31.Columns.Add(column602);
                    table31.Columns.Add(column603);
                    table31.Columns.Add(column604);
                    table31.Columns.Add(column605);
                    table31.Columns.Add(column606);
                    table31.Columns.Add(column607);
                    table31.Columns.Add(column608);
                    table31.Columns.Add(column609);
                    table31.Columns.Add(column610);
                    table31.Columns.Add(column611);
                    table31.Columns.Add(column612);
                    table31.Columns.Add(column613);
                    table31.Columns.Add(column614);
                    table31.Columns.Add(column615);
                    table31.Columns.Add(column616);
                    table31.Columns.Add(column617);
                    table31.Columns.Add(column618);
                    table31.Columns.Add(column619);
                    table31.Columns.Add(column620);
                    table31.Columns.Add(column621);
                    table31.Columns.Add(column622);
                    table31.Columns.Add(column623);
                    table31.Columns.Add(column624);
                    table31.Columns.Add(column625);
                    table31.Columns.Add(column626);
                    table31.Columns.Add(column627);
                    table31.Columns.Add(column628);
                    table31.Columns.Add(column629);

                    // All present sources are merged, whichever combination led here.
                    lstsqlassistantlog = GetErrorsList(errorlog);

                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table31.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["InstanceId"] = lst.InstanceerrorId;
                        row["Date"] = lst.LogDate;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["StepId"] = lst.StepId;
                        row["Server"] = lst.Server;
                        row["JobName"] = lst.JobName;
                        row["StepName"] = lst.StepName;
                        row["Notifications"] = lst.Notifications;
                        row["Durations"] = lst.Durations;
                        row["SQL Severity"] = lst.SqlSeverity;
                        row["SQL Message Id"] = lst.SqlMessageId;
                        row["Operator Emailed"] = lst.OperatorEmailed;
                        row["Operator Net sent"] = lst.OperatorNetSend;
                        row["Operator Paged"] = lst.OperatorPaged;
                        row["Retries Attempted"] = lst.RetriesAttempted;
                        row["Source"] = lst.LogSource;
                        row["Category"] = string.Empty;
                        row["Event"] = string.Empty;
                        row["User"] = string.Empty;
                        row["Computer"] = string.Empty;
                        row["LogId"] = string.Empty;
                        row["ProcessId"] = string.Empty;
                        row["MailItemId"] = string.Empty;
                        row["AccountId"] = string.Empty;
                        row["LastMofifed"] = string.Empty;
                        row["LastMofifiedBy"] = string.Empty;
                        //Binding rows into datatable
                        table31.Rows.Add(row);
                    }

                    // Returns the twenty-nine-column table.
                    dt = table31;
                    break;
                // Selected when all five lists are null (digits 00000). GetErrorsList is not
                // called. A single entry whose fields are all empty strings is added instead, so
                // the result has one blank row rather than no rows.
                case 0:
                    DataTable table18 = new DataTable("DatabaseAndWindowsLog");
                    DataColumn column64z = new DataColumn("ErrorType", Type.GetType("System.String"));
                    DataColumn column65z = new DataColumn("Date", Type.GetType("System.String"));
                    DataColumn column66z = new DataColumn("Source", Type.GetType("System.String"));
                    DataColumn column67z = new DataColumn("Message", Type.GetType("System.String"));
                    DataColumn column68z = new DataColumn("LogType", Type.GetType("System.String"));
                    DataColumn column69z = new DataColumn("LogSource", Type.GetType("System.String"));
                    DataColumn column70z = new DataColumn("Category", Type.GetType("System.String"));
                    DataColumn column71z = new DataColumn("Event", Type.GetType("System.String"));
                    DataColumn column72z = new DataColumn("User", Type.GetType("System.String"));
                    DataColumn column73z = new DataColumn("Computer", Type.GetType("System.String"));

                    //Adding the Columns
                    table18.Columns.Add(column64z);
                    table18.Columns.Add(column65z);
                    table18.Columns.Add(column66z);
                    table18.Columns.Add(column67z);
                    table18.Columns.Add(column68z);
                    table18.Columns.Add(column69z);
                    table18.Columns.Add(column70z);
                    table18.Columns.Add(column71z);
                    table18.Columns.Add(column72z);
                    table18.Columns.Add(column73z);
                    // The placeholder sets every field that the ten columns read, so each cell of
                    // the one row is an empty string.
                    lstsqlassistantlog.Add(new ErrorLogs { ErrorLevel = string.Empty, LogDate = string.Empty, Message = string.Empty, LogType = string.Empty, LogSource = string.Empty, Source = string.Empty, Category = string.Empty, Event = string.Empty, User = string.Empty, Computer = string.Empty });


                    foreach (ErrorLogs lst in lstsqlassistantlog)
                    {
                        DataRow row = table18.NewRow();

                        row["ErrorType"] = lst.ErrorLevel;
                        row["Date"] = lst.LogDate;
                        row["Source"] = lst.Source;
                        row["Message"] = lst.Message;
                        row["LogType"] = lst.LogType;
                        row["LogSource"] = lst.LogSource;
                        row["Category"] = lst.Category;
                        row["Event"] = lst.Event;
                        row["User"] = lst.User;
                        row["Computer"] = lst.Computer;
                        //Binding rows into datatable
                        table18.Rows.Add(row);
                    }

                    // Returns the one-row, ten-column table.
                    dt = table18;
                    break;
            }

            // The returned table's name and column set tell the caller which combination of source
            // lists was present.
            return dt;
        }

        /// <summary>
        /// Flattens the present source lists of errorlog into one list of ErrorLogs, converting
        /// each source's fields to the shared text fields. It also stores a parsed DateTime in ddd
        /// for each entry. A final stable ordering by that time, newest first, decides the returned
        /// order. The intermediate Sort calls affect only how entries that tie on every final key
        /// are arranged.
        /// </summary>
        public List<ErrorLogs> GetErrorsList(ErrorLogs errorlog)
        {
            // Working list that every source is appended to before the final ordering.
            List<ErrorLogs> lsterrorlog = new List<ErrorLogs>();
            // Receives fresh copies of the entries in their final order; this list is returned.
            List<ErrorLogs> lstreturnerrorlog = new List<ErrorLogs>();

            if (errorlog.JobhistoryProperties != null)
            {
                // Job history is pre-ordered by the LogDate text, descending. The final ordering
                // below overrides this except among entries that tie on every final key.
                foreach (JobHistory joblog in errorlog.JobhistoryProperties.OrderByDescending(joblog => joblog.LogDate))
                {
                    // ddd is parsed from LogDate with Convert.ToDateTime, so a LogDate that cannot
                    // be read as a date in the current culture throws FormatException here, and a
                    // null LogDate gives DateTime.MinValue.
                    lsterrorlog.Add(new ErrorLogs
                    {
                        Source = joblog.LogSource,
                        ErrorLevel = joblog.Status,
                        InstanceerrorId = joblog.InstanceId, ddd = Convert.ToDateTime(joblog.LogDate),
                        LogDate = joblog.LogDate,
                        Message = joblog.Message,
                        LogSource = joblog.LogSource,
                        LogType = joblog.LogType,
                        StepId = joblog.StepId,
                        Server = joblog.Server,
                        JobName = joblog.JobName,
                        StepName = joblog.StepName,
                        Notifications = joblog.Notifications,
                        Durations = joblog.Durations,
                        SqlSeverity = joblog.SqlSeverity,
                        SqlMessageId = joblog.SqlMessageId,
                        OperatorEmailed = joblog.OperatorEmailed,
                        OperatorNetSend = joblog.OperatorNetSend,
                        OperatorPaged = joblog.OperatorPaged,
                        RetriesAttempted = joblog.RetriesAttempted
                    });
                }
            }

            // List.Sort by the LogDate text, then reversed. Because List.Sort is not stable and
            // the final ordering replaces it, this only changes the relative order of entries that
            // tie on every final key.
            lsterrorlog.Sort((e1, e2) => e1.LogDate.CompareTo(e2.LogDate));
            lsterrorlog.Reverse();
            // Mail entries get empty strings for the Windows-only fields and keep their mail ids
            // and modification fields.
            if (errorlog.DatabaseLog != null)
            {
                foreach (DatabaseMailLog maillog in errorlog.DatabaseLog.OrderByDescending(maillog => maillog.LogDate))
                {
                    // LogDate is already text, so ToString returns it unchanged. Parsing it into
                    // ddd uses the current culture, the same culture the reader used when it
                    // formatted log_date.
                    lsterrorlog.Add(new ErrorLogs { InstanceerrorId = string.Empty, ErrorLevel = maillog.EventType, ddd = Convert.ToDateTime(maillog.LogDate), LogDate = maillog.LogDate.ToString(), Message = maillog.Message, LogType = maillog.LogType, LogSource = maillog.LogSource, Source = string.Empty, Category = string.Empty, Computer = string.Empty, Event = string.Empty, User = string.Empty, LogId = maillog.LogId, ProcessId = maillog.ProcessId, MailItemId = maillog.MailItemId, AccountId = maillog.AccountId, LastModified = maillog.LastModifiesDate, LastModifiedBy = maillog.LastModifiesBy });
                }
            }

            // Same tie-affecting sort as above, now covering job and mail entries.
            lsterrorlog.Sort((e1, e2) => e1.LogDate.CompareTo(e2.LogDate));

            // SQL Server log entries are pre-ordered by LogDate descending through OrderBy
            // followed by Reverse.
            if (errorlog.SQLLogs != null)
            {
                foreach (SQLServerLogs sqllog in errorlog.SQLLogs.OrderBy(sqllog => sqllog.LogDate).Reverse())
                {
                    // SQL Server log entries keep their own Source and get an empty
                    // InstanceerrorId. The job, mail and Windows-only fields stay unset.
                    lsterrorlog.Add(new ErrorLogs { InstanceerrorId = string.Empty, ErrorLevel = sqllog.ErrorLevel, ddd = Convert.ToDateTime(sqllog.LogDate), LogDate = sqllog.LogDate, Message = sqllog.Message, LogType = sqllog.LogType, LogSource = sqllog.LogSource, Source = sqllog.Source });
                }
            }

            lsterrorlog.Sort((e1, e2) => e1.LogDate.CompareTo(e2.LogDate));

            // Agent entries are appended in the order they arrive; only the sorts below arrange
            // them.
            if (errorlog.SQLAgentLogs != null)
            {
                foreach (SqlServerAgentLogs sqlagentlog in errorlog.SQLAgentLogs)
                {
                    lsterrorlog.Add(new ErrorLogs { InstanceerrorId = string.Empty, ErrorLevel = sqlagentlog.ErrorLevel, ddd = Convert.ToDateTime(sqlagentlog.LogDate), LogDate = sqlagentlog.LogDate, Message = sqlagentlog.Message, LogType = sqlagentlog.LogType, LogSource = sqlagentlog.LogSource, Source = sqlagentlog.Source });
                }
            }

            lsterrorlog.Sort((e1, e2) => e1.LogDate.CompareTo(e2.LogDate));

            // Windows entries are converted with ToString on each field. A null Source, Category,
            // Event, LogType, LogSource, ErrorLevel or Computer would throw
            // NullReferenceException; only User and Message are checked for null.
            if (errorlog.WindowsLogs != null)
            {
                // Orders by calendar day only, so entries from the same day keep their incoming
                // order here, which GetWindowsNT left newest first.
                foreach (WindowsNTLog windowslogs in errorlog.WindowsLogs.OrderBy(windowslog => windowslog.LogDate.Date))
                {
                    // A null User becomes an empty string. Within that branch, a null Message also
                    // becomes an empty string. The blank Security placeholder has User "" rather
                    // than null, so it takes the last branch.
                    if (windowslogs.User == null)
                    {
                        if (windowslogs.Message == null)
                        {
                            // LogDate is formatted with the current culture, and ddd holds the
                            // original DateTime, because Convert.ToDateTime returns a DateTime
                            // argument unchanged.
                            lsterrorlog.Add(new ErrorLogs { InstanceerrorId = string.Empty, ErrorLevel = windowslogs.ErrorLevel.ToString(), ddd = Convert.ToDateTime(windowslogs.LogDate), LogDate = windowslogs.LogDate.ToString(), Source = windowslogs.Source.ToString(), Message = string.Empty, LogType = windowslogs.LogType.ToString(), LogSource = windowslogs.LogSource.ToString(), Category = windowslogs.Category.ToString(), Event = windowslogs.Event.ToString(), User = string.Empty, Computer = windowslogs.Computer.ToString() });
                        }
                        else
                        {
                            lsterrorlog.Add(new ErrorLogs { InstanceerrorId = string.Empty, ErrorLevel = windowslogs.ErrorLevel.ToString(), ddd = Convert.ToDateTime(windowslogs.LogDate), LogDate = windowslogs.LogDate.ToString(), Message = windowslogs.Message.ToString(), LogType = windowslogs.LogType.ToString(), LogSource = windowslogs.LogSource.ToString(), Source = windowslogs.Source.ToString(), Category = windowslogs.Category.ToString(), Event = windowslogs.Event.ToString(), User = string.Empty, Computer = windowslogs.Computer.ToString() });
                        }
                    }
                    else
                    {
                        lsterrorlog.Add(new ErrorLogs { InstanceerrorId = string.Empty, ErrorLevel = windowslogs.ErrorLevel.ToString(), ddd = Convert.ToDateTime(windowslogs.LogDate), LogDate = windowslogs.LogDate.ToString(), Message = windowslogs.Message.ToString(), LogType = windowslogs.LogType.ToString(), LogSource = windowslogs.LogSource.ToString(), Source = windowslogs.Source.ToString(), Category = windowslogs.Category.ToString(), Event = windowslogs.Event.ToString(), User = windowslogs.User.ToString(), Computer = windowslogs.Computer.ToString() });
                    }
                }
            }

            // Last tie-affecting sort before the stable final ordering.
            lsterrorlog.Sort((e1, e2) => e1.LogDate.CompareTo(e2.LogDate));
            // OrderBy is stable and orders by day, hour, minute and second of ddd, then JobName;
            // Reverse then puts the newest first. Milliseconds are ignored, so 10:15:30.100 and
            // 10:15:30.900 tie. Tied entries come out in reverse JobName order, and entries tied
            // on JobName too appear in the reverse of their order after the last Sort. For
            // example, 09:00 and 10:00 on one day come out as 10:00, 09:00.
            foreach (ErrorLogs errlogs in lsterrorlog.OrderBy(errlogs => errlogs.ddd.Date).ThenBy(errlogs => errlogs.ddd.Hour).ThenBy(errlogs => errlogs.ddd.Minute).ThenBy(errlogs => errlogs.ddd.Second).ThenBy(errlogs => errlogs.JobName).Reverse())
            {
                // Each entry is copied rather than reused. InstanceId is taken from the errorlog
                // argument, so every returned entry carries the same InstanceId, while
                // InstanceerrorId keeps the entry's own value. ddd is parsed again from the
                // LogDate text, so for Windows entries the time is rebuilt from its formatted
                // form.
                lstreturnerrorlog.Add(new ErrorLogs { InstanceId = errorlog.InstanceerrorId, AccountId = errlogs.AccountId, Category = errlogs.Category, LastModified = errlogs.LastModified, LastModifiedBy = errlogs.LastModifiedBy, LogId = errlogs.LogId, ProcessId = errlogs.ProcessId, Event = errlogs.Event, Computer = errlogs.Computer, MailItemId = errlogs.MailItemId, Status = errlogs.Status, User = errlogs.User, Source = errlogs.Source, ddd = Convert.ToDateTime(errlogs.LogDate), InstanceerrorId = errlogs.InstanceerrorId, ErrorLevel = errlogs.ErrorLevel, LogDate = errlogs.LogDate, Message = errlogs.Message, LogSource = errlogs.LogSource, LogType = errlogs.LogType, StepId = errlogs.StepId, Server = errlogs.Server, JobName = errlogs.JobName, StepName = errlogs.StepName, Notifications = errlogs.Notifications, Durations = errlogs.Durations, SqlSeverity = errlogs.SqlSeverity, SqlMessageId = errlogs.SqlMessageId, OperatorEmailed = errlogs.OperatorEmailed, OperatorNetSend = errlogs.OperatorNetSend, OperatorPaged = errlogs.OperatorPaged, RetriesAttempted = errlogs.RetriesAttempted });
            }

            // Returns the merged entries newest first. When every list is null the result is
            // empty.
            return lstreturnerrorlog;
        }

        /// <summary>
        /// Produces the list of mail log names. It holds one fixed entry, and that string is the
        /// one GetDatabaseMailLogs requires before it queries the mail event table.
        /// </summary>
        private string[] GetDatabaseLogsList()
        {
            List<string> lstmaillogname = new List<string>();
            List<MailsLogsViewer> lstmailview = new List<MailsLogsViewer>();

            MailsLogsViewer maillogview = new MailsLogsViewer();
            // This literal must stay identical to the string compared in GetDatabaseMailLogs. If
            // the two differ, the name offered to callers would never run the mail query.
            maillogview.Name = "Database Mail Log";

            lstmailview.Add(new MailsLogsViewer { Name = maillogview.Name });

            // Sorting a single element leaves it unchanged. The loop only copies the name into the
            // string list.
            foreach (MailsLogsViewer maillog in lstmailview.OrderBy(maillog => maillog.Name))
            {
                lstmaillogname.Add(maillog.Name);
            }

            // Always returns a one-element array holding "Database Mail Log".
            return lstmaillogname.ToArray();
        }
    }
}
