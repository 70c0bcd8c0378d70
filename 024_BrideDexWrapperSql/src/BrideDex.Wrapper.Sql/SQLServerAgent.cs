/*
 * Reads and drives SQL Server Agent through SMO: it lists job, alert, operator and proxy names,
 * reads error logs, builds a job activity table, scripts a job, and starts or stops one. Some
 * methods go through the JobServer of the inherited SMOConnection, and they change and share that
 * object's per-type init-field settings. Others build a new Server over its ConnectionContext. The
 * two static Convert methods turn error-log DataTables into a contract list or label and date
 * pairs. GetJobActivityTable is built on GetJobActivity, and the per-subsystem proxy lookups rely
 * on CheckSystemIsAvails.
 */
using Smo = Microsoft.SqlServer.Management.Smo;
using BrideDex.Wrapper.Sql.DataContract;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Agent;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace BrideDex.Wrapper.Sql
{
  
        /// <summary>
        /// Agent access over one SqlConnection; apart from the constructor and the static
        /// converters, every method works through the inherited SMOConnection.
        /// </summary>
        public class SQLServerAgent:ConnectionInfo
        {
            /// <summary>
            /// Hands the connection straight to ConnectionInfo; nothing else is set up here.
            /// </summary>
            public SQLServerAgent(SqlConnection connection)
            : base(connection)
        { }
            /// <summary>
            /// Returns all Agent job names, sorted with the default string comparer, and throws
            /// when SMO gives no JobServer rather than returning an empty array.
            /// </summary>
            public string[] GetJobs()
            {
                var ejob = new List<string>();
                // Makes SMO fetch only Name when it fills the Jobs collection. The setting stays
                // on the shared Server object, so it holds until GetJobActivity switches Job to
                // all fields, and a later GetJobs switches it back.
                SMOConnection.SetDefaultInitFields(typeof(Job), new[] { "Name" });
               var jobserver = this.SMOConnection.JobServer;
                if (jobserver != null)
                {
                    foreach (Job job in jobserver.Jobs)
                    {
                        ejob.Add(job.Name);
                    }


                }
                else
                {
                    throw new Exception("No jobs Assigned In This Server");
                }

                ejob.Sort();
                return ejob.ToArray();

            }
            /// <summary>
            /// Same pattern as GetJobs for Agent alerts: names only, sorted, and an exception when
            /// there is no JobServer.
            /// </summary>
            public string[] GetAlerts()
            {
                var alert = new List<string>();
                // Like the Job setting in GetJobs, this stays on SMOConnection for later Alert
                // reads.
                SMOConnection.SetDefaultInitFields(typeof(Alert), new[] { "Name" });
                var jobserver = this.SMOConnection.JobServer;
                if (jobserver != null)
                {
                    foreach (Alert job in jobserver.Alerts)
                    {
                        alert.Add(job.Name);
                    }

                }
                else
                {
                    throw new Exception("No jobs Assigned In This Server");
                }
                alert.Sort();
                return alert.ToArray();

            }
            /// <summary>
            /// Reads one Agent error log as a DataTable shaped for ConvertErrorLogProperties.
            /// archive is narrowed with Convert.ToInt32, which throws OverflowException outside the
            /// Int32 range; 0 matches the ArchiveNo that ConvertErrorLogs labels Current.
            /// </summary>
            public System.Data.DataTable GetErrorLogProperties(long archive)
            {
                return this.SMOConnection.JobServer.ReadErrorLog(Convert.ToInt32(archive));
            }
            /// <summary>
            /// Maps each row of an error-log table to a SQLServerLogs entry. LogDate and Text
            /// columns are required; ProcessInfo is optional, and when it is absent Source falls
            /// back to the archive text, which also fills LogSource. LogType is always the fixed
            /// text SQL Server.
            /// </summary>
            public static List<SQLServerLogs> ConvertErrorLogProperties(System.Data.DataTable dt, string archive)
            {
                var eLogs = new List<SQLServerLogs>();
                foreach (System.Data.DataRow drLog in dt.Rows)
                {

                    SQLServerLogs log = new SQLServerLogs();
                    // The custom format gives day, month, two-digit year and 24-hour time; the
                    // slash is replaced by the current culture's date separator.
                    log.LogDate = Convert.ToDateTime(drLog["LogDate"]).ToString("dd/MM/yy HH:mm:ss");
                    if (dt.Columns.Contains("ProcessInfo") == true)
                    {
                        log.Source = drLog["ProcessInfo"].ToString();
                    }
                    else
                    {
                        log.Source = archive;
                    }
                    log.Message = drLog["Text"].ToString();
                    log.LogType = "SQL Server";
                    log.LogSource = archive;
                    // Inserting at the front reverses the table's order, so rows A, B, C come back
                    // as C, B, A. Each insert shifts the whole list, so the cost grows with the
                    // square of the row count.
                    eLogs.Insert(0, log);
                }
                return eLogs;
            }
            /// <summary>
            /// Lists operator names, sorted. Unlike GetJobs, it neither narrows the fields SMO
            /// loads nor checks JobServer for null.
            /// </summary>
            public string[] GetOperators()
            {

                var eOperators = new List<string>();
                foreach (object op in this.SMOConnection.JobServer.Operators)
                {
                    // The as cast gives null for an item that is not an Operator, and reading Name
                    // on it then throws NullReferenceException.
                    Smo.Agent.Operator Optr = op as Smo.Agent.Operator;
                    eOperators.Add(Optr.Name);

                }
                eOperators.Sort();
                return eOperators.ToArray();
            }

            /// <summary>
            /// Builds a fresh Server on the same ConnectionContext, lists the error-log archives
            /// through its JobServer, and returns whatever table SqlLogs.ConvertLogList makes of
            /// that list.
            /// </summary>
            public System.Data.DataTable GetErrorLogs()
            {
                Server JobServer = new Server(this.SMOConnection.ConnectionContext);
                var eLogList = JobServer.JobServer.EnumErrorLogs();
                return SqlLogs.ConvertLogList(eLogList);
            }
            /// <summary>
            /// Turns a list of log archives into pairs of label and creation date, newest
            /// CreateDate first. The table must have ArchiveNo and CreateDate columns.
            /// </summary>
            public static string[][] ConvertErrorLogs(System.Data.DataTable dt)
            {

                var eLogs = new List<string[]>();


                // Sorting through a DataView leaves dt itself and its row order unchanged.
                var view = new System.Data.DataView(dt) { Sort = "CreateDate DESC" };


                foreach (System.Data.DataRowView drv in view)
                {

                    string[] s = new string[2];
                    // This is a direct unboxing, so ArchiveNo must hold an Int32 or the cast
                    // throws InvalidCastException.
                    var i = (int)drv["ArchiveNo"];
                    // Example: ArchiveNo 0 gives Current, and ArchiveNo 3 gives Archive#3.
                    if (i == 0)
                    {
                        s[0] = "Current";
                    }
                    else
                    {
                        s[0] = "Archive#" + i.ToString();
                    }
                    // Same fixed day/month/two-digit-year format as ConvertErrorLogProperties.
                    s[1] = Convert.ToDateTime(drv["CreateDate"]).ToString("dd/MM/yy HH:mm:ss");
                    eLogs.Add(s);
                }






                return eLogs.ToArray();
            }
            /// <summary>
            /// Copies GetJobActivity's results into a DataTable ordered by job Name. The columns
            /// are added without a type, so each one is a string column and every value is stored
            /// as text.
            /// </summary>
            public System.Data.DataTable GetJobActivityTable()
            {
                var ejobsProperty = this.GetJobActivity();
                var dt = new System.Data.DataTable();
                dt.Columns.Add("Name");
                dt.Columns.Add("LastRun");
                dt.Columns.Add("LastRunOutcome");
                dt.Columns.Add("Status");
                dt.Columns.Add("Enabled");
                dt.Columns.Add("NextRun");
                dt.Columns.Add("Category");
                dt.Columns.Add("Runnable");
                dt.Columns.Add("Scheduled");
                dt.Columns.Add("CategoryId");
                System.Data.DataRow dr;
                foreach (JobsProperties job in ejobsProperty.OrderBy(mappedlogin => mappedlogin.Name))
                {

                    dr = dt.NewRow();
                    dr["Name"] = job.Name;
                    dr["Enabled"] = job.Enabled;
                    dr["Status"] = job.Status;
                    dr["LastRunOutcome"] = job.LastRunOutcome;
                    dr["LastRun"] = job.LastRun;
                    dr["NextRun"] = job.NextRun;
                    dr["Category"] = job.Category;
                    dr["Runnable"] = job.Runnable;
                    dr["Scheduled"] = job.Scheduled;
                    dr["CategoryId"] = job.CategotyID;
                    dt.Rows.Add(dr);
                }


                return dt;
            }
            /// <summary>
            /// Returns the script of one job, taking the string collection from Script() and
            /// converting it with Aura.Instruments.Conversion.ToString. The job is looked up by
            /// name on a fresh Server, and an exception is thrown when it does not exist.
            /// </summary>
            public string GetScript(string jobname)
            {
                string script = string.Empty;
                var jobserver = new Server(this.SMOConnection.ConnectionContext).JobServer;

                if (jobserver.Jobs.Contains(jobname))
                {
                    script = Aura.Instruments.Conversion.ToString(jobserver.Jobs[jobname].Script());
                }
                else
                {
                    throw new Exception(string.Format("Job {0} not exists", jobname));
                }
                return script;

            }
            /// <summary>
            /// Starts or stops a job by name and reports the result as a message rather than an
            /// exception. state must be exactly Start or Stop; any other text, or an unknown job
            /// name, only produces a message.
            /// </summary>
            public string ChangeJobState(string jobname, string state)
            {

                string s = string.Empty;
                // A new Server on each call means the Job and its CurrentRunStatus are read fresh,
                // not taken from objects already loaded on SMOConnection.
                var jobserver = new Server(this.SMOConnection.ConnectionContext).JobServer;
                if (jobserver.Jobs.Contains(jobname))
                {
                    var job = jobserver.Jobs[jobname];
                    if (state == "Start")
                    {
                        // Start is sent only to an Idle job; any other status gets the message
                        // instead.
                        if (job.CurrentRunStatus == JobExecutionStatus.Idle)
                        {
                            job.Start();
                            s = "Job Started Successfully";
                        }
                        else
                        {
                            s = "Job is not idle";
                        }

                    }
                    else if (state == "Stop")
                    {
                        // Stop is sent for every status other than Idle, not only while the job is
                        // executing.
                        if (job.CurrentRunStatus != JobExecutionStatus.Idle)
                        {
                            job.Stop();
                            s = "Job Stopped Successfully";
                        }
                        else
                        {
                            s = "Job is not runnning";
                        }

                    }
                    else
                    {
                        s = string.Format("No state {0} exists :", state);
                    }



                }
                else
                {
                    s = "No Job Exists in the name " + jobname;
                }

                return s;
            }
            /// <summary>
            /// Builds one JobsProperties per job as display text: yes or no for Enabled, Runnable
            /// and Scheduled, and enum names for Status and LastRunOutcome. Dates go through
            /// DateTime.ToString, so they follow the current culture, unlike the fixed format used
            /// for logs.
            /// </summary>
            public List<JobsProperties> GetJobActivity()
            {
                List<JobsProperties> ejobs = new List<JobsProperties>();
                // Loads every Job property when the collection is filled, since many are read
                // below; this replaces the Name-only setting that GetJobs leaves on the shared
                // SMOConnection.
                SMOConnection.SetDefaultInitFields(typeof(Job), true);

                if (this.SMOConnection != null)
                {
                    var jobserver = this.SMOConnection.JobServer;
                    if (jobserver != null)
                    {
                        foreach (Job job in jobserver.Jobs)
                        {
                            JobsProperties jprop = new JobsProperties();
                            jprop.Name = job.Name;
                            if (job.IsEnabled.Equals(true))
                            {
                                jprop.Enabled = "yes";
                            }
                            else
                            {
                                jprop.Enabled = "no";
                            }

                            jprop.Status = job.CurrentRunStatus.ToString();
                            // DateTime.MinValue is treated as no date: a job that never ran shows
                            // never, and one with no next run shows not scheduled.
                            if (job.LastRunDate != DateTime.MinValue)
                            {
                                jprop.LastRun = job.LastRunDate.ToString();
                            }
                            else
                            {
                                jprop.LastRun = "never";
                            }

                            if (job.NextRunDate != DateTime.MinValue)
                            {
                                jprop.NextRun = job.NextRunDate.ToString();
                            }
                            else
                            {
                                jprop.NextRun = "not scheduled";
                            }
                            jprop.Category = job.Category;
                            if (job.HasServer.Equals(true))
                            {
                                jprop.Runnable = "yes";
                            }
                            else
                            {
                                jprop.Runnable = "no";
                            }
                            if (job.HasSchedule.Equals(true))
                            {
                                jprop.Scheduled = "yes";
                            }
                            else
                            {

                                jprop.Scheduled = "no";
                            }
                            jprop.LastRunOutcome = job.LastRunOutcome.ToString();
                            jprop.CategotyID = job.CategoryID;
                            ejobs.Add(jprop);
                        }
                    }
                    else
                    {
                        throw new Exception("No jobs Assigned In This Server");
                    }

                }
                else
                {
                    throw new Exception("Failure In Connection");
                }

                return ejobs;
            }
            /// <summary>
            /// Each Get...Proxy method here passes one AgentSubSystem to GetProxyName and returns
            /// its sorted proxy names.
            /// </summary>
            public string[] GetActivexScriptingProxy()
            {
                return this.GetProxyName(AgentSubSystem.ActiveScripting);
            }
            public string[] GetCmdExecProxy()
            {
                return this.GetProxyName(AgentSubSystem.CmdExec);
            }
            public string[] GetDistributorProxy()
            {
                return this.GetProxyName(AgentSubSystem.Distribution);
            }
            public string[] GetMergeProxy()
            {
                return this.GetProxyName(AgentSubSystem.Merge);
            }
            public string[] GetQueueReaderProxy()
            {
                return this.GetProxyName(AgentSubSystem.QueueReader);
            }
            public string[] GetSnapshotProxy()
            {
                return this.GetProxyName(AgentSubSystem.Snapshot);
            }
            public string[] GetLogReaderProxy()
            {
                return this.GetProxyName(AgentSubSystem.LogReader);
            }
            public string[] GetAnalysisServiceCommandProxy()
            {
                return this.GetProxyName(AgentSubSystem.AnalysisCommand);
            }
            public string[] GetAnalysisServiceQueryProxy()
            {
                return this.GetProxyName(AgentSubSystem.AnalysisQuery);
            }
            public string[] GetSSisProxy()
            {
                return this.GetProxyName(AgentSubSystem.Ssis);
            }
            public string[] GetPowerShellProxy()
            {
                return this.GetProxyName(AgentSubSystem.PowerShell);
            }
            /// <summary>
            /// Returns the proxies that have no subsystem at all, through the parameterless
            /// overload.
            /// </summary>
            public string[] GetUnassignedProxy()
            {
                return this.GetProxyName();
            }
            /// <summary>
            /// Lists the proxies tied to one subsystem. It resolves the subsystem's name from the
            /// server's subsystem table, checks that some proxy lists that name, and then collects
            /// each proxy whose subsystem rows contain it. The result is one blank entry when no
            /// proxy lists the name, and empty when the resolved name is TSQL.
            /// </summary>
            private string[] GetProxyName(AgentSubSystem system)
            {
                var ProxiesName = new List<string>();


                Server jServer = new Server(this.SMOConnection.ConnectionContext);
                string subName = null;
                if (jServer != null)
                {
                    var jobserver = jServer.JobServer;
                    if (jobserver != null)
                    {
                        // EnumSubSystems is sorted through a DataView, and ToTable copies that
                        // order into a new table.
                        System.Data.DataTable ProeyNameSystem = jobserver.EnumSubSystems();
                        var dv = new System.Data.DataView(ProeyNameSystem) { Sort = "subsystem ASC" };
                        ProeyNameSystem = dv.ToTable();

                        if (system.Equals(AgentSubSystem.ActiveScripting))
                        {
                            // Select keeps rows whose subsystem column equals the enum name, and
                            // [0][0] takes the first column of the first match. With no match,
                            // Select returns an empty array and the index throws
                            // IndexOutOfRangeException; every branch below has the same shape.
                            subName = ProeyNameSystem.Select("subsystem='" + AgentSubSystem.ActiveScripting.ToString() + "'")[0][0].ToString();
                        }
                        else if (system.Equals(AgentSubSystem.AnalysisCommand))
                        {
                            subName = ProeyNameSystem.Select("subsystem='" + AgentSubSystem.AnalysisCommand.ToString() + "'")[0][0].ToString();
                        }
                        else if (system.Equals(AgentSubSystem.AnalysisQuery))
                        {
                            subName = ProeyNameSystem.Select("subsystem='" + AgentSubSystem.AnalysisQuery.ToString() + "'")[0][0].ToString();
                        }
                        else if (system.Equals(AgentSubSystem.CmdExec))
                        {
                            subName = ProeyNameSystem.Select("subsystem='" + AgentSubSystem.CmdExec.ToString() + "'")[0][0].ToString();
                        }
                        else if (system.Equals(AgentSubSystem.Distribution))
                        {
                            subName = ProeyNameSystem.Select("subsystem='" + AgentSubSystem.Distribution.ToString() + "'")[0][0].ToString();
                        }
                        else if (system.Equals(AgentSubSystem.LogReader))
                        {
                            subName = ProeyNameSystem.Select("subsystem='" + AgentSubSystem.LogReader.ToString() + "'")[0][0].ToString();
                        }
                        else if (system.Equals(AgentSubSystem.Merge))
                        {
                            subName = ProeyNameSystem.Select("subsystem='" + AgentSubSystem.Merge.ToString() + "'")[0][0].ToString();
                        }
                        else if (system.Equals(AgentSubSystem.PowerShell))
                        {
                            subName = ProeyNameSystem.Select("subsystem='" + AgentSubSystem.PowerShell.ToString() + "'")[0][0].ToString();
                        }
                        else if (system.Equals(AgentSubSystem.QueueReader))
                        {
                            subName = ProeyNameSystem.Select("subsystem='" + AgentSubSystem.QueueReader.ToString() + "'")[0][0].ToString();
                        }
                        else if (system.Equals(AgentSubSystem.Snapshot))
                        {
                            subName = ProeyNameSystem.Select("subsystem='" + AgentSubSystem.Snapshot.ToString() + "'")[0][0].ToString();
                        }
                        else if (system.Equals(AgentSubSystem.Ssis))
                        {
                            subName = ProeyNameSystem.Select("subsystem='" + AgentSubSystem.Ssis.ToString() + "'")[0][0].ToString();
                        }
                        else if (system.Equals(AgentSubSystem.TransactSql))
                        {
                            subName = ProeyNameSystem.Select("subsystem='" + AgentSubSystem.Snapshot.ToString() + "'")[0][0].ToString();
                        }
                        else
                        {
                            // Any subsystem without its own branch resolves to the text
                            // unassigned, which then goes through the same availability check.
                            subName = "unassigned";
                        }
                        if (subName != "TSQL")
                        {

                            // CheckSystemIsAvails gathers the subsystem names that appear on any
                            // proxy, so the per-proxy search runs only for names present there.
                            if (this.CheckSystemIsAvails().Contains(subName))
                            {
                                foreach (ProxyAccount proxyName in jobserver.ProxyAccounts)
                                {
                                    foreach (System.Data.DataRow x in proxyName.EnumSubSystems().Rows)
                                    {
                                        // Column 1 of a proxy's subsystem row is compared by exact
                                        // ordinal equality with the name taken from column 0 of
                                        // the server's table.
                                        if (x[1].ToString() == subName)
                                        {
                                            ProxiesName.Add(proxyName.Name);
                                        }
                                    }

                                }
                            }
                            else
                            {
                                // No proxy lists the subsystem, so the result is one entry holding
                                // a single space rather than an empty array.
                                ProxiesName.Add(" ");
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("No jobs Assigned In This Server");
                    }
                }
                else
                {
                    throw new Exception("Failure In Connection");
                }
                ProxiesName.Sort();

                return ProxiesName.ToArray();
            }
            /// <summary>
            /// Collects the proxies whose subsystem list is empty. The dictionary skips a repeated
            /// name, and the names keep ProxyAccounts order without sorting. A null JobServer gives
            /// an empty array instead of an exception.
            /// </summary>
            private string[] GetProxyName()
            {
                var eProxies = new List<string>();

                Server jServer = new Server(this.SMOConnection.ConnectionContext);
                var eSubsystemProxies = new Dictionary<string, int>();
                if (jServer != null)
                {
                    var jobserver = jServer.JobServer;
                    if (jobserver != null)
                    {
                        foreach (ProxyAccount proxyName in jobserver.ProxyAccounts)
                        {
                            if (proxyName.EnumSubSystems().Rows.Count == 0)
                            {
                                if (eSubsystemProxies.ContainsKey(proxyName.Name) == false)
                                {
                                    eSubsystemProxies.Add(proxyName.Name, 0);
                                    eProxies.Add(proxyName.Name);
                                }

                            }

                        }
                    }
                }
                return eProxies.ToArray();
            }
            /// <summary>
            /// Returns, sorted, each distinct value found in column 1 of any proxy's subsystem
            /// rows; the dictionary serves only to record names already seen. Each proxy's
            /// subsystems are queried here, so one GetProxyName call can enumerate them twice.
            /// </summary>
            private List<string> CheckSystemIsAvails()
            {
                List<string> systemNames = new List<string>();
                var eSystemsAcquired = new Dictionary<string, int>();
                Server jServer = new Server(this.SMOConnection.ConnectionContext);
                if (jServer != null)
                {
                    var jobserver = jServer.JobServer;
                    if (jobserver != null)
                    {
                        foreach (ProxyAccount proxyName in jobserver.ProxyAccounts)
                        {
                            foreach (System.Data.DataRow drProxy in proxyName.EnumSubSystems().Rows)
                            {
                                if (eSystemsAcquired.ContainsKey(drProxy[1].ToString()) == false)
                                {
                                    eSystemsAcquired.Add(drProxy[1].ToString(), 0);
                                    systemNames.Add(drProxy[1].ToString());
                                }

                            }
                        }
                    }
                }
                systemNames.Sort();
                return systemNames;
            }

        }
}
