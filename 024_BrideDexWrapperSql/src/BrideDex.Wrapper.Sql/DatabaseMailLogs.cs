/*
 * Reads SQL Server Agent jobs through SMO and turns them into lists and DataTables for display.
 * GetJobsList collects the history rows of every job as JobHistory objects and turns each packed
 * run duration into a TimeSpan string. GetjobHistory and GetSubDataTable both start from that
 * list: the first adds an entry for each running job and keeps only job-level rows for the
 * requested names, and the second picks one job's rows around a chosen instance id and chooses a
 * table layout from which lists of an ErrorLogs are filled. GetJobHistoryList returns the sorted
 * job names. Each method builds its own SMO Server over the inherited SMOConnection's connection
 * context, so no Server object is shared between calls.
 */
namespace BrideDex.Wrapper.Sql
{
    using global::BrideDex.Wrapper.Sql;
    using global::BrideDex.Wrapper.Sql.DataContract;
    using global::System.Collections.Generic;
    using global::System.Data;
    using global::System.Data.SqlClient;
    using global::System.Linq;
    using global::Microsoft.SqlServer.Management.Smo;
    using global::Microsoft.SqlServer.Management.Smo.Agent;
    using System.Text;
    using System.Runtime.CompilerServices;
    using System;

    /// <summary>SQL jobs logs class.</summary>
    /// <seealso cref="T:BrideDex.Wrapper.Sql.ConnectionInfo"/>
    public class DatabaseMailLogs : ConnectionInfo
    {
        /// <summary>Initializes a new instance of the <see cref="DatabaseMailLogs"/> class.</summary>
        /// <param name="connection">The connection.</param>
        public DatabaseMailLogs(SqlConnection connection)
          : base(connection)
        {
        }
        /// <summary>Gets the job history.</summary>
        /// <param name="lstjoblogs">The lstjoblogs.</param>
        /// <returns>A list of error logs.</returns>
        public List<ErrorLogs> GetjobHistory(List<string> lstjoblogs)
        {
            // A new SMO Server is built over the inherited SMOConnection's connection context for
            // this call alone. GetJobsList, called a few lines below, builds a second Server of
            // its own, so the jobs on the server are listed twice per call: once here to find
            // running jobs and once there to read each job's recorded history.
            Microsoft.SqlServer.Management.Smo.Server serverInstance = new Microsoft.SqlServer.Management.Smo.Server(SMOConnection.ConnectionContext);
            // errorLogsList is what the caller gets back. It always holds exactly one ErrorLogs,
            // even when none of the requested names matches an entry; in that case the single
            // ErrorLogs carries an empty JobhistoryProperties list rather than the method
            // returning an empty outer list.
            List<ErrorLogs> errorLogsList = new List<ErrorLogs>();
            new List<DataMailLogs>();
            new List<JobHistoryListsViewer>();
            // jobHistoryList2 receives the job-level rows that pass the name filter, in name
            // order. jobHistoryList1 receives copies of those same rows after they are re-sorted
            // by date. Both start empty on every call, so nothing carries over between calls on
            // the same instance.
            List<JobHistory> jobHistoryList1 = new List<JobHistory>();
            List<JobHistory> jobHistoryList2 = new List<JobHistory>();
            // errorLogs is the one container the method returns. Only its JobhistoryProperties is
            // assigned in this method; its other members keep whatever the ErrorLogs constructor
            // gives them, which matters for GetSubDataTable, where those members decide the table
            // layout.
            ErrorLogs errorLogs = new ErrorLogs();
            new DataMailLogs();
            // data is a scratch record reused for every running job found in the loop. Its fields
            // are overwritten for each job and then copied into a brand-new JobHistory, so the
            // entries added to the list never share an object with data or with each other.
            JobHistory data = new JobHistory();
            // EnumJobs returns a DataTable with one row per Agent job on the server. Only its Name
            // column is read in the loop, and that name is then used to fetch the live Job object,
            // whose current run status decides whether an in-progress entry is added.
            System.Data.DataTable dataTable = serverInstance.JobServer.EnumJobs();
            // jobHistoryList3 starts as the full recorded history of every job on the server, step
            // rows and outcome rows together. The loop below appends one more entry for each
            // running job. Filtering by the caller's names happens only afterwards, so the size of
            // this list grows with the whole server's history.
            List<JobHistory> jobHistoryList3 = this.GetJobsList();
            
            // The inner loop visits every column of each job row but acts only when it reaches the
            // Name column, so exactly one job lookup happens per row of the EnumJobs table.
            foreach (DataRow dataRow in dataTable.Rows)
            {
                foreach (DataColumn column in dataTable.Columns)
                {
                    if (column.ColumnName == "Name")
                    {
                        // The job is looked up by name in JobServer.Jobs, and its CurrentRunStatus
                        // is read from that object, not from the EnumJobs row.
                        Microsoft.SqlServer.Management.Smo.Agent.Job job = serverInstance.JobServer.Jobs[dataRow[column].ToString()];
                        // Only jobs that are executing or waiting between retries get an
                        // in-progress entry. Idle or suspended jobs add nothing here; they reach
                        // the result only through their recorded history rows.
                        if (job.CurrentRunStatus==Microsoft.SqlServer.Management.Smo.Agent.JobExecutionStatus.Executing || job.CurrentRunStatus==Microsoft.SqlServer.Management.Smo.Agent.JobExecutionStatus.BetweenRetries)
                        {
                            // Every in-progress entry gets InstanceId "0". These entries live only
                            // in this method's local list; GetSubDataTable rebuilds its rows from
                            // GetJobsList alone, so it never meets an entry with this id.
                            data.InstanceId = "0";
                            data.Status = "4"; //job is in progress

                            // LogDate is the local time of this call formatted by
                            // DateTime.ToString under the current culture. The date sort at the
                            // end of this method compares these strings as text, in the same way
                            // as the RunDate strings GetJobsList copies from history rows.
                            data.LogDate = DateTime.Now.ToString();

                            data.Message = "In progress";
                            // LogType uses the same "Job History" text that GetJobsList writes for
                            // recorded rows, so in-progress and recorded entries look alike to a
                            // caller. LogSource and JobName both hold the job name, and JobName is
                            // what the name filter below compares.
                            data.LogType = "Job History";
                            data.LogSource = job.Name;
                            data.JobName = job.Name;

                            //calculate durations
                            DataTable errorlogsdatatable = serverInstance.EnumErrorLogs();
                            // Only the first row of the server's error-log list is read. If
                            // EnumErrorLogs returns no rows, Rows[0] throws
                            // IndexOutOfRangeException and the whole call fails before any result
                            // is built.
                            DataRow datarow = errorlogsdatatable.Rows[0];
                            DataColumn datacolumn = errorlogsdatatable.Columns[3];
                            // The cell in the fourth column of that row is turned into text and
                            // then parsed by Convert.ToDateTime under the current culture; text
                            // that does not parse as a date raises FormatException and ends the
                            // call.
                            DateTime agentlogtime = Convert.ToDateTime(datarow[datacolumn].ToString());
                            // Durations is the span from that parsed time to now, written by
                            // TimeSpan.ToString. A time 2 hours 5 minutes 9.5 seconds ago gives
                            // "02:05:09.5000000"; a span longer than a day starts with the day
                            // count, as in "1.03:00:00", since the fraction is printed only when
                            // non-zero.
                            data.Durations = (DateTime.Now.Subtract(agentlogtime)).ToString();
                            // The copy added to the history list leaves all step-level fields
                            // empty. StepName is set to string.Empty, and that empty step name is
                            // what lets the job-level filter below keep this entry alongside the
                            // recorded "(Job outcome)" rows.
                            jobHistoryList3.Add(new JobHistory()
                            {
                                InstanceId = data.InstanceId,
                                Status = data.Status,
                                LogDate = data.LogDate,
                                Message = data.Message,
                                LogSource = data.LogSource,
                                LogType = data.LogType,
                                StepId = string.Empty,
                                Server = string.Empty,
                                JobName = data.JobName,
                                StepName = string.Empty,
                                Notifications = string.Empty,
                                Durations = data.Durations,
                                SqlSeverity = string.Empty,
                                SqlMessageId = string.Empty,
                                OperatorEmailed = string.Empty,
                                OperatorNetSend = string.Empty,
                                OperatorPaged = string.Empty,
                                RetriesAttempted = string.Empty
                            });
                        }
                    }
                }
            }
            // The requested names are walked in sorted order, though the date sort further down
            // decides the final order. A name listed twice in lstjoblogs adds its entries twice, a
            // name with no jobs adds nothing, and a null list throws ArgumentNullException from
            // OrderBy.
            foreach (string jobname in lstjoblogs.OrderBy(jobname => jobname).ToList())
            {
                // Entries are matched by exact, case-sensitive string equality between JobName and
                // the requested name. ToList takes the matches into a separate list before the
                // inner loop copies them.
                foreach (JobHistory jobHistory in jobHistoryList3.Where(job => job.JobName == jobname).ToList())
                {
                    // Only job-level rows pass: the "(Job outcome)" row SQL Server Agent writes
                    // for each finished run, and the in-progress entries whose StepName is empty.
                    // Per-step rows are dropped, so a finished run with two steps, which leaves
                    // three history rows, contributes one row here. The single | evaluates both
                    // comparisons every time.
                    if (jobHistory.StepName == string.Empty | jobHistory.StepName == "(Job outcome)")
                        jobHistoryList2.Add(new JobHistory()
                        {
                            InstanceId = jobHistory.InstanceId,
                            Status = jobHistory.Status,
                            LogDate = jobHistory.LogDate,
                            Message = jobHistory.Message,
                            LogSource = jobHistory.LogSource,
                            LogType = jobHistory.LogType,
                            StepId = jobHistory.StepId,
                            Server = jobHistory.Server,
                            JobName = jobHistory.JobName,
                            StepName = jobHistory.StepName,
                            Notifications = jobHistory.Notifications,
                            Durations = jobHistory.Durations,
                            SqlSeverity = jobHistory.SqlSeverity,
                            SqlMessageId = jobHistory.SqlMessageId,
                            OperatorEmailed = jobHistory.OperatorEmailed,
                            OperatorNetSend = jobHistory.OperatorNetSend,
                            OperatorPaged = jobHistory.OperatorPaged,
                            RetriesAttempted = jobHistory.RetriesAttempted
                        });
                }
            }
            // The kept rows are ordered by LogDate and then by JobName, both compared as strings,
            // so the order follows the text of the formatted dates rather than their time values.
            // Each row is copied once more into a new JobHistory in jobHistoryList1.
            foreach (JobHistory jobHistory in jobHistoryList2.OrderBy(job => job.LogDate).ThenBy(job => job.JobName).ToList())
                jobHistoryList1.Add(new JobHistory()
                {
                    InstanceId = jobHistory.InstanceId,
                    Status = jobHistory.Status,
                    LogDate = jobHistory.LogDate,
                    Message = jobHistory.Message,
                    LogSource = jobHistory.LogSource,
                    LogType = jobHistory.LogType,
                    StepId = jobHistory.StepId,
                    Server = jobHistory.Server,
                    JobName = jobHistory.JobName,
                    StepName = jobHistory.StepName,
                    Notifications = jobHistory.Notifications,
                    Durations = jobHistory.Durations,
                    SqlSeverity = jobHistory.SqlSeverity,
                    SqlMessageId = jobHistory.SqlMessageId,
                    OperatorEmailed = jobHistory.OperatorEmailed,
                    OperatorNetSend = jobHistory.OperatorNetSend,
                    OperatorPaged = jobHistory.OperatorPaged,
                    RetriesAttempted = jobHistory.RetriesAttempted
                });
            // The filtered, date-ordered list becomes the only payload of the returned ErrorLogs;
            // the in-progress entries sit in it next to the recorded outcome rows.
            errorLogs.JobhistoryProperties = jobHistoryList1;
            errorLogsList.Add(errorLogs);
            return errorLogsList;
        }
        /// <summary>Gets the jobs list.</summary>
        /// <returns>A list of job history entries.</returns>
        private List<JobHistory> GetJobsList()
        {
            // GetJobsList returns every history row of every job on the server, with no filtering
            // by name, step or date; both callers narrow it by job name themselves.
            List<JobHistory> jobHistoryList = new List<JobHistory>();
            // data is one scratch record reused across all rows of all jobs. Each matching column
            // overwrites one field; a field whose column never appears keeps the value from an
            // earlier row. Each row ends with a fresh JobHistory copy, so entries in the returned
            // list are independent objects.
            JobHistory data = new JobHistory();
            Microsoft.SqlServer.Management.Smo.Server serverInstance = new Microsoft.SqlServer.Management.Smo.Server(SMOConnection.ConnectionContext);
            // EnumJobs here only supplies job names; the history itself comes from each job's
            // EnumHistory call below, which runs once per job.
            System.Data.DataTable dataTable1 = serverInstance.JobServer.EnumJobs();
            foreach (DataRow dataRow in dataTable1.Rows)
            {
                foreach (DataColumn column in dataTable1.Columns)
                {
                    if (column.ColumnName == "Name")
                    {
                        // The Name cell selects the SMO Job object, and that object's JobID is
                        // what scopes the history query.
                        Microsoft.SqlServer.Management.Smo.Agent.Job job = serverInstance.JobServer.Jobs[dataRow[column].ToString()];
                        // Setting JobID on the filter scopes EnumHistory to this one job's rows,
                        // outcome rows and step rows alike; no other filter fields are set, so all
                        // recorded runs of the job are returned.
                        JobHistoryFilter jobHistoryFilter = new JobHistoryFilter();
                        jobHistoryFilter.JobID = job.JobID;
                        System.Data.DataTable dataTable2 = job.EnumHistory(jobHistoryFilter);
                        // Each history row becomes one JobHistory. The inner loop visits every
                        // column, and each if picks out one column by its exact name, so a column
                        // missing from the history table leaves its field holding whatever data
                        // already had.
                        foreach (DataRow dataRow1 in dataTable2.Rows)
                        {
                            foreach (DataColumn column1 in dataTable2.Columns)
                            {
                                // Every value is stored as its ToString text: Status gets the
                                // digits of the Agent run status code and LogDate the
                                // culture-formatted RunDate, which is why later sorts on these
                                // fields are text sorts.
                                if (column1.ColumnName == "RunStatus")
                                    data.Status = dataRow1[column1].ToString();
                                if (column1.ColumnName == "RunDate")
                                    data.LogDate = dataRow1[column1].ToString();
                                if (column1.ColumnName == "Message")
                                    data.Message = dataRow1[column1].ToString();
                                // LogType is assigned on every column pass with the same constant,
                                // so it is set for every row.
                                data.LogType = "Job History";
                                // The JobName column fills both LogSource and JobName. JobName is
                                // the field GetjobHistory and GetSubDataTable filter on, so it has
                                // to match the job names EnumJobs reports.
                                if (column1.ColumnName == "JobName")
                                {
                                    data.LogSource = dataRow1[column1].ToString();
                                    data.JobName = dataRow1[column1].ToString();
                                }
                                if (column1.ColumnName == "StepID")
                                    data.StepId = dataRow1[column1].ToString();
                                if (column1.ColumnName == "Server")
                                    data.Server = dataRow1[column1].ToString();
                                if (column1.ColumnName == "StepName")
                                    data.StepName = dataRow1[column1].ToString();
                                // RunDuration comes as an integer packed as HHMMSS, the way SQL
                                // Server Agent records run durations, so its decimal digits are
                                // split by how many there are. Leading zeros are not kept in the
                                // number's text, which is why each digit count needs its own
                                // branch.
                                if (column1.ColumnName == "RunDuration")
                                {
                                    string format = dataRow1[column1].ToString();
                                    // One digit is seconds only: "7" becomes a TimeSpan of 7
                                    // seconds, printed as "00:00:07".
                                    if (format.Length == 1)
                                    {
                                        int int32 = Convert.ToInt32(format);
                                        TimeSpan timeSpan = new TimeSpan(0, 0, int32);
                                        data.Durations = timeSpan.ToString();
                                    }
                                    else if (format.Length == 5)
                                    {
                                        // Five digits are H MM SS: "12345" gives hour 1, minutes
                                        // 23, seconds 45, printed "01:23:45".
                                        int int32_1 = Convert.ToInt32(format.Substring(0, 1));
                                        int int32_2 = Convert.ToInt32(format.Substring(1, 2));
                                        int int32_3 = Convert.ToInt32(format.Substring(3, 2));
                                        TimeSpan timeSpan = new TimeSpan(int32_1, int32_2, int32_3);
                                        data.Durations = timeSpan.ToString();
                                    }
                                    else if (format.Length == 4)
                                    {
                                        // Four digits are MM SS: "1234" gives 12 minutes 34
                                        // seconds, printed "00:12:34".
                                        int int32_1 = Convert.ToInt32(format.Substring(0, 2));
                                        int int32_2 = Convert.ToInt32(format.Substring(2, 2));
                                        TimeSpan timeSpan = new TimeSpan(0, int32_1, int32_2);
                                        data.Durations = timeSpan.ToString();
                                    }
                                    else if (format.Length == 3)
                                    {
                                        // Three digits are M SS: "534" gives 5 minutes 34 seconds,
                                        // printed "00:05:34".
                                        int int32_1 = Convert.ToInt32(format.Substring(0, 1));
                                        int int32_2 = Convert.ToInt32(format.Substring(1, 2));
                                        TimeSpan timeSpan = new TimeSpan(0, int32_1, int32_2);
                                        data.Durations = timeSpan.ToString();
                                    }
                                    else if (format.Length == 2)
                                    {
                                        // Two digits are seconds: "45" gives 45 seconds, printed
                                        // "00:00:45"; Substring(0, 2) is the whole string in this
                                        // branch.
                                        int int32 = Convert.ToInt32(format.Substring(0, 2));
                                        TimeSpan timeSpan = new TimeSpan(0, 0, int32);
                                        data.Durations = timeSpan.ToString();
                                    }
                                }
                                // The remaining columns are copied as text into JobHistory
                                // properties. Column names are matched with exact case as spelled
                                // here, such as "SqlMessageID" and "OperatorNetsent", while the
                                // JobHistory properties use their own spellings.
                                if (column1.ColumnName == "SqlSeverity")
                                    data.SqlSeverity = dataRow1[column1].ToString();
                                if (column1.ColumnName == "SqlMessageID")
                                    data.SqlMessageId = dataRow1[column1].ToString();
                                if (column1.ColumnName == "OperatorEmailed")
                                    data.OperatorEmailed = dataRow1[column1].ToString();
                                if (column1.ColumnName == "OperatorNetsent")
                                    data.OperatorNetSend = dataRow1[column1].ToString();
                                if (column1.ColumnName == "OperatorPaged")
                                    data.OperatorPaged = dataRow1[column1].ToString();
                                if (column1.ColumnName == "RetriesAttempted")
                                    data.RetriesAttempted = dataRow1[column1].ToString();
                                // InstanceID is the value GetSubDataTable later parses with
                                // Convert.ToInt32 to order one job's rows and find the selected
                                // run, so its text must be numeric there.
                                if (column1.ColumnName == "InstanceID")
                                    data.InstanceId = dataRow1[column1].ToString();
                            }
                            // Notifications has no source column and is set to string.Empty before
                            // each copy.
                            data.Notifications = string.Empty;
                            // The copy is taken only after every column of the row has been read,
                            // so each field holds this row's value wherever the column exists.
                            jobHistoryList.Add(new JobHistory()
                            {
                                InstanceId = data.InstanceId,
                                Status = data.Status,
                                LogDate = data.LogDate,
                                Message = data.Message,
                                LogSource = data.LogSource,
                                LogType = data.LogType,
                                StepId = data.StepId,
                                Server = data.Server,
                                JobName = data.JobName,
                                StepName = data.StepName,
                                Notifications = data.Notifications,
                                Durations = data.Durations,
                                SqlSeverity = data.SqlSeverity,
                                SqlMessageId = data.SqlMessageId,
                                OperatorEmailed = data.OperatorEmailed,
                                OperatorNetSend = data.OperatorNetSend,
                                OperatorPaged = data.OperatorPaged,
                                RetriesAttempted = data.RetriesAttempted
                            });
                        }
                    }
                }
            }
            // Entries come grouped by job in EnumJobs order, and within a job in the order
            // EnumHistory returned them; no sorting happens in this method.
            return jobHistoryList;
        }
        /// <summary>Gets the sub data table.</summary>
        /// <param name="errorlog">The errorlog.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="Jobname">The jobname.</param>
        /// <returns>The sub data table.</returns>
		public DataTable GetSubDataTable(ErrorLogs errorlog, string id, string Jobname)
        {
            int num;
            // An empty id yields 0, which means no run is selected and every row of the job is
            // kept. A null id also yields 0, because Convert.ToInt32 returns 0 for a null string;
            // any other non-numeric text throws FormatException before any data is read.
            num = id == string.Empty ? 0 : Convert.ToInt32(id);
            // dataTable1 is filled and returned inside the loop only on the early-return path. On
            // every other path the switch at the end replaces it with a freshly built, named
            // table, including the default branch.
            System.Data.DataTable dataTable1 = new System.Data.DataTable();
            // jobHistoryList1 collects the rows that end up in whichever table is returned, on
            // both the early-return path and the switch path.
            List<JobHistory> jobHistoryList1 = new List<JobHistory>();
            // data is a scratch record: each kept entry is copied field by field into it and then
            // into a new JobHistory, so rows in jobHistoryList1 never share an object with data.
            JobHistory data = new JobHistory();
            // The full history of every job is read again here. errorlog is not a source of rows
            // at all; its members are consulted only later, to choose which columns the returned
            // table has.
            List<JobHistory> jobHistoryList2 = this.GetJobsList();
            // Rows of the named job are ordered by numeric InstanceId and then reversed, so the
            // highest id comes first: ids 3, 4, 5, 6, 7 become 7, 6, 5, 4, 3. An InstanceId that
            // is not numeric makes Convert.ToInt32 throw here, and an unknown job name gives an
            // empty list.
            List<JobHistory> jobHistoryList3 = jobHistoryList2.Where(job => job.JobName == Jobname).OrderBy(job => Convert.ToInt32(job.InstanceId)).Reverse().ToList();
            // The walk runs from highest id to lowest. With no id given every entry is kept; with
            // an id given, entries are kept until the selected one is reached, where the lookahead
            // below decides whether to stop.
            foreach (JobHistory jobHistory in jobHistoryList3)
            {
                // An entry is kept when no id was given or when its id differs from the selected
                // one. The single | evaluates both sides, so Convert.ToInt32 runs on the entry
                // even when num is 0.
                if (num == 0 | num != Convert.ToInt32(jobHistory.InstanceId))
                {
                    data.InstanceId = jobHistory.InstanceId;
                    data.Status = jobHistory.Status;
                    data.LogDate = jobHistory.LogDate;
                    data.LogType = jobHistory.LogType;
                    data.LogSource = jobHistory.LogSource;
                    data.StepId = jobHistory.StepId;
                    data.StepName = jobHistory.StepName;
                    data.JobName = jobHistory.JobName;
                    data.Server = jobHistory.Server;
                    data.Message = jobHistory.Message;
                    data.Durations = jobHistory.Durations;
                    data.Notifications = jobHistory.Notifications;
                    data.SqlMessageId = jobHistory.SqlMessageId;
                    data.SqlSeverity = jobHistory.SqlSeverity;
                    data.OperatorEmailed = jobHistory.OperatorEmailed;
                    data.OperatorNetSend = jobHistory.OperatorNetSend;
                    data.OperatorPaged = jobHistory.OperatorPaged;
                    data.RetriesAttempted = jobHistory.RetriesAttempted;
                    // A new JobHistory is added for every kept entry, so later overwrites of data
                    // do not reach rows already in the list.
                    jobHistoryList1.Add(new JobHistory()
                    {
                        InstanceId = data.InstanceId,
                        Status = data.Status,
                        LogDate = data.LogDate,
                        Message = data.Message,
                        LogSource = data.LogSource,
                        LogType = data.LogType,
                        StepId = data.StepId,
                        Server = data.Server,
                        JobName = data.JobName,
                        StepName = data.StepName,
                        Notifications = data.Notifications,
                        Durations = data.Durations,
                        SqlSeverity = data.SqlSeverity,
                        SqlMessageId = data.SqlMessageId,
                        OperatorEmailed = data.OperatorEmailed,
                        OperatorNetSend = data.OperatorNetSend,
                        OperatorPaged = data.OperatorPaged,
                        RetriesAttempted = data.RetriesAttempted
                    });
                }
                else if (num == Convert.ToInt32(jobHistory.InstanceId))
                {
                    // num1 is the id one below the selected id. Because the list runs from high to
                    // low, that is the id expected at the next position when the runs' ids are
                    // consecutive.
                    int num1 = num - 1;
                    // The selected entry's position is looked up in jobHistoryList3, the
                    // descending list being walked.
                    int index = jobHistoryList3.IndexOf(jobHistory);
                    // When the selected entry is the last in the list, it stands in for its own
                    // successor; the comparison below then fails because its id equals num, not
                    // num minus one.
                    JobHistory jobHistory1 = index + 1 < jobHistoryList3.Count ? jobHistoryList3[index + 1] : jobHistory;
                    // Trace with id "5" and ids 7, 6, 5, 4, 3: 7 and 6 were kept, 5 is the
                    // selected entry, its successor is 4, which equals 5 minus 1, so 4 is added
                    // and the method returns rows 7, 6, 4. The selected entry itself and
                    // everything after 4 are left out.
                    if (num1 == Convert.ToInt32(jobHistory1.InstanceId))
                    {
                        data.InstanceId = jobHistory1.InstanceId;
                        data.Status = jobHistory1.Status;
                        data.LogDate = jobHistory1.LogDate;
                        data.LogType = jobHistory1.LogType;
                        data.LogSource = jobHistory1.LogSource;
                        data.StepId = jobHistory1.StepId;
                        data.StepName = jobHistory1.StepName;
                        data.JobName = jobHistory1.JobName;
                        data.Server = jobHistory1.Server;
                        data.Message = jobHistory1.Message;
                        data.Durations = jobHistory1.Durations;
                        data.Notifications = jobHistory1.Notifications;
                        data.SqlMessageId = jobHistory1.SqlMessageId;
                        data.SqlSeverity = jobHistory1.SqlSeverity;
                        data.OperatorEmailed = jobHistory1.OperatorEmailed;
                        data.OperatorNetSend = jobHistory1.OperatorNetSend;
                        data.OperatorPaged = jobHistory1.OperatorPaged;
                        data.RetriesAttempted = jobHistory1.RetriesAttempted;
                        // The successor becomes the last row before the table is built; no entry
                        // after it in the descending list is visited, because the method returns
                        // right after.
                        jobHistoryList1.Add(new JobHistory()
                        {
                            InstanceId = data.InstanceId,
                            Status = data.Status,
                            LogDate = data.LogDate,
                            Message = data.Message,
                            LogSource = data.LogSource,
                            LogType = data.LogType,
                            StepId = data.StepId,
                            Server = data.Server,
                            JobName = data.JobName,
                            StepName = data.StepName,
                            Notifications = data.Notifications,
                            Durations = data.Durations,
                            SqlSeverity = data.SqlSeverity,
                            SqlMessageId = data.SqlMessageId,
                            OperatorEmailed = data.OperatorEmailed,
                            OperatorNetSend = data.OperatorNetSend,
                            OperatorPaged = data.OperatorPaged,
                            RetriesAttempted = data.RetriesAttempted
                        });
                        // The early-return table has 17 string columns, no InstanceId column and
                        // no table name, unlike every table the switch builds, so a consumer sees
                        // a different shape on this path.
                        DataColumn column1 = new DataColumn("ErrorType", System.Type.GetType("System.String"));
                        DataColumn column2 = new DataColumn("Date", System.Type.GetType("System.String"));
                        DataColumn column3 = new DataColumn("Message", System.Type.GetType("System.String"));
                        DataColumn column4 = new DataColumn("LogType", System.Type.GetType("System.String"));
                        DataColumn column5 = new DataColumn("LogSource", System.Type.GetType("System.String"));
                        DataColumn column6 = new DataColumn("StepId", System.Type.GetType("System.String"));
                        DataColumn column7 = new DataColumn("Server", System.Type.GetType("System.String"));
                        DataColumn column8 = new DataColumn("JobName", System.Type.GetType("System.String"));
                        DataColumn column9 = new DataColumn("StepName", System.Type.GetType("System.String"));
                        DataColumn column10 = new DataColumn("Notifications", System.Type.GetType("System.String"));
                        DataColumn column11 = new DataColumn("Durations", System.Type.GetType("System.String"));
                        DataColumn column12 = new DataColumn("SQL Severity", System.Type.GetType("System.String"));
                        DataColumn column13 = new DataColumn("SQL Message Id", System.Type.GetType("System.String"));
                        DataColumn column14 = new DataColumn("Operator Emailed", System.Type.GetType("System.String"));
                        DataColumn column15 = new DataColumn("Operator Net sent", System.Type.GetType("System.String"));
                        DataColumn column16 = new DataColumn("Operator Paged", System.Type.GetType("System.String"));
                        DataColumn column17 = new DataColumn("Retries Attempted", System.Type.GetType("System.String"));
                        // Columns are added in this order, which fixes the column order a consumer
                        // sees. Each name must match the string used by the row indexers below
                        // exactly, or that assignment throws ArgumentException.
                        dataTable1.Columns.Add(column1);
                        dataTable1.Columns.Add(column2);
                        dataTable1.Columns.Add(column3);
                        dataTable1.Columns.Add(column4);
                        dataTable1.Columns.Add(column5);
                        dataTable1.Columns.Add(column6);
                        dataTable1.Columns.Add(column7);
                        dataTable1.Columns.Add(column8);
                        dataTable1.Columns.Add(column9);
                        dataTable1.Columns.Add(column10);
                        dataTable1.Columns.Add(column11);
                        dataTable1.Columns.Add(column12);
                        dataTable1.Columns.Add(column13);
                        dataTable1.Columns.Add(column14);
                        dataTable1.Columns.Add(column15);
                        dataTable1.Columns.Add(column16);
                        dataTable1.Columns.Add(column17);
                        // Rows keep the order of jobHistoryList1, that is descending InstanceId
                        // with the successor last. The ErrorType column takes the Status text, the
                        // Agent run status digits.
                        foreach (JobHistory jobHistory2 in jobHistoryList1)
                        {
                            DataRow row = dataTable1.NewRow();
                            row["ErrorType"] = jobHistory2.Status;
                            row["Date"] = jobHistory2.LogDate;
                            row["Message"] = jobHistory2.Message;
                            row["LogType"] = jobHistory2.LogType;
                            row["LogSource"] = jobHistory2.LogSource;
                            row["StepId"] = jobHistory2.StepId;
                            row["Server"] = jobHistory2.Server;
                            row["JobName"] = jobHistory2.JobName;
                            row["StepName"] = jobHistory2.StepName;
                            row["Notifications"] = jobHistory2.Notifications;
                            row["Durations"] = jobHistory2.Durations;
                            row["SQL Severity"] = jobHistory2.SqlSeverity;
                            row["SQL Message Id"] = jobHistory2.SqlMessageId;
                            row["Operator Emailed"] = jobHistory2.OperatorEmailed;
                            row["Operator Net sent"] = jobHistory2.OperatorNetSend;
                            row["Operator Paged"] = jobHistory2.OperatorPaged;
                            row["Retries Attempted"] = jobHistory2.RetriesAttempted;
                            dataTable1.Rows.Add(row);
                        }
                        // Returning here skips the flag check entirely, so errorlog is never read
                        // on this path.
                        return dataTable1;
                    }
                    data.InstanceId = jobHistory.InstanceId;
                    data.Status = jobHistory.Status;
                    data.LogDate = jobHistory.LogDate;
                    data.LogType = jobHistory.LogType;
                    data.LogSource = jobHistory.LogSource;
                    data.StepId = jobHistory.StepId;
                    data.StepName = jobHistory.StepName;
                    data.JobName = jobHistory.JobName;
                    data.Server = jobHistory.Server;
                    data.Message = jobHistory.Message;
                    data.Durations = jobHistory.Durations;
                    data.Notifications = jobHistory.Notifications;
                    data.SqlMessageId = jobHistory.SqlMessageId;
                    data.SqlSeverity = jobHistory.SqlSeverity;
                    data.OperatorEmailed = jobHistory.OperatorEmailed;
                    data.OperatorNetSend = jobHistory.OperatorNetSend;
                    data.OperatorPaged = jobHistory.OperatorPaged;
                    data.RetriesAttempted = jobHistory.RetriesAttempted;
                    jobHistoryList1.Add(new JobHistory()
                    {
                        InstanceId = data.InstanceId,
                        Status = data.Status,
                        LogDate = data.LogDate,
                        Message = data.Message,
                        LogSource = data.LogSource,
                        LogType = data.LogType,
                        StepId = data.StepId,
                        Server = data.Server,
                        JobName = data.JobName,
                        StepName = data.StepName,
                        Notifications = data.Notifications,
                        Durations = data.Durations,
                        SqlSeverity = data.SqlSeverity,
                        SqlMessageId = data.SqlMessageId,
                        OperatorEmailed = data.OperatorEmailed,
                        OperatorNetSend = data.OperatorNetSend,
                        OperatorPaged = data.OperatorPaged,
                        RetriesAttempted = data.RetriesAttempted
                    });
                    int count = jobHistoryList1.Count;
                    jobHistoryList1.RemoveAt(count - 1);
                } 
            }
            // The five flags are built as a string of 0 and 1 digits in a fixed order: DatabaseLog
            // set, then non-empty JobhistoryProperties, SQLLogs, SQLAgentLogs and WindowsLogs. The
            // string is later read as a decimal number to pick a table layout.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // DatabaseLog is tested against null while the other four members are tested by Count,
            // so those four lists must be non-null or a NullReferenceException is thrown before
            // any table is built.
            if (errorlog.DatabaseLog != null)
            {
                sb.Append(1);
            }
            else
            {
                sb.Append(0);
            }
            // The second digit is set whenever JobhistoryProperties has entries, even though the
            // rows in the returned table come from the fresh history read, not from that list.
            if (errorlog.JobhistoryProperties.Count != 0)
            {
                sb.Append(1);
            }
            else
            {
                sb.Append(0);
            }
            // With DatabaseLog absent, this digit becomes the hundreds place of the final number.
            if (errorlog.SQLLogs.Count !=0)
            {
                sb.Append(1);
            }
            else
            {
                sb.Append(0);
            }
            // With DatabaseLog absent, this digit becomes the tens place of the final number.
            if (errorlog.SQLAgentLogs.Count != 0)
            {
                sb.Append(1);
            }
            else
            {
                sb.Append(0);
            }
            // This digit is always the units place, whether or not DatabaseLog is set.
            if (errorlog.WindowsLogs.Count != 0)
            {
                sb.Append(1);
            }
            else
            {
                sb.Append(0);
            }

            // jobHistoryList1 is sorted in place by InstanceId using string CompareTo, a
            // culture-aware text comparison. Case 1110 uses this order directly, while every other
            // case orders the rows again with OrderBy and Reverse.
            jobHistoryList1.Sort((job1, job2) => job1.InstanceId.CompareTo(job2.InstanceId));
            // Convert.ToInt32 drops leading zeros, so a missing DatabaseLog removes the first
            // digit: "01000" becomes 1000, while "11000" stays 11000. All zeros give 0, which,
            // like any combination without a case of its own, reaches the default branch.
            int findtable = Convert.ToInt32(sb.ToString());
            // Each case builds a named table whose extra columns follow the flags. The 17
            // job-history columns always come first; Windows-style and mail-style columns are
            // filled with string.Empty, and Source, where present, copies LogSource. Only the
            // columns differ between cases.
            switch (findtable)
            {

                // 1000 is "01000": only job history is present. The table adds just InstanceId
                // after the 17 shared columns, 18 in all.
                case 1000:
                    System.Data.DataTable newdataTable3 = new System.Data.DataTable("JobHistoryLog");
                    System.Data.DataColumn jobhistorylogerroerType = new System.Data.DataColumn("ErrorType", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogdate = new System.Data.DataColumn("Date", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogMessage = new System.Data.DataColumn("Message", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogLogType = new System.Data.DataColumn("LogType", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogLogSource = new System.Data.DataColumn("LogSource", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogstepid = new System.Data.DataColumn("StepId", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogServer = new System.Data.DataColumn("Server", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogJobName = new System.Data.DataColumn("JobName", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogStepsname = new System.Data.DataColumn("StepName", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogNotification = new System.Data.DataColumn("Notifications", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogDurations = new System.Data.DataColumn("Durations", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogSqlSeverity = new System.Data.DataColumn("SQL Severity", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlMessageId = new System.Data.DataColumn("SQL Message Id", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogOperatorEmailed = new System.Data.DataColumn("Operator Emailed", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogOperatorNetSend = new System.Data.DataColumn("Operator Net sent", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogOperatorpaged = new System.Data.DataColumn("Operator Paged", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogRetriesAttempted = new System.Data.DataColumn("Retries Attempted", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogInstanceId = new System.Data.DataColumn("InstanceId", System.Type.GetType("System.String"));

                    newdataTable3.Columns.Add(jobhistorylogerroerType);
                    newdataTable3.Columns.Add(jobhistorylogdate);
                    newdataTable3.Columns.Add(jobhistorylogMessage);
                    newdataTable3.Columns.Add(jobhistorylogLogType);
                    newdataTable3.Columns.Add(jobhistorylogLogSource);
                    newdataTable3.Columns.Add(jobhistorylogstepid);
                    newdataTable3.Columns.Add(jobhistorylogServer);
                    newdataTable3.Columns.Add(jobhistorylogJobName);
                    newdataTable3.Columns.Add(jobhistorylogStepsname);
                    newdataTable3.Columns.Add(jobhistorylogNotification);
                    newdataTable3.Columns.Add(jobhistorylogDurations);
                    newdataTable3.Columns.Add(jobhistorylogSqlSeverity);
                    newdataTable3.Columns.Add(jobhistorylogsqlMessageId);
                    newdataTable3.Columns.Add(jobhistorylogOperatorEmailed);
                    newdataTable3.Columns.Add(jobhistorylogOperatorNetSend);
                    newdataTable3.Columns.Add(jobhistorylogOperatorpaged);
                    newdataTable3.Columns.Add(jobhistorylogRetriesAttempted);
                    newdataTable3.Columns.Add(jobhistorylogInstanceId);

                    // Rows are sorted by InstanceId as text and then reversed, so they run from
                    // the highest string to the lowest; rows with equal ids come out in the
                    // reverse of their order in jobHistoryList1.
                    foreach (JobHistory jobHistory2 in jobHistoryList1.OrderBy(errorlogs => errorlogs.InstanceId).Reverse().ToList())
                    {
                        DataRow jobsubdatatable = newdataTable3.NewRow();
                        // InstanceId is set first here though its column is last; assigning by
                        // column name makes the order of these statements irrelevant.
                        jobsubdatatable["InstanceId"] = jobHistory2.InstanceId;
                        jobsubdatatable["ErrorType"] = jobHistory2.Status;
                        jobsubdatatable["Date"] = jobHistory2.LogDate;
                        jobsubdatatable["Message"] = jobHistory2.Message;
                        jobsubdatatable["LogType"] = jobHistory2.LogType;
                        jobsubdatatable["LogSource"] = jobHistory2.LogSource;
                        jobsubdatatable["StepId"] = jobHistory2.StepId;
                        jobsubdatatable["Server"] = jobHistory2.Server;
                        jobsubdatatable["JobName"] = jobHistory2.JobName;
                        jobsubdatatable["StepName"] = jobHistory2.StepName;
                        jobsubdatatable["Notifications"] = jobHistory2.Notifications;
                        jobsubdatatable["Durations"] = jobHistory2.Durations;
                        jobsubdatatable["SQL Severity"] = jobHistory2.SqlSeverity;
                        jobsubdatatable["SQL Message Id"] = jobHistory2.SqlMessageId;
                        jobsubdatatable["Operator Emailed"] = jobHistory2.OperatorEmailed;
                        jobsubdatatable["Operator Net sent"] = jobHistory2.OperatorNetSend;
                        jobsubdatatable["Operator Paged"] = jobHistory2.OperatorPaged;
                        jobsubdatatable["Retries Attempted"] = jobHistory2.RetriesAttempted;
                        
                        newdataTable3.Rows.Add(jobsubdatatable);   
                    }
                    // The built table replaces dataTable1, which is returned once the switch ends.
                    dataTable1 = newdataTable3;
                    break;
                // 11000 is DatabaseLog plus job history. The LogId, ProcessId, MailItemId,
                // AccountId, LastMofifed and LastMofifiedBy columns are added, giving 24 columns;
                // since every row comes from job history, those six cells are always empty.
                case 11000:

                    System.Data.DataTable newdataTable6 = new DataTable("DatabaseJobHistoryLog");
                    System.Data.DataColumn databasejobhistorylogerrorType = new System.Data.DataColumn("ErrorType", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogdate = new System.Data.DataColumn("Date", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogmessage = new System.Data.DataColumn("Message", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogLogType = new System.Data.DataColumn("LogType", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogLogSource = new System.Data.DataColumn("LogSource", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogstepid = new System.Data.DataColumn("StepId", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogServer = new System.Data.DataColumn("Server", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogJobName = new System.Data.DataColumn("JobName", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogStepName = new System.Data.DataColumn("StepName", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogNotification = new System.Data.DataColumn("Notifications", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogDurations = new System.Data.DataColumn("Durations", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogSql = new System.Data.DataColumn("SQL Severity", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogMessageId = new System.Data.DataColumn("SQL Message Id", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogOperatorEmailed = new System.Data.DataColumn("Operator Emailed", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogOperatorNetSend = new System.Data.DataColumn("Operator Net sent", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogOperatorPaged = new System.Data.DataColumn("Operator Paged", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogRetriesAttempted = new System.Data.DataColumn("Retries Attempted", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogLogid = new System.Data.DataColumn("LogId", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogProcessId = new System.Data.DataColumn("ProcessId", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogMailItemId = new System.Data.DataColumn("MailItemId", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogAccountId = new System.Data.DataColumn("AccountId", System.Type.GetType("System.String"));
                    // The names LastMofifed and LastMofifiedBy are spelled the same in the column
                    // definitions and in the row indexers below; changing one spelling without the
                    // other makes the row fill throw.
                    System.Data.DataColumn databasejobhistorylogLastMofifed = new System.Data.DataColumn("LastMofifed", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogLastMofifiedBy = new System.Data.DataColumn("LastMofifiedBy", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasejobhistorylogsInstanceId = new System.Data.DataColumn("InstanceId", System.Type.GetType("System.String"));

                    newdataTable6.Columns.Add(databasejobhistorylogerrorType);
                    newdataTable6.Columns.Add(databasejobhistorylogdate);
                    newdataTable6.Columns.Add(databasejobhistorylogmessage);
                    newdataTable6.Columns.Add(databasejobhistorylogLogType);
                    newdataTable6.Columns.Add(databasejobhistorylogLogSource);
                    newdataTable6.Columns.Add(databasejobhistorylogstepid);
                    newdataTable6.Columns.Add(databasejobhistorylogServer);
                    newdataTable6.Columns.Add(databasejobhistorylogJobName);
                    newdataTable6.Columns.Add(databasejobhistorylogStepName);
                    newdataTable6.Columns.Add(databasejobhistorylogNotification);
                    newdataTable6.Columns.Add(databasejobhistorylogDurations);
                    newdataTable6.Columns.Add(databasejobhistorylogSql);
                    newdataTable6.Columns.Add(databasejobhistorylogMessageId);
                    newdataTable6.Columns.Add(databasejobhistorylogOperatorEmailed);
                    newdataTable6.Columns.Add(databasejobhistorylogOperatorNetSend);
                    newdataTable6.Columns.Add(databasejobhistorylogOperatorPaged);
                    newdataTable6.Columns.Add(databasejobhistorylogRetriesAttempted);
                    newdataTable6.Columns.Add(databasejobhistorylogLogid);
                    newdataTable6.Columns.Add(databasejobhistorylogProcessId);
                    newdataTable6.Columns.Add(databasejobhistorylogMailItemId);
                    newdataTable6.Columns.Add(databasejobhistorylogAccountId);
                    newdataTable6.Columns.Add(databasejobhistorylogLastMofifed);
                    newdataTable6.Columns.Add(databasejobhistorylogLastMofifiedBy);
                    newdataTable6.Columns.Add(databasejobhistorylogsInstanceId);

                    // Same descending text order by InstanceId as the other cases, computed again
                    // from jobHistoryList1.
                    foreach (JobHistory jobHistory2 in jobHistoryList1.OrderBy(errorlogs => errorlogs.InstanceId).Reverse().ToList())
                    {
                        DataRow jobsubdatatable2 = newdataTable6.NewRow();
                        jobsubdatatable2["ErrorType"] = jobHistory2.Status;
                        jobsubdatatable2["Date"] = jobHistory2.LogDate;
                        jobsubdatatable2["Message"] = jobHistory2.Message;
                        jobsubdatatable2["LogType"] = jobHistory2.LogType;
                        jobsubdatatable2["LogSource"] = jobHistory2.LogSource;
                        jobsubdatatable2["StepId"] = jobHistory2.StepId;
                        jobsubdatatable2["Server"] = jobHistory2.Server;
                        jobsubdatatable2["JobName"] = jobHistory2.JobName;
                        jobsubdatatable2["StepName"] = jobHistory2.StepName;
                        jobsubdatatable2["Notifications"] = jobHistory2.Notifications;
                        jobsubdatatable2["Durations"] = jobHistory2.Durations;
                        jobsubdatatable2["SQL Severity"] = jobHistory2.SqlSeverity;
                        jobsubdatatable2["SQL Message Id"] = jobHistory2.SqlMessageId;
                        jobsubdatatable2["Operator Emailed"] = jobHistory2.OperatorEmailed;
                        jobsubdatatable2["Operator Net sent"] = jobHistory2.OperatorNetSend;
                        jobsubdatatable2["Operator Paged"] = jobHistory2.OperatorPaged;
                        jobsubdatatable2["Retries Attempted"] = jobHistory2.RetriesAttempted;
                        // These six cells have no JobHistory source and hold string.Empty in every
                        // row.
                        jobsubdatatable2["LogId"] = string.Empty;
                        jobsubdatatable2["ProcessId"] = string.Empty;
                        jobsubdatatable2["MailItemId"] = string.Empty;
                        jobsubdatatable2["AccountId"] = string.Empty;
                        jobsubdatatable2["LastMofifed"] = string.Empty;
                        jobsubdatatable2["LastMofifiedBy"] = string.Empty;
                        jobsubdatatable2["InstanceId"] = jobHistory2.InstanceId;
                        newdataTable6.Rows.Add(jobsubdatatable2);
                    }

                    dataTable1 = newdataTable6;
                    break;

                  
                // 1100 is "01100": job history and SQLLogs. Source is added next to InstanceId,
                // giving 19 columns.
                case 1100:

                    DataTable newdataTable5 = new DataTable("SQLLogsJobHistoryLog");
                    System.Data.DataColumn sqlslogjobhistorylogerrorType = new System.Data.DataColumn("ErrorType", System.Type.GetType("System.String"));
                    System.Data.DataColumn sqlslogjobhistorylogdate = new System.Data.DataColumn("Date", System.Type.GetType("System.String"));
                    System.Data.DataColumn sqlslogjobhistorylogMessage = new System.Data.DataColumn("Message", System.Type.GetType("System.String"));
                    System.Data.DataColumn sqlslogjobhistorylogLogType = new System.Data.DataColumn("LogType", System.Type.GetType("System.String"));
                    System.Data.DataColumn sqlslogjobhistorylogLogSource = new System.Data.DataColumn("LogSource", System.Type.GetType("System.String"));
                    System.Data.DataColumn sqlslogjobhistorylogstepid = new System.Data.DataColumn("StepId", System.Type.GetType("System.String"));
                    System.Data.DataColumn sqlslogjobhistorylogServer = new System.Data.DataColumn("Server", System.Type.GetType("System.String"));
                    System.Data.DataColumn sqlslogjobhistorylogJobName = new System.Data.DataColumn("JobName", System.Type.GetType("System.String"));
                    System.Data.DataColumn sqlslogjobhistorylogStepName = new System.Data.DataColumn("StepName", System.Type.GetType("System.String"));
                    System.Data.DataColumn sqlslogjobhistorylogNotifications = new System.Data.DataColumn("Notifications", System.Type.GetType("System.String"));
                    System.Data.DataColumn sqlslogjobhistorylogDurations = new System.Data.DataColumn("Durations", System.Type.GetType("System.String"));
                    System.Data.DataColumn sqlslogjobhistorylogSqlSeverity = new System.Data.DataColumn("SQL Severity", System.Type.GetType("System.String"));
                    System.Data.DataColumn sqlslogjobhistorylogSqlMessageid = new System.Data.DataColumn("SQL Message Id", System.Type.GetType("System.String"));
                    System.Data.DataColumn sqlslogjobhistorylogOperatorEmailed = new System.Data.DataColumn("Operator Emailed", System.Type.GetType("System.String"));
                    System.Data.DataColumn sqlslogjobhistorylogOperatorNetSend = new System.Data.DataColumn("Operator Net sent", System.Type.GetType("System.String"));
                    System.Data.DataColumn sqlslogjobhistorylogOperatorPaged = new System.Data.DataColumn("Operator Paged", System.Type.GetType("System.String"));
                    System.Data.DataColumn sqlslogjobhistorylogRetriesAttempted = new System.Data.DataColumn("Retries Attempted", System.Type.GetType("System.String"));
                    System.Data.DataColumn sqlslogjobhistorylogSource = new System.Data.DataColumn("Source", System.Type.GetType("System.String"));
                    System.Data.DataColumn sqlslogjobhistorylogInstanceId = new System.Data.DataColumn("InstanceId", System.Type.GetType("System.String"));

                    newdataTable5.Columns.Add(sqlslogjobhistorylogerrorType);
                    newdataTable5.Columns.Add(sqlslogjobhistorylogdate);
                    newdataTable5.Columns.Add(sqlslogjobhistorylogMessage);
                    newdataTable5.Columns.Add(sqlslogjobhistorylogLogType);
                    newdataTable5.Columns.Add(sqlslogjobhistorylogLogSource);
                    newdataTable5.Columns.Add(sqlslogjobhistorylogstepid);
                    newdataTable5.Columns.Add(sqlslogjobhistorylogServer);
                    newdataTable5.Columns.Add(sqlslogjobhistorylogJobName);
                    newdataTable5.Columns.Add(sqlslogjobhistorylogStepName);
                    newdataTable5.Columns.Add(sqlslogjobhistorylogNotifications);
                    newdataTable5.Columns.Add(sqlslogjobhistorylogDurations);
                    newdataTable5.Columns.Add(sqlslogjobhistorylogSqlSeverity);
                    newdataTable5.Columns.Add(sqlslogjobhistorylogSqlMessageid);
                    newdataTable5.Columns.Add(sqlslogjobhistorylogOperatorEmailed);
                    newdataTable5.Columns.Add(sqlslogjobhistorylogOperatorNetSend);
                    newdataTable5.Columns.Add(sqlslogjobhistorylogOperatorPaged);
                    newdataTable5.Columns.Add(sqlslogjobhistorylogRetriesAttempted);
                    newdataTable5.Columns.Add(sqlslogjobhistorylogSource);
                    newdataTable5.Columns.Add(sqlslogjobhistorylogInstanceId);

                    foreach (JobHistory jobHistory2 in jobHistoryList1.OrderBy(errorlogs => errorlogs.InstanceId).Reverse().ToList())
                    {
                        DataRow jobsubdatatable2 = newdataTable5.NewRow();
                        jobsubdatatable2["ErrorType"] = jobHistory2.Status;
                        jobsubdatatable2["Date"] = jobHistory2.LogDate;
                        jobsubdatatable2["Message"] = jobHistory2.Message;
                        jobsubdatatable2["LogType"] = jobHistory2.LogType;
                        jobsubdatatable2["LogSource"] = jobHistory2.LogSource;
                        jobsubdatatable2["StepId"] = jobHistory2.StepId;
                        jobsubdatatable2["Server"] = jobHistory2.Server;
                        jobsubdatatable2["JobName"] = jobHistory2.JobName;
                        jobsubdatatable2["StepName"] = jobHistory2.StepName;
                        jobsubdatatable2["Notifications"] = jobHistory2.Notifications;
                        jobsubdatatable2["Durations"] = jobHistory2.Durations;
                        jobsubdatatable2["SQL Severity"] = jobHistory2.SqlSeverity;
                        jobsubdatatable2["SQL Message Id"] = jobHistory2.SqlMessageId;
                        jobsubdatatable2["Operator Emailed"] = jobHistory2.OperatorEmailed;
                        jobsubdatatable2["Operator Net sent"] = jobHistory2.OperatorNetSend;
                        jobsubdatatable2["Operator Paged"] = jobHistory2.OperatorPaged;
                        jobsubdatatable2["Retries Attempted"] = jobHistory2.RetriesAttempted;
                        // Source repeats LogSource, so it holds the job name just as LogSource
                        // does.
                        jobsubdatatable2["Source"] = jobHistory2.LogSource;
                        jobsubdatatable2["InstanceId"] = jobHistory2.InstanceId;
                        newdataTable5.Rows.Add(jobsubdatatable2);
                    }

                    dataTable1 = newdataTable5;
                    break;

                // 1010 is "01010": job history and SQLAgentLogs. Its 18 columns are the same as
                // case 1000's; only the table name differs.
                case 1010:

                    DataTable newdataTable1 = new DataTable("JobHistoryLogSQLAgentLog");
                    System.Data.DataColumn jobhistorylogsqlagengerrorType = new System.Data.DataColumn("ErrorType", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentdate = new System.Data.DataColumn("Date", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentmessage = new System.Data.DataColumn("Message", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentLogType = new System.Data.DataColumn("LogType", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentLogSource = new System.Data.DataColumn("LogSource", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentstepid = new System.Data.DataColumn("StepId", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentServer = new System.Data.DataColumn("Server", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentJobName = new System.Data.DataColumn("JobName", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentsStepName = new System.Data.DataColumn("StepName", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentNotification = new System.Data.DataColumn("Notifications", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagenDurations = new System.Data.DataColumn("Durations", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagenSqlSeevrity = new System.Data.DataColumn("SQL Severity", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentSqlMessageId = new System.Data.DataColumn("SQL Message Id", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentOperatorEmailed = new System.Data.DataColumn("Operator Emailed", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentOperatorNetsent = new System.Data.DataColumn("Operator Net sent", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentOperatorPaged = new System.Data.DataColumn("Operator Paged", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagenRetriesAttempted = new System.Data.DataColumn("Retries Attempted", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlInstanceid = new System.Data.DataColumn("InstanceId", System.Type.GetType("System.String"));

                    newdataTable1.Columns.Add(jobhistorylogsqlagengerrorType);
                    newdataTable1.Columns.Add(jobhistorylogsqlagentdate);
                    newdataTable1.Columns.Add(jobhistorylogsqlagentmessage);
                    newdataTable1.Columns.Add(jobhistorylogsqlagentLogType);
                    newdataTable1.Columns.Add(jobhistorylogsqlagentLogSource);
                    newdataTable1.Columns.Add(jobhistorylogsqlagentstepid);
                    newdataTable1.Columns.Add(jobhistorylogsqlagentServer);
                    newdataTable1.Columns.Add(jobhistorylogsqlagentJobName);
                    newdataTable1.Columns.Add(jobhistorylogsqlagentsStepName);
                    newdataTable1.Columns.Add(jobhistorylogsqlagentNotification);
                    newdataTable1.Columns.Add(jobhistorylogsqlagenDurations);
                    newdataTable1.Columns.Add(jobhistorylogsqlagenSqlSeevrity);
                    newdataTable1.Columns.Add(jobhistorylogsqlagentSqlMessageId);
                    newdataTable1.Columns.Add(jobhistorylogsqlagentOperatorEmailed);
                    newdataTable1.Columns.Add(jobhistorylogsqlagentOperatorNetsent);
                    newdataTable1.Columns.Add(jobhistorylogsqlagentOperatorPaged);
                    newdataTable1.Columns.Add(jobhistorylogsqlagenRetriesAttempted);
                    newdataTable1.Columns.Add(jobhistorylogsqlInstanceid);

                    foreach (JobHistory jobHistory2 in jobHistoryList1.OrderBy(errorlogs => errorlogs.InstanceId).Reverse().ToList())
                    {
                        DataRow jobsubdatatable2 = newdataTable1.NewRow();
                        jobsubdatatable2["ErrorType"] = jobHistory2.Status;
                        jobsubdatatable2["Date"] = jobHistory2.LogDate;
                        jobsubdatatable2["Message"] = jobHistory2.Message;
                        jobsubdatatable2["LogType"] = jobHistory2.LogType;
                        jobsubdatatable2["LogSource"] = jobHistory2.LogSource;
                        jobsubdatatable2["StepId"] = jobHistory2.StepId;
                        jobsubdatatable2["Server"] = jobHistory2.Server;
                        jobsubdatatable2["JobName"] = jobHistory2.JobName;
                        jobsubdatatable2["StepName"] = jobHistory2.StepName;
                        jobsubdatatable2["Notifications"] = jobHistory2.Notifications;
                        jobsubdatatable2["Durations"] = jobHistory2.Durations;
                        jobsubdatatable2["SQL Severity"] = jobHistory2.SqlSeverity;
                        jobsubdatatable2["SQL Message Id"] = jobHistory2.SqlMessageId;
                        jobsubdatatable2["Operator Emailed"] = jobHistory2.OperatorEmailed;
                        jobsubdatatable2["Operator Net sent"] = jobHistory2.OperatorNetSend;
                        jobsubdatatable2["Operator Paged"] = jobHistory2.OperatorPaged;
                        jobsubdatatable2["Retries Attempted"] = jobHistory2.RetriesAttempted;
                        jobsubdatatable2["InstanceId"] = jobHistory2.InstanceId;
                        newdataTable1.Rows.Add(jobsubdatatable2);
                    }
                    dataTable1 = newdataTable1;
                    break;

                // 1001 is "01001": job history and WindowsLogs. Category, Event, User and Computer
                // are added with no Source column, giving 22 columns.
                case 1001:
                    System.Data.DataTable newdataTable2 = new DataTable("JobHistoryLogWindowsNTLog");
                    System.Data.DataColumn jobhistorylogwindowserrorType = new System.Data.DataColumn("ErrorType", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowsdate = new System.Data.DataColumn("Date", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowsmessage = new System.Data.DataColumn("Message", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowslogtype = new System.Data.DataColumn("LogType", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowslogsource = new System.Data.DataColumn("LogSource", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowsstepid = new System.Data.DataColumn("StepId", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowsServer = new System.Data.DataColumn("Server", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowsjobname = new System.Data.DataColumn("JobName", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowsstepname = new System.Data.DataColumn("StepName", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowsnotification = new System.Data.DataColumn("Notifications", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowsdurations = new System.Data.DataColumn("Durations", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowssqlseverity = new System.Data.DataColumn("SQL Severity", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowsmessageid = new System.Data.DataColumn("SQL Message Id", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogWindowsoperatorEmailed = new System.Data.DataColumn("Operator Emailed", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowsoperatornetsend = new System.Data.DataColumn("Operator Net sent", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowsoperatorpaged = new System.Data.DataColumn("Operator Paged", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowsretriesattempted = new System.Data.DataColumn("Retries Attempted", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowsCategory = new System.Data.DataColumn("Category", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowsEvent = new System.Data.DataColumn("Event", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowsUser = new System.Data.DataColumn("User", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowsComputer = new System.Data.DataColumn("Computer", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogwindowsInstanceId = new System.Data.DataColumn("InstanceId", System.Type.GetType("System.String"));

                    newdataTable2.Columns.Add(jobhistorylogwindowserrorType);
                    newdataTable2.Columns.Add(jobhistorylogwindowsdate);
                    newdataTable2.Columns.Add(jobhistorylogwindowsmessage);
                    newdataTable2.Columns.Add(jobhistorylogwindowslogtype);
                    newdataTable2.Columns.Add(jobhistorylogwindowslogsource);
                    newdataTable2.Columns.Add(jobhistorylogwindowsstepid);
                    newdataTable2.Columns.Add(jobhistorylogwindowsServer);
                    newdataTable2.Columns.Add(jobhistorylogwindowsjobname);
                    newdataTable2.Columns.Add(jobhistorylogwindowsstepname);
                    newdataTable2.Columns.Add(jobhistorylogwindowsnotification);
                    newdataTable2.Columns.Add(jobhistorylogwindowsdurations);
                    newdataTable2.Columns.Add(jobhistorylogwindowssqlseverity);
                    newdataTable2.Columns.Add(jobhistorylogwindowsmessageid);
                    newdataTable2.Columns.Add(jobhistorylogWindowsoperatorEmailed);
                    newdataTable2.Columns.Add(jobhistorylogwindowsoperatornetsend);
                    newdataTable2.Columns.Add(jobhistorylogwindowsoperatorpaged);
                    newdataTable2.Columns.Add(jobhistorylogwindowsretriesattempted);
                    newdataTable2.Columns.Add(jobhistorylogwindowsCategory);
                    newdataTable2.Columns.Add(jobhistorylogwindowsEvent);
                    newdataTable2.Columns.Add(jobhistorylogwindowsUser);
                    newdataTable2.Columns.Add(jobhistorylogwindowsComputer);
                    newdataTable2.Columns.Add(jobhistorylogwindowsInstanceId);
                    foreach (JobHistory jobHistory2 in jobHistoryList1.OrderBy(errorlogs => errorlogs.InstanceId).Reverse().ToList())
                    {
                        DataRow jobsubdatatable2 = newdataTable2.NewRow();
                        jobsubdatatable2["ErrorType"] = jobHistory2.Status;
                        jobsubdatatable2["Date"] = jobHistory2.LogDate;
                        jobsubdatatable2["Message"] = jobHistory2.Message;
                        jobsubdatatable2["LogType"] = jobHistory2.LogType;
                        jobsubdatatable2["LogSource"] = jobHistory2.LogSource;
                        jobsubdatatable2["StepId"] = jobHistory2.StepId;
                        jobsubdatatable2["Server"] = jobHistory2.Server;
                        jobsubdatatable2["JobName"] = jobHistory2.JobName;
                        jobsubdatatable2["StepName"] = jobHistory2.StepName;
                        jobsubdatatable2["Notifications"] = jobHistory2.Notifications;
                        jobsubdatatable2["Durations"] = jobHistory2.Durations;
                        jobsubdatatable2["SQL Severity"] = jobHistory2.SqlSeverity;
                        jobsubdatatable2["SQL Message Id"] = jobHistory2.SqlMessageId;
                        jobsubdatatable2["Operator Emailed"] = jobHistory2.OperatorEmailed;
                        jobsubdatatable2["Operator Net sent"] = jobHistory2.OperatorNetSend;
                        jobsubdatatable2["Operator Paged"] = jobHistory2.OperatorPaged;
                        jobsubdatatable2["Retries Attempted"] = jobHistory2.RetriesAttempted;
                        // The four Windows-style cells have no counterpart in JobHistory, so every
                        // row carries empty strings in them.
                        jobsubdatatable2["Category"] = string.Empty;
                        jobsubdatatable2["Event"] = string.Empty;
                        jobsubdatatable2["User"] = string.Empty;
                        jobsubdatatable2["Computer"] = string.Empty;
                        jobsubdatatable2["InstanceId"] = jobHistory2.InstanceId;
                        newdataTable2.Rows.Add(jobsubdatatable2);
                    }
                    dataTable1 = newdataTable2;
                    break;
                
                // 11100 is DatabaseLog, job history and SQLLogs. Both the six mail-style columns
                // and Source are added, with Source after the mail-style ones, for 25 columns in
                // all.
                case 11100:

                    DataTable newdataTable7 = new DataTable("DatabaseMail Log JobHistoryLog SQL Logs");

                    System.Data.DataColumn databasemaillogerrorType = new System.Data.DataColumn("ErrorType", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogdate = new System.Data.DataColumn("Date", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogmessage = new System.Data.DataColumn("Message", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogLogType = new System.Data.DataColumn("LogType", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogLogSource = new System.Data.DataColumn("LogSource", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogstepid = new System.Data.DataColumn("StepId", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogServer = new System.Data.DataColumn("Server", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogJobName = new System.Data.DataColumn("JobName", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogStepName = new System.Data.DataColumn("StepName", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogNotifications = new System.Data.DataColumn("Notifications", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogDurations = new System.Data.DataColumn("Durations", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogSqlSeverity = new System.Data.DataColumn("SQL Severity", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogSqlMessageid = new System.Data.DataColumn("SQL Message Id", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogOperatorEmailed = new System.Data.DataColumn("Operator Emailed", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogOperatorNetSend = new System.Data.DataColumn("Operator Net sent", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogOperatorPaged = new System.Data.DataColumn("Operator Paged", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogRetriesAttempted = new System.Data.DataColumn("Retries Attempted", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogLogId = new System.Data.DataColumn("LogId", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogProcessid = new System.Data.DataColumn("ProcessId", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogMailItemId = new System.Data.DataColumn("MailItemId", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogAccountId = new System.Data.DataColumn("AccountId", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogLastModified = new System.Data.DataColumn("LastMofifed", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogLastModifiedBy = new System.Data.DataColumn("LastMofifiedBy", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogSource = new System.Data.DataColumn("Source", System.Type.GetType("System.String"));
                    System.Data.DataColumn databasemaillogInstanceId = new System.Data.DataColumn("InstanceId", System.Type.GetType("System.String"));

                    newdataTable7.Columns.Add(databasemaillogerrorType);
                    newdataTable7.Columns.Add(databasemaillogdate);
                    newdataTable7.Columns.Add(databasemaillogmessage);
                    newdataTable7.Columns.Add(databasemaillogLogType);
                    newdataTable7.Columns.Add(databasemaillogLogSource);
                    newdataTable7.Columns.Add(databasemaillogstepid);
                    newdataTable7.Columns.Add(databasemaillogServer);
                    newdataTable7.Columns.Add(databasemaillogJobName);
                    newdataTable7.Columns.Add(databasemaillogStepName);
                    newdataTable7.Columns.Add(databasemaillogNotifications);
                    newdataTable7.Columns.Add(databasemaillogDurations);
                    newdataTable7.Columns.Add(databasemaillogSqlSeverity);
                    newdataTable7.Columns.Add(databasemaillogSqlMessageid);
                    newdataTable7.Columns.Add(databasemaillogOperatorEmailed);
                    newdataTable7.Columns.Add(databasemaillogOperatorNetSend);
                    newdataTable7.Columns.Add(databasemaillogOperatorPaged);
                    newdataTable7.Columns.Add(databasemaillogRetriesAttempted);
                    newdataTable7.Columns.Add(databasemaillogLogId);
                    newdataTable7.Columns.Add(databasemaillogProcessid);
                    newdataTable7.Columns.Add(databasemaillogMailItemId);
                    newdataTable7.Columns.Add(databasemaillogAccountId);
                    newdataTable7.Columns.Add(databasemaillogLastModified);
                    newdataTable7.Columns.Add(databasemaillogLastModifiedBy);
                    newdataTable7.Columns.Add(databasemaillogSource);
                    newdataTable7.Columns.Add(databasemaillogInstanceId);

                    foreach (JobHistory jobHistory2 in jobHistoryList1.OrderBy(errorlogs => errorlogs.InstanceId).Reverse().ToList())
                    {
                        DataRow jobsubdatatable2 = newdataTable7.NewRow();
                        jobsubdatatable2["ErrorType"] = jobHistory2.Status;
                        jobsubdatatable2["Date"] = jobHistory2.LogDate;
                        jobsubdatatable2["Message"] = jobHistory2.Message;
                        jobsubdatatable2["LogType"] = jobHistory2.LogType;
                        jobsubdatatable2["LogSource"] = jobHistory2.LogSource;
                        jobsubdatatable2["StepId"] = jobHistory2.StepId;
                        jobsubdatatable2["Server"] = jobHistory2.Server;
                        jobsubdatatable2["JobName"] = jobHistory2.JobName;
                        jobsubdatatable2["StepName"] = jobHistory2.StepName;
                        jobsubdatatable2["Notifications"] = jobHistory2.Notifications;
                        jobsubdatatable2["Durations"] = jobHistory2.Durations;
                        jobsubdatatable2["SQL Severity"] = jobHistory2.SqlSeverity;
                        jobsubdatatable2["SQL Message Id"] = jobHistory2.SqlMessageId;
                        jobsubdatatable2["Operator Emailed"] = jobHistory2.OperatorEmailed;
                        jobsubdatatable2["Operator Net sent"] = jobHistory2.OperatorNetSend;
                        jobsubdatatable2["Operator Paged"] = jobHistory2.OperatorPaged;
                        jobsubdatatable2["Retries Attempted"] = jobHistory2.RetriesAttempted;
                        jobsubdatatable2["LogId"] = string.Empty;
                        jobsubdatatable2["ProcessId"] = string.Empty;
                        jobsubdatatable2["MailItemId"] = string.Empty;
                        jobsubdatatable2["AccountId"] = string.Empty;
                        jobsubdatatable2["LastMofifed"] = string.Empty;
                        jobsubdatatable2["LastMofifiedBy"] = string.Empty;
                        jobsubdatatable2["Source"] = jobHistory2.LogSource;
                        jobsubdatatable2["InstanceId"] = jobHistory2.InstanceId;
                        newdataTable7.Rows.Add(jobsubdatatable2);
                    }
                    dataTable1 = newdataTable7;
                    break;
                // 1110 is "01110": job history, SQLLogs and SQLAgentLogs, with Source and
                // InstanceId added; the columns match case 1100's.
                case 1110:

                    DataTable newdataTable4 = new DataTable("JobHistoryLog SQLLogs SQLAgentLogs");

                    System.Data.DataColumn historylogsqllogagentlogerrorType = new System.Data.DataColumn("ErrorType", System.Type.GetType("System.String"));
                    System.Data.DataColumn historylogsqllogagentlogdate = new System.Data.DataColumn("Date", System.Type.GetType("System.String"));
                    System.Data.DataColumn historylogsqllogagentlogmessage = new System.Data.DataColumn("Message", System.Type.GetType("System.String"));
                    System.Data.DataColumn historylogsqllogagentlogLogType = new System.Data.DataColumn("LogType", System.Type.GetType("System.String"));
                    System.Data.DataColumn historylogsqllogagentlogLogSource = new System.Data.DataColumn("LogSource", System.Type.GetType("System.String"));
                    System.Data.DataColumn historylogsqllogagentlogstepid = new System.Data.DataColumn("StepId", System.Type.GetType("System.String"));
                    System.Data.DataColumn historylogsqllogagentlogServer = new System.Data.DataColumn("Server", System.Type.GetType("System.String"));
                    System.Data.DataColumn historylogsqllogagentlogJobName = new System.Data.DataColumn("JobName", System.Type.GetType("System.String"));
                    System.Data.DataColumn historylogsqllogagentlogStepname = new System.Data.DataColumn("StepName", System.Type.GetType("System.String"));
                    System.Data.DataColumn historylogsqllogagentlogNotifications = new System.Data.DataColumn("Notifications", System.Type.GetType("System.String"));
                    System.Data.DataColumn historylogsqllogagentlogDurations = new System.Data.DataColumn("Durations", System.Type.GetType("System.String"));
                    System.Data.DataColumn histotylogsqllogagentlogSqlSeverity = new System.Data.DataColumn("SQL Severity", System.Type.GetType("System.String"));
                    System.Data.DataColumn historylogsqllogagentlogSqlMessageID = new System.Data.DataColumn("SQL Message Id", System.Type.GetType("System.String"));
                    System.Data.DataColumn historylogsqllogagentlogOperatorEmailed = new System.Data.DataColumn("Operator Emailed", System.Type.GetType("System.String"));
                    System.Data.DataColumn historylogsqllogagentlogOperatorNetSend = new System.Data.DataColumn("Operator Net sent", System.Type.GetType("System.String"));
                    System.Data.DataColumn historylogsqllogagentlogOperatorPaged = new System.Data.DataColumn("Operator Paged", System.Type.GetType("System.String"));
                    System.Data.DataColumn historylogsqllogagentlogRetriesAttempted = new System.Data.DataColumn("Retries Attempted", System.Type.GetType("System.String"));
                    System.Data.DataColumn historylogsqllogagentlogSource = new System.Data.DataColumn("Source", System.Type.GetType("System.String"));
                    System.Data.DataColumn historylogsqllogagentlogInstanceId = new System.Data.DataColumn("InstanceId", System.Type.GetType("System.String"));

                    newdataTable4.Columns.Add(historylogsqllogagentlogerrorType);
                    newdataTable4.Columns.Add(historylogsqllogagentlogdate);
                    newdataTable4.Columns.Add(historylogsqllogagentlogmessage);
                    newdataTable4.Columns.Add(historylogsqllogagentlogLogType);
                    newdataTable4.Columns.Add(historylogsqllogagentlogLogSource);
                    newdataTable4.Columns.Add(historylogsqllogagentlogstepid);
                    newdataTable4.Columns.Add(historylogsqllogagentlogServer);
                    newdataTable4.Columns.Add(historylogsqllogagentlogJobName);
                    newdataTable4.Columns.Add(historylogsqllogagentlogStepname);
                    newdataTable4.Columns.Add(historylogsqllogagentlogNotifications);
                    newdataTable4.Columns.Add(historylogsqllogagentlogDurations);
                    newdataTable4.Columns.Add(histotylogsqllogagentlogSqlSeverity);
                    newdataTable4.Columns.Add(historylogsqllogagentlogSqlMessageID);
                    newdataTable4.Columns.Add(historylogsqllogagentlogOperatorEmailed);
                    newdataTable4.Columns.Add(historylogsqllogagentlogOperatorNetSend);
                    newdataTable4.Columns.Add(historylogsqllogagentlogOperatorPaged);
                    newdataTable4.Columns.Add(historylogsqllogagentlogRetriesAttempted);
                    newdataTable4.Columns.Add(historylogsqllogagentlogSource);
                    newdataTable4.Columns.Add(historylogsqllogagentlogInstanceId);

                    // Unlike the other cases, this loop walks jobHistoryList1 as left by the
                    // in-place Sort, so rows come out in ascending InstanceId text order instead
                    // of descending.
                    foreach (JobHistory jobHistory in jobHistoryList1)
                    {
                        DataRow jobsubdatatable1 = newdataTable4.NewRow();
                        jobsubdatatable1["ErrorType"] = jobHistory.Status;
                        jobsubdatatable1["Date"] = jobHistory.LogDate;
                        jobsubdatatable1["Message"] = jobHistory.Message;
                        jobsubdatatable1["LogType"] = jobHistory.LogType;
                        jobsubdatatable1["LogSource"] = jobHistory.LogSource;
                        jobsubdatatable1["StepId"] = jobHistory.StepId;
                        jobsubdatatable1["Server"] = jobHistory.Server;
                        jobsubdatatable1["JobName"] = jobHistory.JobName;
                        jobsubdatatable1["StepName"] = jobHistory.StepName;
                        jobsubdatatable1["Notifications"] = jobHistory.Notifications;
                        jobsubdatatable1["Durations"] = jobHistory.Durations;
                        jobsubdatatable1["SQL Severity"] = jobHistory.SqlSeverity;
                        jobsubdatatable1["SQL Message Id"] = jobHistory.SqlMessageId;
                        jobsubdatatable1["Operator Emailed"] = jobHistory.OperatorEmailed;
                        jobsubdatatable1["Operator Net sent"] = jobHistory.OperatorNetSend;
                        jobsubdatatable1["Operator Paged"] = jobHistory.OperatorPaged;
                        jobsubdatatable1["Retries Attempted"] = jobHistory.RetriesAttempted;
                        jobsubdatatable1["Source"] = jobHistory.LogSource;
                        jobsubdatatable1["InstanceId"] = jobHistory.InstanceId;
                        newdataTable4.Rows.Add(jobsubdatatable1);
                    }
                    dataTable1 = newdataTable4;
                    break;
                // 1101 is "01101": job history, SQLLogs and WindowsLogs. Source and the four
                // Windows-style columns are added, 23 columns in all.
                case 1101:
                    DataTable newdataTable8 = new DataTable("JobHistoryLog SQLLogs WindowsLogs");

                    System.Data.DataColumn JobHistorylogSqllogwindowsLogerrorType = new System.Data.DataColumn("ErrorType", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogdate = new System.Data.DataColumn("Date", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogmessage = new System.Data.DataColumn("Message", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogLogType = new System.Data.DataColumn("LogType", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindosLogSource = new System.Data.DataColumn("LogSource", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogstepid = new System.Data.DataColumn("StepId", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogServer = new System.Data.DataColumn("Server", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogJobName = new System.Data.DataColumn("JobName", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogStepName = new System.Data.DataColumn("StepName", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogNotifications = new System.Data.DataColumn("Notifications", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogDurations = new System.Data.DataColumn("Durations", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogSqlSeverity = new System.Data.DataColumn("SQL Severity", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogSqlMessageid = new System.Data.DataColumn("SQL Message Id", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogOperatorEmailed = new System.Data.DataColumn("Operator Emailed", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogOperatorNetSend = new System.Data.DataColumn("Operator Net sent", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogOperatorPaged = new System.Data.DataColumn("Operator Paged", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogRetriesAttempted = new System.Data.DataColumn("Retries Attempted", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogSource = new System.Data.DataColumn("Source", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogCategory = new System.Data.DataColumn("Category", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogEvent = new System.Data.DataColumn("Event", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogUser = new System.Data.DataColumn("User", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogComputer = new System.Data.DataColumn("Computer", System.Type.GetType("System.String"));
                    System.Data.DataColumn JobHistorylogSqllogwindowsLogInstanceId = new System.Data.DataColumn("InstanceId", System.Type.GetType("System.String"));

                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogerrorType);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogdate);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogmessage);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogLogType);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindosLogSource);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogstepid);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogServer);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogJobName);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogStepName);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogNotifications);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogDurations);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogSqlSeverity);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogSqlMessageid);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogOperatorEmailed);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogOperatorNetSend);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogOperatorPaged);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogRetriesAttempted);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogSource);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogCategory);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogEvent);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogUser);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogComputer);
                    newdataTable8.Columns.Add(JobHistorylogSqllogwindowsLogInstanceId);

                    foreach (JobHistory jobHistory2 in jobHistoryList1.OrderBy(errorlogs => errorlogs.InstanceId).Reverse().ToList())
                    {
                        DataRow jobsubdatatable2 = newdataTable8.NewRow();
                        jobsubdatatable2["ErrorType"] = jobHistory2.Status;
                        jobsubdatatable2["Date"] = jobHistory2.LogDate;
                        jobsubdatatable2["Message"] = jobHistory2.Message;
                        jobsubdatatable2["LogType"] = jobHistory2.LogType;
                        jobsubdatatable2["LogSource"] = jobHistory2.LogSource;
                        jobsubdatatable2["StepId"] = jobHistory2.StepId;
                        jobsubdatatable2["Server"] = jobHistory2.Server;
                        jobsubdatatable2["JobName"] = jobHistory2.JobName;
                        jobsubdatatable2["StepName"] = jobHistory2.StepName;
                        jobsubdatatable2["Notifications"] = jobHistory2.Notifications;
                        jobsubdatatable2["Durations"] = jobHistory2.Durations;
                        jobsubdatatable2["SQL Severity"] = jobHistory2.SqlSeverity;
                        jobsubdatatable2["SQL Message Id"] = jobHistory2.SqlMessageId;
                        jobsubdatatable2["Operator Emailed"] = jobHistory2.OperatorEmailed;
                        jobsubdatatable2["Operator Net sent"] = jobHistory2.OperatorNetSend;
                        jobsubdatatable2["Operator Paged"] = jobHistory2.OperatorPaged;
                        jobsubdatatable2["Retries Attempted"] = jobHistory2.RetriesAttempted;

                        jobsubdatatable2["Source"] = jobHistory2.LogSource;
                        jobsubdatatable2["Category"] = string.Empty;
                        jobsubdatatable2["Event"] = string.Empty;
                        jobsubdatatable2["User"] = string.Empty;
                        jobsubdatatable2["Computer"] = string.Empty;
                        jobsubdatatable2["InstanceId"] = jobHistory2.InstanceId;
                        newdataTable8.Rows.Add(jobsubdatatable2);
                    }
                    dataTable1 = newdataTable8;
                    break;
                // 1011 is "01011": job history, SQLAgentLogs and WindowsLogs. Its columns are the
                // same as case 1101's; only the table name differs.
                case 1011:
                    System.Data.DataTable newdataTable = new DataTable("JobHistoryLog SQLAgentLogs WindowsNTLogs");
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNterrorType = new System.Data.DataColumn("ErrorType", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqllogagentlogWindowsNtdate = new System.Data.DataColumn("Date", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNtmessage = new System.Data.DataColumn("Message", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNtLogType = new System.Data.DataColumn("LogType", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNtLogSource = new System.Data.DataColumn("LogSource", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNtstepid = new System.Data.DataColumn("StepId", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNtServer = new System.Data.DataColumn("Server", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNtJobname = new System.Data.DataColumn("JobName", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNtsStepName = new System.Data.DataColumn("StepName", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNtNotification = new System.Data.DataColumn("Notifications", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNtDurations = new System.Data.DataColumn("Durations", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindosNtSqlSeverity = new System.Data.DataColumn("SQL Severity", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNtSqlMessageId = new System.Data.DataColumn("SQL Message Id", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNtOperatorEmailed = new System.Data.DataColumn("Operator Emailed", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNtOperatorNetSend = new System.Data.DataColumn("Operator Net sent", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNtOperatorPaged = new System.Data.DataColumn("Operator Paged", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNtRetriesAttempted = new System.Data.DataColumn("Retries Attempted", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindosNtSource = new System.Data.DataColumn("Source", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindosNtCategory = new System.Data.DataColumn("Category", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNtEvent = new System.Data.DataColumn("Event", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNtFUser = new System.Data.DataColumn("User", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNtComputer = new System.Data.DataColumn("Computer", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobhistorylogsqlagentlogWindowsNTInstanceId = new System.Data.DataColumn("InstanceId", System.Type.GetType("System.String"));

                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNterrorType);
                    newdataTable.Columns.Add(jobhistorylogsqllogagentlogWindowsNtdate);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNtmessage);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNtLogType);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNtLogSource);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNtstepid);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNtServer);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNtJobname);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNtsStepName);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNtNotification);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNtDurations);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindosNtSqlSeverity);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNtSqlMessageId);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNtOperatorEmailed);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNtOperatorNetSend);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNtOperatorPaged);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNtRetriesAttempted);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindosNtSource);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindosNtCategory);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNtEvent);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNtFUser);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNtComputer);
                    newdataTable.Columns.Add(jobhistorylogsqlagentlogWindowsNTInstanceId);
                    foreach (JobHistory jobHistory2 in jobHistoryList1.OrderBy(errorlogs => errorlogs.InstanceId).Reverse().ToList())
                    {
                        DataRow jobsubdatatable2 = newdataTable.NewRow();
                        jobsubdatatable2["ErrorType"] = jobHistory2.Status;
                        jobsubdatatable2["Date"] = jobHistory2.LogDate;
                        jobsubdatatable2["Message"] = jobHistory2.Message;
                        jobsubdatatable2["LogType"] = jobHistory2.LogType;
                        jobsubdatatable2["LogSource"] = jobHistory2.LogSource;
                        jobsubdatatable2["StepId"] = jobHistory2.StepId;
                        jobsubdatatable2["Server"] = jobHistory2.Server;
                        jobsubdatatable2["JobName"] = jobHistory2.JobName;
                        jobsubdatatable2["StepName"] = jobHistory2.StepName;
                        jobsubdatatable2["Notifications"] = jobHistory2.Notifications;
                        jobsubdatatable2["Durations"] = jobHistory2.Durations;
                        jobsubdatatable2["SQL Severity"] = jobHistory2.SqlSeverity;
                        jobsubdatatable2["SQL Message Id"] = jobHistory2.SqlMessageId;
                        jobsubdatatable2["Operator Emailed"] = jobHistory2.OperatorEmailed;
                        jobsubdatatable2["Operator Net sent"] = jobHistory2.OperatorNetSend;
                        jobsubdatatable2["Operator Paged"] = jobHistory2.OperatorPaged;
                        jobsubdatatable2["Retries Attempted"] = jobHistory2.RetriesAttempted;
                        jobsubdatatable2["Source"] = jobHistory2.LogSource;
                        jobsubdatatable2["Category"] = string.Empty;
                        jobsubdatatable2["Event"] = string.Empty;
                        jobsubdatatable2["User"] = string.Empty;
                        jobsubdatatable2["Computer"] = string.Empty;
                        jobsubdatatable2["InstanceId"] = jobHistory2.InstanceId;
                        newdataTable.Rows.Add(jobsubdatatable2);
                    }
                    dataTable1 = newdataTable;
                    break;
                // 11110 is every flag but WindowsLogs. Source and the six mail-style columns are
                // added, 25 columns, the same set as case 11100 but with Source placed before the
                // mail-style columns.
                case 11110:
                    DataTable newdataTable9 = new DataTable("DatabaseLogs JobHistoryLogs SQLLogs,AgentLogs");

                    System.Data.DataColumn databaseallsqllogagentlogerrorType = new System.Data.DataColumn("ErrorType", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogdate = new System.Data.DataColumn("Date", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogmessage = new System.Data.DataColumn("Message", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogLogType = new System.Data.DataColumn("LogType", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogLogSource = new System.Data.DataColumn("LogSource", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogstepid = new System.Data.DataColumn("StepId", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogServer = new System.Data.DataColumn("Server", System.Type.GetType("System.String"));
                    // The variable is named databaseallsqllogagentlogSourceName, but the column it
                    // creates is JobName, filled from JobHistory.JobName as in every other case.
                    System.Data.DataColumn databaseallsqllogagentlogSourceName = new System.Data.DataColumn("JobName", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogStepName = new System.Data.DataColumn("StepName", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogNotification = new System.Data.DataColumn("Notifications", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogDurations = new System.Data.DataColumn("Durations", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogSqlSeverity = new System.Data.DataColumn("SQL Severity", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogSqlMessageId = new System.Data.DataColumn("SQL Message Id", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogOperatorEmailed = new System.Data.DataColumn("Operator Emailed", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogOperatorNetSend = new System.Data.DataColumn("Operator Net sent", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogOperatorPaged = new System.Data.DataColumn("Operator Paged", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogRetriesAttempted = new System.Data.DataColumn("Retries Attempted", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogSource = new System.Data.DataColumn("Source", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogLogId = new System.Data.DataColumn("LogId", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogProcessId = new System.Data.DataColumn("ProcessId", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogMailItemId = new System.Data.DataColumn("MailItemId", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogAccountId = new System.Data.DataColumn("AccountId", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogLastMofifed = new System.Data.DataColumn("LastMofifed", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogeLastMofifiedBy = new System.Data.DataColumn("LastMofifiedBy", System.Type.GetType("System.String"));
                    System.Data.DataColumn databaseallsqllogagentlogInstanceId = new System.Data.DataColumn("InstanceId", System.Type.GetType("System.String"));

                    newdataTable9.Columns.Add(databaseallsqllogagentlogerrorType);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogdate);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogmessage);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogLogType);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogLogSource);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogstepid);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogServer);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogSourceName);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogStepName);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogNotification);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogDurations);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogSqlSeverity);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogSqlMessageId);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogOperatorEmailed);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogOperatorNetSend);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogOperatorPaged);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogRetriesAttempted);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogSource);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogLogId);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogProcessId);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogMailItemId);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogAccountId);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogLastMofifed);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogeLastMofifiedBy);
                    newdataTable9.Columns.Add(databaseallsqllogagentlogInstanceId);
                    foreach (JobHistory jobHistory2 in jobHistoryList1.OrderBy(errorlogs => errorlogs.InstanceId).Reverse().ToList())
                    {
                        DataRow jobsubdatatable2 = newdataTable9.NewRow();
                        jobsubdatatable2["ErrorType"] = jobHistory2.Status;
                        jobsubdatatable2["Date"] = jobHistory2.LogDate;
                        jobsubdatatable2["Message"] = jobHistory2.Message;
                        jobsubdatatable2["LogType"] = jobHistory2.LogType;
                        jobsubdatatable2["LogSource"] = jobHistory2.LogSource;
                        jobsubdatatable2["StepId"] = jobHistory2.StepId;
                        jobsubdatatable2["Server"] = jobHistory2.Server;
                        jobsubdatatable2["JobName"] = jobHistory2.JobName;
                        jobsubdatatable2["StepName"] = jobHistory2.StepName;
                        jobsubdatatable2["Notifications"] = jobHistory2.Notifications;
                        jobsubdatatable2["Durations"] = jobHistory2.Durations;
                        jobsubdatatable2["SQL Severity"] = jobHistory2.SqlSeverity;
                        jobsubdatatable2["SQL Message Id"] = jobHistory2.SqlMessageId;
                        jobsubdatatable2["Operator Emailed"] = jobHistory2.OperatorEmailed;
                        jobsubdatatable2["Operator Net sent"] = jobHistory2.OperatorNetSend;
                        jobsubdatatable2["Operator Paged"] = jobHistory2.OperatorPaged;
                        jobsubdatatable2["Retries Attempted"] = jobHistory2.RetriesAttempted;
                        jobsubdatatable2["Source"] = jobHistory2.LogSource;
                        jobsubdatatable2["LogId"] = string.Empty;
                        jobsubdatatable2["ProcessId"] = string.Empty;
                        jobsubdatatable2["MailItemId"] = string.Empty;
                        jobsubdatatable2["AccountId"] = string.Empty;
                        jobsubdatatable2["LastMofifed"] = string.Empty;
                        jobsubdatatable2["LastMofifiedBy"] = string.Empty;
                        jobsubdatatable2["InstanceId"] = jobHistory2.InstanceId;
                        newdataTable9.Rows.Add(jobsubdatatable2);
                    }
                    dataTable1 = newdataTable9;
                    break;
                // 1111 is "01111": every list but DatabaseLog. Source and the four Windows-style
                // columns are added; the columns match cases 1101 and 1011.
                case 1111:
                    DataTable newdataTable10 = new DataTable("JobHistoryLog SQLLogs AgentLogs WindowsNtLogs");

                    System.Data.DataColumn jobHistorylogserrorType = new System.Data.DataColumn("ErrorType", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsdate = new System.Data.DataColumn("Date", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsmessage = new System.Data.DataColumn("Message", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsLogType = new System.Data.DataColumn("LogType", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsLogSource = new System.Data.DataColumn("LogSource", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsstepid = new System.Data.DataColumn("StepId", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsServer = new System.Data.DataColumn("Server", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsJobName = new System.Data.DataColumn("JobName", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsStepName = new System.Data.DataColumn("StepName", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsNotification = new System.Data.DataColumn("Notifications", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsDurations = new System.Data.DataColumn("Durations", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsSqlSeverity = new System.Data.DataColumn("SQL Severity", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsSqlMessageId = new System.Data.DataColumn("SQL Message Id", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsOperatorEmailed = new System.Data.DataColumn("Operator Emailed", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsOperatorNetSend = new System.Data.DataColumn("Operator Net sent", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsOperatorPaged = new System.Data.DataColumn("Operator Paged", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsRetriesAttempted = new System.Data.DataColumn("Retries Attempted", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsSource = new System.Data.DataColumn("Source", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsCategory = new System.Data.DataColumn("Category", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsEvent = new System.Data.DataColumn("Event", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsUser = new System.Data.DataColumn("User", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsComputer = new System.Data.DataColumn("Computer", System.Type.GetType("System.String"));
                    System.Data.DataColumn jobHistorylogsInstanceId = new System.Data.DataColumn("InstanceId", System.Type.GetType("System.String"));

                    newdataTable10.Columns.Add(jobHistorylogserrorType);
                    newdataTable10.Columns.Add(jobHistorylogsdate);
                    newdataTable10.Columns.Add(jobHistorylogsmessage);
                    newdataTable10.Columns.Add(jobHistorylogsLogType);
                    newdataTable10.Columns.Add(jobHistorylogsLogSource);
                    newdataTable10.Columns.Add(jobHistorylogsstepid);
                    newdataTable10.Columns.Add(jobHistorylogsServer);
                    newdataTable10.Columns.Add(jobHistorylogsJobName);
                    newdataTable10.Columns.Add(jobHistorylogsStepName);
                    newdataTable10.Columns.Add(jobHistorylogsNotification);
                    newdataTable10.Columns.Add(jobHistorylogsDurations);
                    newdataTable10.Columns.Add(jobHistorylogsSqlSeverity);
                    newdataTable10.Columns.Add(jobHistorylogsSqlMessageId);
                    newdataTable10.Columns.Add(jobHistorylogsOperatorEmailed);
                    newdataTable10.Columns.Add(jobHistorylogsOperatorNetSend);
                    newdataTable10.Columns.Add(jobHistorylogsOperatorPaged);
                    newdataTable10.Columns.Add(jobHistorylogsRetriesAttempted);
                    newdataTable10.Columns.Add(jobHistorylogsSource);
                    newdataTable10.Columns.Add(jobHistorylogsCategory);
                    newdataTable10.Columns.Add(jobHistorylogsEvent);
                    newdataTable10.Columns.Add(jobHistorylogsUser);
                    newdataTable10.Columns.Add(jobHistorylogsComputer);
                    newdataTable10.Columns.Add(jobHistorylogsInstanceId);

                    foreach (JobHistory jobHistory2 in jobHistoryList1.OrderBy(errorlogs => errorlogs.InstanceId).Reverse().ToList())
                    {
                        DataRow jobsubdatatable2 = newdataTable10.NewRow();
                        jobsubdatatable2["ErrorType"] = jobHistory2.Status;
                        jobsubdatatable2["Date"] = jobHistory2.LogDate;
                        jobsubdatatable2["Message"] = jobHistory2.Message;
                        jobsubdatatable2["LogType"] = jobHistory2.LogType;
                        jobsubdatatable2["LogSource"] = jobHistory2.LogSource;
                        jobsubdatatable2["StepId"] = jobHistory2.StepId;
                        jobsubdatatable2["Server"] = jobHistory2.Server;
                        jobsubdatatable2["JobName"] = jobHistory2.JobName;
                        jobsubdatatable2["StepName"] = jobHistory2.StepName;
                        jobsubdatatable2["Notifications"] = jobHistory2.Notifications;
                        jobsubdatatable2["Durations"] = jobHistory2.Durations;
                        jobsubdatatable2["SQL Severity"] = jobHistory2.SqlSeverity;
                        jobsubdatatable2["SQL Message Id"] = jobHistory2.SqlMessageId;
                        jobsubdatatable2["Operator Emailed"] = jobHistory2.OperatorEmailed;
                        jobsubdatatable2["Operator Net sent"] = jobHistory2.OperatorNetSend;
                        jobsubdatatable2["Operator Paged"] = jobHistory2.OperatorPaged;
                        jobsubdatatable2["Retries Attempted"] = jobHistory2.RetriesAttempted;
                        jobsubdatatable2["Source"] = jobHistory2.LogSource;
                        jobsubdatatable2["Category"] = string.Empty;
                        jobsubdatatable2["Event"] = string.Empty;
                        jobsubdatatable2["User"] = string.Empty;
                        jobsubdatatable2["Computer"] = string.Empty;
                        jobsubdatatable2["InstanceId"] = jobHistory2.InstanceId;

                        newdataTable10.Rows.Add(jobsubdatatable2);
                    }
                    dataTable1 = newdataTable10;
                    break;
                // Every flag set lands here too, so 11111 gets the same AllLogs table as unlisted
                // combinations such as 0, 10000 or 11010.
                case 11111:
                default: // a combination without a table of its own is listed with every column
                    // The AllLogs table has 29 columns: the 17 shared ones, Source, four
                    // Windows-style, six mail-style and InstanceId, so it can hold any of the
                    // other layouts' columns.
                    DataTable newdataTable11 = new DataTable("AllLogs");

                    System.Data.DataColumn AllJoblogserrorType = new System.Data.DataColumn("ErrorType", System.Type.GetType("System.String"));
                    System.Data.DataColumn AlldJoblogsdate = new System.Data.DataColumn("Date", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsMessage = new System.Data.DataColumn("Message", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsLogType = new System.Data.DataColumn("LogType", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsLogSource = new System.Data.DataColumn("LogSource", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsStepId = new System.Data.DataColumn("StepId", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsServer = new System.Data.DataColumn("Server", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsJobName = new System.Data.DataColumn("JobName", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsStepName = new System.Data.DataColumn("StepName", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsNotifications = new System.Data.DataColumn("Notifications", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsDurations = new System.Data.DataColumn("Durations", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsSqlSeverity = new System.Data.DataColumn("SQL Severity", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsSqlMessageId = new System.Data.DataColumn("SQL Message Id", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsOperatorEmailed = new System.Data.DataColumn("Operator Emailed", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsOperatorNetSend = new System.Data.DataColumn("Operator Net sent", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsOperatorPaged = new System.Data.DataColumn("Operator Paged", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsRetriesAttempted = new System.Data.DataColumn("Retries Attempted", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsSource = new System.Data.DataColumn("Source", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsCategory = new System.Data.DataColumn("Category", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsEvent = new System.Data.DataColumn("Event", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsUser = new System.Data.DataColumn("User", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsComputer = new System.Data.DataColumn("Computer", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsLogId = new System.Data.DataColumn("LogId", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsProcessId = new System.Data.DataColumn("ProcessId", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsMailItemId = new System.Data.DataColumn("MailItemId", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsAccountId = new System.Data.DataColumn("AccountId", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsLastMofifed = new System.Data.DataColumn("LastMofifed", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsLastMofifiedBy = new System.Data.DataColumn("LastMofifiedBy", System.Type.GetType("System.String"));
                    System.Data.DataColumn AllJoblogsInstanceId = new System.Data.DataColumn("InstanceId", System.Type.GetType("System.String"));

                    newdataTable11.Columns.Add(AllJoblogserrorType);
                    newdataTable11.Columns.Add(AlldJoblogsdate);
                    newdataTable11.Columns.Add(AllJoblogsMessage);
                    newdataTable11.Columns.Add(AllJoblogsLogType);
                    newdataTable11.Columns.Add(AllJoblogsLogSource);
                    newdataTable11.Columns.Add(AllJoblogsStepId);
                    newdataTable11.Columns.Add(AllJoblogsServer);
                    newdataTable11.Columns.Add(AllJoblogsJobName);
                    newdataTable11.Columns.Add(AllJoblogsStepName);
                    newdataTable11.Columns.Add(AllJoblogsNotifications);
                    newdataTable11.Columns.Add(AllJoblogsDurations);
                    newdataTable11.Columns.Add(AllJoblogsSqlSeverity);
                    newdataTable11.Columns.Add(AllJoblogsSqlMessageId);
                    newdataTable11.Columns.Add(AllJoblogsOperatorEmailed);
                    newdataTable11.Columns.Add(AllJoblogsOperatorNetSend);
                    newdataTable11.Columns.Add(AllJoblogsOperatorPaged);
                    newdataTable11.Columns.Add(AllJoblogsRetriesAttempted);
                    newdataTable11.Columns.Add(AllJoblogsSource);
                    newdataTable11.Columns.Add(AllJoblogsCategory);
                    newdataTable11.Columns.Add(AllJoblogsEvent);
                    newdataTable11.Columns.Add(AllJoblogsUser);
                    newdataTable11.Columns.Add(AllJoblogsComputer);
                    newdataTable11.Columns.Add(AllJoblogsLogId);
                    newdataTable11.Columns.Add(AllJoblogsProcessId);
                    newdataTable11.Columns.Add(AllJoblogsMailItemId);
                    newdataTable11.Columns.Add(AllJoblogsAccountId);
                    newdataTable11.Columns.Add(AllJoblogsLastMofifed);
                    newdataTable11.Columns.Add(AllJoblogsLastMofifiedBy);
                    newdataTable11.Columns.Add(AllJoblogsInstanceId);

                    // Same descending text order by InstanceId as the other cases.
                    foreach (JobHistory jobHistory2 in jobHistoryList1.OrderBy(errorlogs => errorlogs.InstanceId).Reverse().ToList())
                    {
                        DataRow jobsubdatatable2 = newdataTable11.NewRow();
                        jobsubdatatable2["ErrorType"] = jobHistory2.Status;
                        jobsubdatatable2["InstanceId"] = jobHistory2.InstanceId;
                        jobsubdatatable2["Date"] = jobHistory2.LogDate;
                        
                        jobsubdatatable2["Message"] = jobHistory2.Message;
                        jobsubdatatable2["LogType"] = jobHistory2.LogType;
                        jobsubdatatable2["LogSource"] = jobHistory2.LogSource;
                        jobsubdatatable2["StepId"] = jobHistory2.StepId;
                        jobsubdatatable2["Server"] = jobHistory2.Server;
                        jobsubdatatable2["JobName"] = jobHistory2.JobName;
                        jobsubdatatable2["StepName"] = jobHistory2.StepName;
                        jobsubdatatable2["Notifications"] = jobHistory2.Notifications;
                        jobsubdatatable2["Durations"] = jobHistory2.Durations;
                        jobsubdatatable2["SQL Severity"] = jobHistory2.SqlSeverity;
                        jobsubdatatable2["SQL Message Id"] = jobHistory2.SqlMessageId;
                        jobsubdatatable2["Operator Emailed"] = jobHistory2.OperatorEmailed;
                        jobsubdatatable2["Operator Net sent"] = jobHistory2.OperatorNetSend;
                        jobsubdatatable2["Operator Paged"] = jobHistory2.OperatorPaged;
                        jobsubdatatable2["Retries Attempted"] = jobHistory2.RetriesAttempted;
                        jobsubdatatable2["Source"] = jobHistory2.LogSource;
                        jobsubdatatable2["Category"] = string.Empty;
                        jobsubdatatable2["Event"] = string.Empty;
                        jobsubdatatable2["User"] = string.Empty;
                        jobsubdatatable2["Computer"] = string.Empty;
                        jobsubdatatable2["LogId"] = string.Empty;
                        jobsubdatatable2["ProcessId"] = string.Empty;
                        jobsubdatatable2["MailItemId"] = string.Empty;
                        jobsubdatatable2["AccountId"] = string.Empty;
                        jobsubdatatable2["LastMofifed"] = string.Empty;
                        jobsubdatatable2["LastMofifiedBy"] = string.Empty;

                        newdataTable11.Rows.Add(jobsubdatatable2);
                    }
                    dataTable1 = newdataTable11;
                    break;
            }
            // Only the table's name and columns depend on the flags; its rows are the same
            // filtered job history on every branch of the switch.
            return dataTable1;
        }

		/// <summary>Gets the job history list.</summary>
		/// <returns>An array of string.</returns>
		public string[] GetJobHistoryList()
        {
            // Only the JobServer of a new Server on the inherited connection context is kept; the
            // Server object itself is not held onto.
            JobServer jobServer = new Microsoft.SqlServer.Management.Smo.Server(SMOConnection.ConnectionContext).JobServer;
            List<JobHistoryListsViewer> jobHistoryListsViewerList = new List<JobHistoryListsViewer>();
            List<string> stringList = new List<string>();
            JobHistoryListsViewer historyListsViewer = new JobHistoryListsViewer();
            new JobHistoryLists();
            new ErrorLogs();

            // EnumJobs yields one row per Agent job, and only the Name column is collected from
            // each row.
            DataTable dataTable = jobServer.EnumJobs();
            foreach (DataRow dataRow in dataTable.Rows)
            {
                foreach (DataColumn column in dataTable.Columns)
                {
                    if (column.ColumnName == "Name")
                    {
                        // historyListsViewer is a scratch holder; each name is copied into a new
                        // JobHistoryListsViewer, so the list gets one distinct object per job.
                        historyListsViewer.JobName = dataRow[column].ToString();
                        jobHistoryListsViewerList.Add(new JobHistoryListsViewer()
                        {
                            JobName = historyListsViewer.JobName
                        });
                    }
                }
            }
            // Names are sorted with string CompareTo, a culture-sensitive comparison, so the order
            // follows the current culture's collation rules rather than ordinal character codes.
            jobHistoryListsViewerList.Sort((job1, job2) => job1.JobName.CompareTo(job2.JobName));
            foreach (JobHistoryListsViewer historyListsViewer1 in jobHistoryListsViewerList)
                stringList.Add(historyListsViewer1.JobName);
            // The array holds one name per job in sorted order and is empty when the server has no
            // Agent jobs.
            return stringList.ToArray();
        }
    }
}
