/*
 * Reads SQL Server Agent job metadata through SMO and reshapes it into data-contract objects and
 * string-only DataTables for display. Each public method is a thin wrapper over a private worker.
 * Every worker builds a new SMO Server from the connection context held by the ConnectionInfo base
 * class, walks srv.JobServer, and matches jobs or alerts by exact name. SMO enum values become
 * readable English phrases, and most workers collect rows in a list of contract objects that is
 * then sorted and copied into a DataTable. The class adds no fields of its own, so its methods can
 * be called in any order, and a null JobServer is reported with a plain System.Exception.
 */
using Microsoft.SqlServer.Management.Smo;
using BrideDex.Wrapper.Sql.DataContract;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.Management.Smo.Agent;
namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// Query facade over the Agent jobs reachable through one connection. All reads go through the
    /// SMO connection exposed by ConnectionInfo, and each worker method builds its own Server
    /// object for the call instead of keeping one.
    /// </summary>
    public class Jobs : ConnectionInfo
    {
        /// <summary>
        /// Hands the caller's SqlConnection to ConnectionInfo, which supplies the SMOConnection
        /// read by every worker below; the constructor does no work of its own beyond that.
        /// </summary>
        public Jobs(SqlConnection connection) : base(connection)
        {
        }
        /// <summary>
        /// Return Jobs General Properties
        /// </summary>
        /// <param name="jobname"></param>
        /// <returns></returns>
        public Jobs_General GetGenralProperty(string jobname = null)
        {
            // Delegates to GetJobGeneralProperties. With the default null jobname, no job with a
            // non-null Name matches, so the caller gets a Jobs_General holding only its default
            // field values.
            return GetJobGeneralProperties(jobname);
        }
        /// <summary>
        /// Return Jobs Step Properties
        /// </summary>
        /// <param name="jobname"></param>
        /// <returns></returns>
        public Jobs_Steps GetJobsStepsProperty(string jobname = null)
        {
            // Delegates to GetJobsStepsProperties. The step rows arrive in the returned object's
            // StepTables, while its scalar fields mirror the last step processed.
            return GetJobsStepsProperties(jobname);
        }
        /// <summary>
        /// Return Jobs Shedule Properties
        /// </summary>
        /// <param name="jobname"></param>
        /// <returns></returns>
        public Jobs_Schedules GetJobsSchedulesProperty(string jobname = null)
        {
            // Delegates to GetJobsScheduleProperties. The readable schedule rows come back in
            // ScheduledList, which is only filled when a job named jobname exists.
            return GetJobsScheduleProperties(jobname);
        }
        /// <summary>
        /// Return Jobs Alert Properties
        /// </summary>
        /// <param name="jobname"></param>
        /// <returns></returns>
        public Jobs_Alerts GetJobsAlertsProperty(string jobname = null)
        {
            // Delegates to GetJobsAlertProperties. Unlike the other workers, it scans the server's
            // alerts rather than its jobs and matches on each alert's JobName. The result table is
            // in AlterList.
            return GetJobsAlertProperties(jobname);
        }
        /// <summary>
        /// Return Jobs Notification Properties
        /// </summary>
        /// <param name="jobname"></param>
        /// <returns></returns>
        public Jobs_Notifications GetjobsNotificationProperty(string jobname = null)
        {
            // Delegates to GetjobsNotificationsProperties, which turns each of the job's five
            // completion-action settings into a flag plus a sentence.
            return GetjobsNotificationsProperties(jobname);
        }
        /// <summary>
        /// Return Jobs Target Properties
        /// </summary>
        /// <param name="jobname"></param>
        /// <returns></returns>
        public Jobs_Target GetjobsTargetProperty(string jobname = null)
        {
            // Delegates to GetjobsTargetProperties, whose answer comes from the server's
            // target-server list.
            return GetjobsTargetProperties(jobname);
        }
        /// <summary>
        /// Retunr All Jobs Properties
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllJobsProperties()
        {
            // Builds a summary of every job on the server, one row per job sorted by name, with
            // all ten columns typed as strings. Booleans become "yes"/"no", enum states use their
            // SMO member names, and DateTime.MinValue dates become fixed words, so the table can
            // be bound to a grid without further formatting. The table is filled only after the
            // whole job list has been read, so an exception inside the loop propagates and no
            // partial table is returned.
            DataTable customerpropertytable = new DataTable();
            // Scratch object reused for every job. Its values are copied into a new JobsProperties
            // before being added to jobslist, so list entries do not share one instance and a
            // later job cannot overwrite an earlier row.
            JobsProperties getjobswithproperty = new JobsProperties();
            var jobslist = new List<JobsProperties>();
            // A new SMO Server is created over the base class's connection context on every call;
            // this class keeps no Server between calls.
            Server srv = new Server(this.SMOConnection.ConnectionContext);
            if (srv != null)
            {
                JobServer job = srv.JobServer;
                // A null JobServer is raised as an exception before any columns are added, so in
                // that case the caller receives no table at all, not even an empty one.
                if (job != null)
                {
                    // Iterates every job on the server with no filter. An empty Jobs collection
                    // still yields a table with its ten columns and zero rows.
                    foreach (Job jobs in job.Jobs)
                    {
                        getjobswithproperty.Name = jobs.Name;
                        // IsEnabled is a bool, so Equals(true) is just a truth check. The result
                        // is stored as the text "yes" or "no" to fit the string-only table.
                        if (jobs.IsEnabled.Equals(true))
                        {
                            getjobswithproperty.Enabled = "yes";
                        }
                        else
                        {
                            getjobswithproperty.Enabled = "no";
                        }
                        // CurrentRunStatus and LastRunOutcome are SMO enums, and ToString gives
                        // their member names unchanged, for example Idle or Succeeded, with no
                        // translation into sentences.
                        getjobswithproperty.Status = jobs.CurrentRunStatus.ToString();
                        getjobswithproperty.LastRunOutcome = jobs.LastRunOutcome.ToString();
                        // DateTime.MinValue is treated as "no run recorded" and shown as "never".
                        // Any other date is formatted with DateTime.ToString under the current
                        // culture, so the text depends on the machine's regional settings.
                        if (jobs.LastRunDate != DateTime.MinValue)
                        {
                            getjobswithproperty.LastRun = jobs.LastRunDate.ToString();

                        }
                        else
                        {
                            getjobswithproperty.LastRun = "never";
                        }
                        // Same rule for the next run: DateTime.MinValue is shown as "not
                        // scheduled" instead of a formatted minimum date.
                        if (jobs.NextRunDate != DateTime.MinValue)
                        {
                            getjobswithproperty.NextRun = jobs.NextRunDate.ToString();

                        }
                        else
                        {
                            getjobswithproperty.NextRun = "not scheduled";
                        }
                        // Category carries the category name as text. The numeric CategoryID is
                        // stored separately further down for the CategoryId column.
                        getjobswithproperty.Category = jobs.Category;
                        // HasServer is reported as the Runnable column and HasSchedule as the
                        // Scheduled column, both as "yes"/"no" text.
                        if (jobs.HasServer.Equals(true))
                        {
                            getjobswithproperty.Runnable = "yes";
                        }
                        else
                        {
                            getjobswithproperty.Runnable = "no";
                        }
                        if (jobs.HasSchedule.Equals(true))
                        {
                            getjobswithproperty.Scheduled = "yes";
                        }
                        else
                        {
                            getjobswithproperty.Scheduled = "no";
                        }
                        getjobswithproperty.CategotyID = jobs.CategoryID;
                        // A fresh object per job copies every field from the scratch instance.
                        // Without this copy, all list entries would reference one object and every
                        // row would show the last job's values.
                        jobslist.Add(new JobsProperties
                        {
                            Name = getjobswithproperty.Name,
                            Enabled = getjobswithproperty.Enabled,
                            Status = getjobswithproperty.Status,
                            LastRunOutcome = getjobswithproperty.LastRunOutcome,
                            LastRun = getjobswithproperty.LastRun,
                            NextRun = getjobswithproperty.NextRun,
                            Runnable = getjobswithproperty.Runnable,
                            Scheduled = getjobswithproperty.Scheduled,
                            Category = getjobswithproperty.Category,
                            CategotyID = getjobswithproperty.CategotyID
                        });
                    }
                }
                else
                {
                    // Raised as a plain System.Exception, so callers cannot catch it by a narrower
                    // type. The message text is the only way to tell this case apart from the
                    // connection-failure exception.
                    throw new Exception("No jobs Assigned In This Server");
                }
                //adding Data columns
                DataColumn column = new DataColumn("Name", System.Type.GetType("System.String"));
                // Type.GetType("System.String") resolves to the same Type as typeof(string).
                // Because every column is a string column, the table stores dates and IDs as text,
                // and any sorting or filtering done on the table itself is textual.
                DataColumn column1 = new DataColumn("Enabled", System.Type.GetType("System.String"));
                DataColumn column2 = new DataColumn("Status", System.Type.GetType("System.String"));
                DataColumn column3 = new DataColumn("LastRunOutcome", System.Type.GetType("System.String"));
                DataColumn column4 = new DataColumn("LastRun", System.Type.GetType("System.String"));
                DataColumn column5 = new DataColumn("NextRun", System.Type.GetType("System.String"));
                DataColumn column6 = new DataColumn("Category", System.Type.GetType("System.String"));
                DataColumn column7 = new DataColumn("Runnable", System.Type.GetType("System.String"));
                DataColumn column8 = new DataColumn("Scheduled", System.Type.GetType("System.String"));
                DataColumn column9 = new DataColumn("CategoryId", System.Type.GetType("System.String"));
                // Columns are added in this order, which is the column order consumers see. The
                // row-filling loop writes by column name, so it does not depend on this order.
                customerpropertytable.Columns.Add(column);
                customerpropertytable.Columns.Add(column1);
                customerpropertytable.Columns.Add(column2);
                customerpropertytable.Columns.Add(column3);
                customerpropertytable.Columns.Add(column4);
                customerpropertytable.Columns.Add(column5);
                customerpropertytable.Columns.Add(column6);
                customerpropertytable.Columns.Add(column7);
                customerpropertytable.Columns.Add(column8);
                customerpropertytable.Columns.Add(column9);
                // Rows are emitted sorted by job name using the default string comparer, which is
                // culture-aware, so the order can differ between machines with different cultures.
                foreach (JobsProperties mappedlogin in jobslist.OrderBy(
                job => job.Name))
                {
                    // NewRow only creates a row with the table's schema. The row becomes part of
                    // the table at Rows.Add after its ten fields are set.
                    DataRow dr = customerpropertytable.NewRow();
                    dr["Name"] = mappedlogin.Name;
                    dr["Enabled"] = mappedlogin.Enabled;
                    dr["Status"] = mappedlogin.Status;
                    dr["LastRunOutcome"] = mappedlogin.LastRunOutcome;
                    dr["LastRun"] = mappedlogin.LastRun;
                    dr["NextRun"] = mappedlogin.NextRun;
                    dr["Category"] = mappedlogin.Category;
                    dr["Runnable"] = mappedlogin.Runnable;
                    dr["Scheduled"] = mappedlogin.Scheduled;
                    // The column is named CategoryId while the contract property is CategotyID.
                    // The row key must match the DataColumn name declared above, or the DataRow
                    // indexer throws an ArgumentException.
                    dr["CategoryId"] = mappedlogin.CategotyID;
                    customerpropertytable.Rows.Add(dr);
                }
            }
            else
            {
                throw new Exception("Failure In Connection");
            }
            // Returns the filled table. Both failure paths above throw instead of returning an
            // empty table.
            return customerpropertytable;
        }
        /// <summary>
        /// Copies the general settings of the job whose Name equals jobname. Each match overwrites
        /// the same object, so if several jobs matched, the last one's values would win. If none
        /// match, the returned object holds only its defaults.
        /// </summary>
        private Jobs_General GetJobGeneralProperties(string jobname)
        {
            Jobs_General GetJobGenralProperties = new Jobs_General();
            DataTable JobGenerals = new DataTable();
            Server srv = new Server(this.SMOConnection.ConnectionContext);
            if (srv != null)
            {
                JobServer job = srv.JobServer;
                if (job != null)
                {
                    // Scans every job instead of looking one up by key, so the cost of a lookup
                    // grows with the number of jobs on the server.
                    foreach (Job jobs in job.Jobs)
                    {
                        // String == compares ordinally and case-sensitively, so "Backup" does not
                        // match "backup". A null jobname matches only a job whose Name is null.
                        if (jobs.Name == jobname)
                        {
                            GetJobGenralProperties.Name = jobs.Name;
                            GetJobGenralProperties.Owner = jobs.OwnerLoginName;
                            GetJobGenralProperties.Category = jobs.Category;
                            GetJobGenralProperties.Description = jobs.Description;
                            // IsEnabled is kept as a bool here, unlike the yes/no text used by
                            // GetAllJobsProperties, so callers of the two methods must format it
                            // differently.
                            GetJobGenralProperties.IsEnabled = jobs.IsEnabled;
                            // The creation, modification and last-run dates are stored as strings
                            // using DateTime.ToString with the current culture, so the same job
                            // yields different text on machines with different regional settings.
                            GetJobGenralProperties.Created = jobs.DateCreated.ToString();
                            GetJobGenralProperties.LastModified = jobs.DateLastModified.ToString();
                            GetJobGenralProperties.LastExecuted = jobs.LastRunDate.ToString();
                        }
                    }
                }
                else
                {
                    // Same plain Exception as the other workers when JobServer is null. The match
                    // loop is skipped entirely on that path.
                    throw new Exception("No jobs Assigned In This Server");
                }
            }
            else
            {
                throw new Exception("Failure In Connection");
            }
            // Returns the filled object, or a Jobs_General with default values when no job name
            // matched.
            return GetJobGenralProperties;


        }
        /// <summary>
        /// Lists the steps of the job named jobname, turning each step's subsystem and its success
        /// and failure actions into fixed English phrases. Steps of every matching job go into one
        /// list, and the DataTable is built once after the scan, sorted by step ID. The returned
        /// Jobs_Steps carries the table in StepTables; its own Step, Name, Type, OnSuccess and
        /// OnFailure fields hold whatever the last processed step set.
        /// </summary>
        private Jobs_Steps GetJobsStepsProperties(string jobname)
        {
            // Scratch object that is written for each step and is also the return value. Its
            // values are copied out per step at steplist.Add, so list entries do not alias it.
            Jobs_Steps GetJobStepsProperties = new Jobs_Steps();
            var steplist = new List<Jobs_Steps>();
            // The table is built after the scan whether or not a job matched. When no job matches,
            // StepTables still gets the five columns and no rows.
            DataTable jobsteptable = new DataTable();
            Server srv = new Server(this.SMOConnection.ConnectionContext);
            if (srv != null)
            {
                JobServer job = srv.JobServer;
                if (job != null)
                {
                    foreach (Job jobs in job.Jobs)
                    {
                        if (jobs.Name == jobname)
                        {

                            // JobSteps is walked in collection order. The final row order comes
                            // from the OrderBy further down, not from this loop.
                            foreach (JobStep steps in jobs.JobSteps)
                            {
                                // The step ID is stored as text, which decides how the table is
                                // sorted later.
                                GetJobStepsProperties.Step = steps.ID.ToString();
                                GetJobStepsProperties.Name = steps.Name;
                                // Maps the SMO AgentSubSystem value to the label shown for the
                                // step type. The else-if chain covers twelve subsystems, testing
                                // each with Equals against one enum constant.
                                if (steps.SubSystem.Equals(AgentSubSystem.TransactSql))
                                {
                                    GetJobStepsProperties.Type = "Transact-SQL script(T-SQL)";
                                }
                                else if (steps.SubSystem.Equals(AgentSubSystem.ActiveScripting))
                                {
                                    GetJobStepsProperties.Type = "ActiveX Script";
                                }
                                else if (steps.SubSystem.Equals(AgentSubSystem.AnalysisCommand))
                                {
                                    GetJobStepsProperties.Type = "SQL Server Analysis Services Command";
                                }
                                else if (steps.SubSystem.Equals(AgentSubSystem.AnalysisQuery))
                                {
                                    GetJobStepsProperties.Type = "SQL Server Analysis Services Query";
                                }
                                else if (steps.SubSystem.Equals(AgentSubSystem.CmdExec))
                                {
                                    GetJobStepsProperties.Type = "Operating System(CmdExec)";
                                }
                                else if (steps.SubSystem.Equals(AgentSubSystem.Distribution))
                                {
                                    GetJobStepsProperties.Type = "Replication Distributor";
                                }
                                else if (steps.SubSystem.Equals(AgentSubSystem.LogReader))
                                {
                                    GetJobStepsProperties.Type = "Replication Transaction-Log Reader";
                                }
                                else if (steps.SubSystem.Equals(AgentSubSystem.Merge))
                                {
                                    GetJobStepsProperties.Type = "Replication Merge";
                                }
                                else if (steps.SubSystem.Equals(AgentSubSystem.PowerShell))
                                {
                                    GetJobStepsProperties.Type = "PowerShell";
                                }
                                else if (steps.SubSystem.Equals(AgentSubSystem.QueueReader))
                                {
                                    GetJobStepsProperties.Type = "Replication Queue Reader";
                                }
                                else if (steps.SubSystem.Equals(AgentSubSystem.Snapshot))
                                {
                                    GetJobStepsProperties.Type = "Replication Snapshot";
                                }
                                else if (steps.SubSystem.Equals(AgentSubSystem.Ssis))
                                {
                                    GetJobStepsProperties.Type = "SQL Server Integration Services Packages";
                                }

                                // OnSuccessAction is mapped over the four StepCompletionAction
                                // values QuitWithSuccess, QuitWithFailure, GoToStep and
                                // GoToNextStep. The text does not say which step a GoToStep action
                                // targets.
                                if (steps.OnSuccessAction.Equals(StepCompletionAction.QuitWithSuccess))
                                {
                                    GetJobStepsProperties.OnSuccess = "Quit the job reporting success";
                                }
                                else if (steps.OnSuccessAction.Equals(StepCompletionAction.QuitWithFailure))
                                {
                                    GetJobStepsProperties.OnSuccess = "Quit the job reporting failure";
                                }
                                else if (steps.OnSuccessAction.Equals(StepCompletionAction.GoToStep))
                                {
                                    GetJobStepsProperties.OnSuccess = "Go to the reporting step";
                                }
                                else if (steps.OnSuccessAction.Equals(StepCompletionAction.GoToNextStep))
                                {
                                    GetJobStepsProperties.OnSuccess = "Go to the  next reporting step";
                                }

                                // OnFailAction uses the same four phrases as OnSuccessAction, so
                                // the two columns can be told apart only by their column names,
                                // not by their text.
                                if (steps.OnFailAction.Equals(StepCompletionAction.QuitWithSuccess))
                                {
                                    GetJobStepsProperties.OnFailure = "Quit the job reporting success";
                                }
                                else if (steps.OnFailAction.Equals(StepCompletionAction.QuitWithFailure))
                                {
                                    GetJobStepsProperties.OnFailure = "Quit the job reporting failure";
                                }
                                else if (steps.OnFailAction.Equals(StepCompletionAction.GoToStep))
                                {
                                    GetJobStepsProperties.OnFailure = "Go to the reporting step";
                                }
                                else if (steps.OnFailAction.Equals(StepCompletionAction.GoToNextStep))
                                {
                                    GetJobStepsProperties.OnFailure = "Go to the  next reporting step";
                                }

                                // Copies the five display fields into a new Jobs_Steps for the
                                // list. StepTables is not copied, so list entries carry only row
                                // data.
                                steplist.Add(new Jobs_Steps
                                {
                                    Step = GetJobStepsProperties.Step,
                                    Name = GetJobStepsProperties.Name,
                                    Type = GetJobStepsProperties.Type,
                                    OnSuccess = GetJobStepsProperties.OnSuccess,
                                    OnFailure = GetJobStepsProperties.OnFailure,
                                });



                            }
                        }
                    }
                }

                else
                {
                    // A null JobServer throws before the step table is built, so StepTables is
                    // never set on this path.
                    throw new Exception("No jobs Assigned In This Server");
                }

                //adding Data columns
                DataColumn stepcolumn = new DataColumn("Step", System.Type.GetType("System.String"));
                DataColumn namecolumn = new DataColumn("Name", System.Type.GetType("System.String"));
                DataColumn typecolumn = new DataColumn("Type", System.Type.GetType("System.String"));
                // The column is named "On Succes", and the row loop writes to that exact key.
                // Renaming the column means changing both places, or the DataRow indexer throws.
                DataColumn successcolumn = new DataColumn("On Succes", System.Type.GetType("System.String"));
                DataColumn failurecolumn = new DataColumn("On Failure", System.Type.GetType("System.String"));
                jobsteptable.Columns.Add(stepcolumn);
                jobsteptable.Columns.Add(namecolumn);
                jobsteptable.Columns.Add(typecolumn);
                jobsteptable.Columns.Add(successcolumn);
                jobsteptable.Columns.Add(failurecolumn);
                // Rows are sorted by Step, which is a string, so the order is textual. With step
                // IDs 1, 2 and 10, the rows come out as 1, 10, 2.
                foreach (Jobs_Steps mappedlogin in steplist.OrderBy(
                job => job.Step))
                {
                    DataRow dr = jobsteptable.NewRow();
                    dr["Step"] = mappedlogin.Step;
                    dr["Name"] = mappedlogin.Name;
                    dr["Type"] = mappedlogin.Type;
                    dr["On Succes"] = mappedlogin.OnSuccess;
                    dr["On Failure"] = mappedlogin.OnFailure;
                    jobsteptable.Rows.Add(dr);
                }
                // Attaching the finished table to the returned object is the only way the step
                // rows reach the caller.
                GetJobStepsProperties.StepTables = jobsteptable;
            }
            else
            {
                throw new Exception("Failure In Connection");
            }
            // Returns the scratch object with StepTables set, including on the no-match path.
            return GetJobStepsProperties;
        }
        /// <summary>
        /// Turns each schedule of the named job into a readable sentence, one row per schedule,
        /// sorted by ID. Five frequency types are handled: Daily, AutoStart, MonthlyRelative,
        /// Monthly and Weekly. A schedule of any other type, such as OneTime or OnIdle, adds no
        /// row. Each type test uses Equals on a single value, so at most one block runs per
        /// schedule even though the blocks are separate if statements.
        /// </summary>
        private Jobs_Schedules GetJobsScheduleProperties(string jobname)
        {
            Jobs_Schedules GetJobScheduleProperties = new Jobs_Schedules();
            var schedulelist = new List<Jobs_Schedules>();
            DataTable jobSchedulelist = new DataTable();
            // StringBuilder used only by the Daily and AutoStart branches. It is cleared after
            // each use so that one schedule's text does not run into the next.
            StringBuilder Description = new StringBuilder();
            // Holds the sentence for the MonthlyRelative, Monthly and Weekly branches. It is
            // declared outside the loop and reassigned for each schedule.
            string description = null;
            Server srv = new Server(this.SMOConnection.ConnectionContext);
            if (srv != null)
            {
                JobServer job = srv.JobServer;
                if (job != null)
                {
                    foreach (Job jobs in job.Jobs)
                    {

                        // Only jobs whose Name equals jobname exactly, with an ordinal and
                        // case-sensitive comparison, are expanded. All other jobs are skipped.
                        if (jobs.Name == jobname)
                        {

                            // Each schedule attached to the job is visited once. Id, Name and
                            // Enabled are set on the scratch object first, and the frequency
                            // branches below copy them into the list entry along with the
                            // description.
                            foreach (JobSchedule schedule in jobs.JobSchedules)
                            {
                                // The schedule ID is kept as text, which later gives a textual
                                // sort order for the rows.
                                GetJobScheduleProperties.Id = schedule.ID.ToString();
                                GetJobScheduleProperties.Name = schedule.Name;
                                if (schedule.IsEnabled.Equals(true))
                                {
                                    GetJobScheduleProperties.Enabled = "yes";
                                }
                                else
                                {
                                    GetJobScheduleProperties.Enabled = "no";
                                }
                                // Daily sentences start with "Occurs every day" and then add the
                                // sub-day part. ActiveStartTimeOfDay and ActiveEndTimeOfDay are
                                // TimeSpans, so a schedule every 15 minutes from 08:00 to 18:00
                                // yields "Occurs every day every 15 minute(s) between 08:00:00 and
                                // 18:00:00". FrequencyRecurrenceFactor is not used in this branch.
                                if (schedule.FrequencyTypes.Equals(FrequencyTypes.Daily))
                                {
                                    Description.Append("Occurs every day");
                                    if (schedule.FrequencySubDayTypes.Equals(FrequencySubDayTypes.Minute))
                                    {
                                        Description.Append(" every " + schedule.FrequencySubDayInterval.ToString() + " minute(s) between " + schedule.ActiveStartTimeOfDay.ToString() + " and " + schedule.ActiveEndTimeOfDay.ToString());



                                    }
                                    else if (schedule.FrequencySubDayTypes.Equals(FrequencySubDayTypes.Hour))
                                    {
                                        Description.Append(" every " + schedule.FrequencySubDayInterval.ToString() + " hour(s) between " + schedule.ActiveStartTimeOfDay.ToString() + " and " + schedule.ActiveEndTimeOfDay.ToString());


                                    }
                                    else if (schedule.FrequencySubDayTypes.Equals(FrequencySubDayTypes.Second))
                                    {
                                        Description.Append(" every " + schedule.FrequencySubDayInterval.ToString() + " second(s) between " + schedule.ActiveStartTimeOfDay.ToString() + " and " + schedule.ActiveEndTimeOfDay.ToString());


                                    }

                                    else if (schedule.FrequencySubDayTypes.Equals(FrequencySubDayTypes.Once))
                                    {
                                        // For a single run per day, the text gives the start time
                                        // and ActiveStartDate instead of an interval and an end
                                        // time.
                                        Description.Append("at " + schedule.ActiveStartTimeOfDay.ToString() + ".Schedule will be used starting on " + schedule.ActiveStartDate.ToString());
                                    }


                                    // The row is added after the inner sub-day chain, so each
                                    // daily schedule produces one row whichever sub-day branch
                                    // matched. If none matched, the text is just "Occurs every
                                    // day".
                                    GetJobScheduleProperties.Description = Description.ToString();
                                    schedulelist.Add(new Jobs_Schedules
                                    {
                                        Id = GetJobScheduleProperties.Id,
                                        Name = GetJobScheduleProperties.Name,
                                        Enabled = GetJobScheduleProperties.Enabled,
                                        Description = GetJobScheduleProperties.Description
                                    });
                                    // Clear is needed because Description is shared across
                                    // iterations. Without it, the next Daily or AutoStart schedule
                                    // would have this text prepended.
                                    Description.Clear();

                                }
                                // AutoStart schedules get a fixed sentence and no timing values.
                                if (schedule.FrequencyTypes.Equals(FrequencyTypes.AutoStart))
                                {
                                    Description.Append("Starts automatically when SQL Server Agent starts");
                                    GetJobScheduleProperties.Description = Description.ToString();
                                    schedulelist.Add(new Jobs_Schedules
                                    {
                                        Id = GetJobScheduleProperties.Id,
                                        Name = GetJobScheduleProperties.Name,
                                        Enabled = GetJobScheduleProperties.Enabled,
                                        Description = GetJobScheduleProperties.Description
                                    });
                                    Description.Clear();


                                }
                                // MonthlyRelative schedules, such as the first Monday of each
                                // month, combine an ordinal word from FrequencyRelativeIntervals
                                // with a day word from FrequencyInterval. A row is added only when
                                // FrequencySubDayTypes is Once, Hour, Second or Minute; for any
                                // other value, this schedule adds nothing.
                                if (schedule.FrequencyTypes.Equals(FrequencyTypes.MonthlyRelative))
                                {


                                    // FrequencyInterval selects the day word: 1 for Sunday through
                                    // 7 for Saturday, then 8, 9 and 10 for day, weekday and
                                    // weekend day. Out-of-range values give null, which string
                                    // concatenation treats as an empty string.
                                    string daysselection = GetRelativeDaySelection(schedule.FrequencyInterval);
                                    // FrequencyRelativeIntervals gives the ordinal word. For
                                    // example, First with FrequencyInterval 2, recurrence factor 1
                                    // and a start time of 09:00 begins "Occurs every first Monday
                                    // of every 1 month(s) at 09:00:00", followed by the date part.
                                    string intervals = GetFreqencyInterval(schedule.FrequencyRelativeIntervals);
                                    if (schedule.FrequencySubDayTypes.Equals(FrequencySubDayTypes.Once))
                                    {
                                        // An ActiveEndDate of 31 December 9999 is treated as
                                        // open-ended, so only a start date is shown; any other end
                                        // date produces a start-to-end range. In both forms the
                                        // start shown is the schedule's DateCreated, formatted
                                        // with ToShortDateString under the current culture.
                                        if (schedule.ActiveEndDate == new DateTime(9999, 12, 31))
                                        {
                                            description = "Occurs every " + intervals + " " + daysselection + " of every " + schedule.FrequencyRecurrenceFactor.ToString() + " month(s) at " + schedule.ActiveStartTimeOfDay.ToString() + ".Schedule will be used starting on" + schedule.DateCreated.ToShortDateString();
                                        }
                                        else
                                        {
                                            description = "Occurs every " + intervals + " " + daysselection + " of every " + schedule.FrequencyRecurrenceFactor.ToString() + " month(s) at " + schedule.ActiveStartTimeOfDay.ToString() + ".Schedule will be used between " + schedule.DateCreated.ToShortDateString() + " and " + schedule.ActiveEndDate.ToShortDateString();
                                        }
                                        // In the MonthlyRelative block, each sub-day branch sets
                                        // description and adds its own row, whereas in the Daily
                                        // block the add follows the inner chain.
                                        GetJobScheduleProperties.Description = description;
                                        schedulelist.Add(new Jobs_Schedules
                                        {
                                            Id = GetJobScheduleProperties.Id,
                                            Name = GetJobScheduleProperties.Name,
                                            Enabled = GetJobScheduleProperties.Enabled,
                                            Description = GetJobScheduleProperties.Description
                                        });



                                    }
                                    else if (schedule.FrequencySubDayTypes.Equals(FrequencySubDayTypes.Hour))
                                    {
                                        // The Hour, Second and Minute branches share one template
                                        // that differs only in the unit word. Each repeats the
                                        // same open-ended end-date test and puts
                                        // FrequencySubDayInterval and the active time window into
                                        // the sentence.
                                        if (schedule.ActiveEndDate == new DateTime(9999, 12, 31))
                                        {
                                            description = "Occurs every " + intervals + " " + daysselection + " of every " + schedule.FrequencyRecurrenceFactor.ToString() + " month(s) at every " + schedule.FrequencySubDayInterval.ToString() + " hour(s) between " + schedule.ActiveStartTimeOfDay.ToString() + " and " + schedule.ActiveEndTimeOfDay.ToString() + ".Schedule will be used starting on" + schedule.DateCreated.ToShortDateString();
                                        }
                                        else
                                        {
                                            description = "Occurs every " + intervals + " " + daysselection + " of every " + schedule.FrequencyRecurrenceFactor.ToString() + " month(s) at every " + schedule.FrequencySubDayInterval.ToString() + " hour(s) between " + schedule.ActiveStartTimeOfDay.ToString() + " and " + schedule.ActiveEndTimeOfDay.ToString() + ".Schedule will be used between " + schedule.DateCreated.ToShortDateString() + " and " + schedule.ActiveEndDate.ToShortDateString();

                                        }


                                        GetJobScheduleProperties.Description = description;
                                        schedulelist.Add(new Jobs_Schedules
                                        {
                                            Id = GetJobScheduleProperties.Id,
                                            Name = GetJobScheduleProperties.Name,
                                            Enabled = GetJobScheduleProperties.Enabled,
                                            Description = GetJobScheduleProperties.Description
                                        });
                                    }

                                    else if (schedule.FrequencySubDayTypes.Equals(FrequencySubDayTypes.Second))
                                    {
                                        // Same template with seconds as the unit, for example
                                        // "every 30 second(s) between" the start and end times of
                                        // day.
                                        if (schedule.ActiveEndDate == new DateTime(9999, 12, 31))
                                        {
                                            description = "Occurs every " + intervals + " " + daysselection + " of every " + schedule.FrequencyRecurrenceFactor.ToString() + " month(s) at every " + schedule.FrequencySubDayInterval.ToString() + " second(s) between " + schedule.ActiveStartTimeOfDay.ToString() + " and " + schedule.ActiveEndTimeOfDay.ToString() + ".Schedule will be used starting on" + schedule.DateCreated.ToShortDateString();
                                        }
                                        else
                                        {
                                            description = "Occurs every " + intervals + " " + daysselection + " of every " + schedule.FrequencyRecurrenceFactor.ToString() + " month(s) at every " + schedule.FrequencySubDayInterval.ToString() + " second(s) between " + schedule.ActiveStartTimeOfDay.ToString() + " and " + schedule.ActiveEndTimeOfDay.ToString() + ".Schedule will be used between " + schedule.DateCreated.ToShortDateString() + " and " + schedule.ActiveEndDate.ToShortDateString();

                                        }
                                        GetJobScheduleProperties.Description = description;
                                        schedulelist.Add(new Jobs_Schedules
                                        {
                                            Id = GetJobScheduleProperties.Id,
                                            Name = GetJobScheduleProperties.Name,
                                            Enabled = GetJobScheduleProperties.Enabled,
                                            Description = GetJobScheduleProperties.Description
                                        });
                                    }

                                    else if (schedule.FrequencySubDayTypes.Equals(FrequencySubDayTypes.Minute))
                                    {
                                        // Same template with minutes as the unit.
                                        // FrequencySubDayInterval supplies the count, so an
                                        // interval of 10 reads "every 10 minute(s)".
                                        if (schedule.ActiveEndDate == new DateTime(9999, 12, 31))
                                        {
                                            description = "Occurs every " + intervals + " " + daysselection + " of every " + schedule.FrequencyRecurrenceFactor.ToString() + " month(s) at every " + schedule.FrequencySubDayInterval.ToString() + " minute(s) between " + schedule.ActiveStartTimeOfDay.ToString() + " and " + schedule.ActiveEndTimeOfDay.ToString() + ".Schedule will be used starting on" + schedule.DateCreated.ToShortDateString();
                                        }
                                        else
                                        {
                                            description = "Occurs every " + intervals + " " + daysselection + " of every " + schedule.FrequencyRecurrenceFactor.ToString() + " month(s) at every " + schedule.FrequencySubDayInterval.ToString() + " minute(s) between " + schedule.ActiveStartTimeOfDay.ToString() + " and " + schedule.ActiveEndTimeOfDay.ToString() + ".Schedule will be used between " + schedule.DateCreated.ToShortDateString() + " and " + schedule.ActiveEndDate.ToShortDateString();
                                        }
                                        GetJobScheduleProperties.Description = description;
                                        schedulelist.Add(new Jobs_Schedules
                                        {
                                            Id = GetJobScheduleProperties.Id,
                                            Name = GetJobScheduleProperties.Name,
                                            Enabled = GetJobScheduleProperties.Enabled,
                                            Description = GetJobScheduleProperties.Description
                                        });
                                    }








                                }

                                // Monthly schedules run on a fixed day of the month taken from
                                // FrequencyInterval, and FrequencyRecurrenceFactor gives how many
                                // months apart the runs are.
                                if (schedule.FrequencyTypes.Equals(FrequencyTypes.Monthly))
                                {

                                    // A factor of exactly 1 selects the "every month on day N"
                                    // wording for the repeating sub-day cases. Any other factor,
                                    // including 0, goes to the branch that names the factor.
                                    if (schedule.FrequencyRecurrenceFactor == 1)
                                    {
                                        if (schedule.FrequencySubDayTypes.Equals(FrequencySubDayTypes.Hour))
                                        {
                                            description = "Occurs every month on day " + schedule.FrequencyInterval.ToString() + " every " + schedule.FrequencySubDayInterval.ToString() + "hours(s) between " + schedule.ActiveStartTimeOfDay.ToString() + " and " + schedule.ActiveEndTimeOfDay.ToString();
                                        }
                                        else if (schedule.FrequencySubDayTypes.Equals(FrequencySubDayTypes.Minute))
                                        {
                                            description = "Occurs every month on day " + schedule.FrequencyInterval.ToString() + " every " + schedule.FrequencySubDayInterval.ToString() + "minute(s) between " + schedule.ActiveStartTimeOfDay.ToString() + " and " + schedule.ActiveEndTimeOfDay.ToString();
                                        }
                                        else if (schedule.FrequencySubDayTypes.Equals(FrequencySubDayTypes.Second))
                                        {
                                            description = "Occurs every month on day " + schedule.FrequencyInterval.ToString() + " every " + schedule.FrequencySubDayInterval.ToString() + "second(s) between " + schedule.ActiveStartTimeOfDay.ToString() + " and " + schedule.ActiveEndTimeOfDay.ToString();
                                        }
                                        else if (schedule.FrequencySubDayTypes.Equals(FrequencySubDayTypes.Once))
                                        {
                                            // With factor 1 and a single daily run, the sentence
                                            // still names the factor. Day 15 at 09:00 gives
                                            // "Occurs every 1 month(s) on day 15 of that month at
                                            // 09:00:00", followed by the DateCreated start date.
                                            description = "Occurs every " + schedule.FrequencyRecurrenceFactor.ToString() + " month(s) on day " + schedule.FrequencyInterval.ToString() + " of that month at " + schedule.ActiveStartTimeOfDay.ToString() + " Schedule will be used starting on " + schedule.DateCreated.ToShortDateString();
                                        }
                                    }
                                    else
                                    {
                                        // For factors other than 1, the sentence names the factor
                                        // and the day. For example, factor 3 on day 10 begins
                                        // "Occurs every 3 month(s) on day 10 of that month".
                                        if (schedule.FrequencySubDayTypes.Equals(FrequencySubDayTypes.Hour))
                                        {
                                            description = "Occurs every " + schedule.FrequencyRecurrenceFactor.ToString() + " month(s) on day " + schedule.FrequencyInterval.ToString() + " of that month every " + schedule.FrequencySubDayInterval.ToString() + " hours(s) between " + schedule.ActiveStartTimeOfDay.ToString() + " and " + schedule.ActiveEndTimeOfDay.ToString();
                                        }
                                        else if (schedule.FrequencySubDayTypes.Equals(FrequencySubDayTypes.Minute))
                                        {
                                            description = "Occurs every " + schedule.FrequencyRecurrenceFactor.ToString() + " month(s) on day " + schedule.FrequencyInterval.ToString() + " of that month every " + schedule.FrequencySubDayInterval.ToString() + " minute(s) between " + schedule.ActiveStartTimeOfDay.ToString() + " and " + schedule.ActiveEndTimeOfDay.ToString();
                                        }
                                        else if (schedule.FrequencySubDayTypes.Equals(FrequencySubDayTypes.Second))
                                        {
                                            description = "Occurs every " + schedule.FrequencyRecurrenceFactor.ToString() + " month(s) on day " + schedule.FrequencyInterval.ToString() + " of that month every " + schedule.FrequencySubDayInterval.ToString() + " second(s) between " + schedule.ActiveStartTimeOfDay.ToString() + " and " + schedule.ActiveEndTimeOfDay.ToString();
                                        }
                                        else if (schedule.FrequencySubDayTypes.Equals(FrequencySubDayTypes.Once))
                                        {
                                            description = "Occurs every " + schedule.FrequencyRecurrenceFactor.ToString() + " month(s) on day " + schedule.FrequencyInterval.ToString() + " of that month at " + schedule.ActiveStartTimeOfDay.ToString() + " Schedule will be used starting on " + schedule.DateCreated.ToShortDateString();
                                        }
                                    }
                                    // One row is added per Monthly schedule after the inner
                                    // chains. The text comes from whichever branch above last
                                    // assigned description.
                                    GetJobScheduleProperties.Description = description;
                                    schedulelist.Add(new Jobs_Schedules
                                    {
                                        Id = GetJobScheduleProperties.Id,
                                        Name = GetJobScheduleProperties.Name,
                                        Enabled = GetJobScheduleProperties.Enabled,
                                        Description = GetJobScheduleProperties.Description
                                    });
                                }
                                // Weekly schedules store their days as a bit mask in
                                // FrequencyInterval.
                                if (schedule.FrequencyTypes.Equals(FrequencyTypes.Weekly))
                                {
                                    // GetDaysSelection turns the bit mask into a comma-separated
                                    // list of day names. A mask outside 1 to 127 gives null, which
                                    // adds nothing to the sentence.
                                    string daysselection = GetDaysSelection(schedule.FrequencyInterval);
                                    // The sentence form depends on FrequencyInterval. A value of 1
                                    // uses the "every Week" wording; any other value uses the
                                    // wording that includes FrequencyRecurrenceFactor. Both give
                                    // the start time and ActiveStartDate.
                                    if (schedule.FrequencyInterval == 1)
                                    {
                                        description = "Occurs every Week on " + daysselection + "at " + schedule.ActiveStartTimeOfDay.ToString() + ".Schedule will be used starting on " + schedule.ActiveStartDate.ToString();
                                    }
                                    else
                                    {

                                        description = "Occurs every " + schedule.FrequencyRecurrenceFactor + "  Week(s) on " + daysselection + "at " + schedule.ActiveStartTimeOfDay.ToString() + ".Schedule will be used starting on " + schedule.ActiveStartDate.ToString();

                                    }
                                    // One row per Weekly schedule, added after the sentence is
                                    // chosen.
                                    GetJobScheduleProperties.Description = description;
                                    schedulelist.Add(new Jobs_Schedules
                                    {
                                        Id = GetJobScheduleProperties.Id,
                                        Name = GetJobScheduleProperties.Name,
                                        Enabled = GetJobScheduleProperties.Enabled,
                                        Description = GetJobScheduleProperties.Description
                                    });
                                }

                            }
                            // The columns are created inside the name match, after all of that
                            // job's schedules have been collected. As a result, a ScheduledList
                            // table is built only when a job matched.
                            DataColumn idcolumn = new DataColumn("ID", System.Type.GetType("System.String"));
                            DataColumn namecolumn = new DataColumn("Name", System.Type.GetType("System.String"));
                            DataColumn enablecollumn = new DataColumn("Enabled", System.Type.GetType("System.String"));
                            DataColumn descriptioncollumn = new DataColumn("Description", System.Type.GetType("System.String"));
                            jobSchedulelist.Columns.Add(idcolumn);
                            jobSchedulelist.Columns.Add(namecolumn);
                            jobSchedulelist.Columns.Add(enablecollumn);
                            jobSchedulelist.Columns.Add(descriptioncollumn);
                            // Rows are sorted by the ID string, so IDs sort as text. With IDs 9
                            // and 12, the row for 12 comes first.
                            foreach (Jobs_Schedules mappedlogin in schedulelist.OrderBy(
                                job => job.Id))
                            {
                                DataRow dr = jobSchedulelist.NewRow();
                                dr["ID"] = mappedlogin.Id;
                                dr["Name"] = mappedlogin.Name;
                                dr["Enabled"] = mappedlogin.Enabled;
                                dr["Description"] = mappedlogin.Description;
                                jobSchedulelist.Rows.Add(dr);
                            }
                            // Attaching the table here is the only way the schedule rows reach the
                            // caller. The returned object's Id, Name, Enabled and Description hold
                            // the values from the last schedule processed.
                            GetJobScheduleProperties.ScheduledList = jobSchedulelist;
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
            // Returns the scratch object. If no job matched, this method set neither a
            // ScheduledList nor any schedule field on it.
            return GetJobScheduleProperties;


        }
        /// <summary>
        /// Maps a FrequencyRelativeIntervals value to the lower-case ordinal word used in
        /// MonthlyRelative sentences.
        /// </summary>
        private string GetFreqencyInterval(FrequencyRelativeIntervals intervals)
        {
            string relativeinterval = null;
            if (intervals.Equals(FrequencyRelativeIntervals.First))
            {
                relativeinterval = "first";
            }
            else if (intervals.Equals(FrequencyRelativeIntervals.Second))
            {
                relativeinterval = "second";
            }
            else if (intervals.Equals(FrequencyRelativeIntervals.Third))
            {
                relativeinterval = "third";
            }
            else if (intervals.Equals(FrequencyRelativeIntervals.Fourth))
            {
                relativeinterval = "fourth";
            }
            else if (intervals.Equals(FrequencyRelativeIntervals.Last))
            {
                relativeinterval = "last";
            }
            // A value that matches none of the five branches returns null.
            return relativeinterval;
        }
        /// <summary>
        /// Looks up the day word for a MonthlyRelative schedule by position: the array index is
        /// frequencyinterval - 1, so 1 gives Sunday, 7 gives Saturday and 10 gives weekend day.
        /// </summary>
        private string GetRelativeDaySelection(int frequencyinterval)
        {
            string[] days = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "day", "weekday", "weekend day" };
            // The bounds test keeps the index inside the ten-entry array. A value of 0, a negative
            // number or anything above 10 returns null instead of throwing
            // IndexOutOfRangeException.
            return (frequencyinterval >= 1 && frequencyinterval <= days.Length) ? days[frequencyinterval - 1] : null;
        }
        /// <summary>
        /// Converts a Weekly schedule's day bit mask to text. Each bit stands for one day: 1
        /// Sunday, 2 Monday, 4 Tuesday, 8 Wednesday, 16 Thursday, 32 Friday, 64 Saturday. The
        /// switch spells out every sum from 1 to 127, listing days Monday first through Saturday
        /// and placing Sunday last.
        /// </summary>
        private string GetDaysSelection(int frequencyinterval)
        {
            string recurrenceInterval = null;
            // Worked example: Monday, Wednesday and Friday is 2 + 8 + 32 = 42, and case 42 returns
            // "Monday,Wednesday,Friday".
            switch (frequencyinterval)
            {
                case 1:
                    recurrenceInterval = "Sunday";
                    break;
                case 2:
                    recurrenceInterval = "Monday";
                    break;
                case 3:
                    // Shows the Sunday-last rule: 3 = 1 + 2, Sunday and Monday, yields
                    // "Monday,Sunday".
                    recurrenceInterval = "Monday,Sunday";
                    break;
                case 4:
                    recurrenceInterval = "Tuesday";
                    break;
                case 5:
                    recurrenceInterval = "Tuesday,Sunday";
                    break;
                case 6:
                    recurrenceInterval = "Monday,Tuesday";
                    break;
                case 7:
                    recurrenceInterval = "Monday,Tuesday,Sunday";
                    break;
                // Cases 8 to 15 are the combinations 0 to 7 with the Wednesday bit added. For
                // example, 10 = 8 + 2 gives "Monday,Wednesday".
                case 8:
                    recurrenceInterval = "Wednesday";
                    break;
                case 9:
                    recurrenceInterval = "Wednesday,Sunday";
                    break;
                case 10:
                    recurrenceInterval = "Monday,Wednesday";
                    break;
                case 11:
                    recurrenceInterval = "Monday,Wednesday,Sunday";
                    break;
                case 12:
                    recurrenceInterval = "Tuesday,Wednesday";
                    break;
                case 13:
                    recurrenceInterval = "Tuesday,Wednesday,Sunday";
                    break;
                case 14:
                    recurrenceInterval = " Monday,Tuesday,Wednesday";
                    break;
                case 15:
                    recurrenceInterval = "Monday,Tuesday,Wednesday,Sunday";
                    break;
                // Cases 16 to 31 repeat the combinations 0 to 15 with Thursday added. For example,
                // 17 = 16 + 1 gives "Thursday,Sunday".
                case 16:
                    recurrenceInterval = "Thursday";
                    break;
                case 17:
                    recurrenceInterval = "Thursday,Sunday";
                    break;
                case 18:
                    recurrenceInterval = " Monday,Thursday";
                    break;
                case 19:
                    recurrenceInterval = "Monday,Thursday,Sunday";
                    break;
                case 20:
                    recurrenceInterval = "Tuesday,Thursday";
                    break;
                case 21:
                    recurrenceInterval = "Tuesday,Thursday,Sunday";
                    break;
                case 22:
                    recurrenceInterval = "Monday,Tuesday,Thursday";
                    break;
                case 23:
                    recurrenceInterval = "Monday,Tuesday,Thursday,Sunday";
                    break;
                case 24:
                    recurrenceInterval = "Wednesday,Thursday";
                    break;
                case 25:
                    recurrenceInterval = "Wednesday,Thursday,Sunday";
                    break;
                case 26:
                    recurrenceInterval = "Monday,Wednesday,Thursday";
                    break;
                case 27:
                    recurrenceInterval = "Monday,Wednesday,Thursday,Sunday";
                    break;
                case 28:
                    recurrenceInterval = "Tuesday,Wednesday,Thursday";
                    break;
                case 29:
                    recurrenceInterval = "Tuesday,Wednesday,Thursday,Sunday";
                    break;
                case 30:
                    recurrenceInterval = "Monday,Tuesday,Wednesday,Thursday";
                    break;
                case 31:
                    recurrenceInterval = "Monday,Tuesday,Wednesday,Thursday,Sunday";
                    break;
                // Cases 32 to 63 repeat the combinations 0 to 31 with Friday added. For example,
                // 34 = 32 + 2 gives "Monday,Friday".
                case 32:
                    recurrenceInterval = "Friday";
                    break;
                case 33:
                    recurrenceInterval = "Friday,Sunday";
                    break;
                case 34:
                    recurrenceInterval = "Monday,Friday";
                    break;
                case 35:
                    recurrenceInterval = "Monday,Friday,Sunday";
                    break;
                case 36:
                    recurrenceInterval = "Tuesday,Friday";
                    break;
                case 37:
                    recurrenceInterval = "Tuesday,Friday,Sunday";
                    break;
                case 38:
                    recurrenceInterval = "Monday,Tuesday,Friday";
                    break;
                case 39:
                    recurrenceInterval = "Monday,Tuesday,Friday,Sunday";
                    break;
                case 40:
                    recurrenceInterval = "Wednesday,Friday";
                    break;
                case 41:
                    recurrenceInterval = "Wednesday,Friday,Sunday";
                    break;
                case 42:
                    recurrenceInterval = "Monday,Wednesday,Friday";
                    break;
                case 43:
                    recurrenceInterval = "Monday,Wednesday,Friday,Sunday";
                    break;
                case 44:
                    recurrenceInterval = "Tuesday,Wednesday,Friday";
                    break;
                case 45:
                    recurrenceInterval = "Tuesday,Wednesday,Friday,Sunday";
                    break;
                case 46:
                    recurrenceInterval = "Monday,Tuesday,Wednesday,Friday";
                    break;
                case 47:
                    recurrenceInterval = "Monday,Tuesday,Wednesday,Friday,Sunday";
                    break;
                case 48:
                    recurrenceInterval = "Thursday,Friday";
                    break;
                case 49:
                    recurrenceInterval = "Thursday,Friday,Sunday";
                    break;
                case 50:
                    recurrenceInterval = "Monday,Thursday,Friday";
                    break;
                case 51:
                    recurrenceInterval = "Monday,Thursday,Friday,Sunday";
                    break;
                case 52:
                    recurrenceInterval = "Tuesday,Thursday,Friday";
                    break;
                case 53:
                    recurrenceInterval = "Tuesday,Thursday,Friday,Sunday";
                    break;
                case 54:
                    recurrenceInterval = "Monday,Tuesday,Thursday,Friday";
                    break;
                case 55:
                    recurrenceInterval = "Monday,Tuesday,Thursday,Friday,Sunday";
                    break;
                case 56:
                    recurrenceInterval = "Wednesday,Thursday,Friday";
                    break;
                case 57:
                    recurrenceInterval = "Wednesday,Thursday,Friday,Sunday";
                    break;
                case 58:
                    recurrenceInterval = "Monday,Wednesday,Thursday,Friday";
                    break;
                case 59:
                    recurrenceInterval = "Monday,Wednesday,Thursday,Friday,Sunday";
                    break;
                case 60:
                    recurrenceInterval = "Tuesday,Wednesday,Thursday,Friday";
                    break;
                case 61:
                    recurrenceInterval = "Tuesday,Wednesday,Thursday,Friday,Sunday";
                    break;
                case 62:
                    recurrenceInterval = "Monday,Tuesday,Wednesday,Thursday,Friday";
                    break;
                case 63:
                    recurrenceInterval = "Monday,Tuesday,Wednesday,Thursday,Friday,Sunday";
                    break;
                // 64 alone is Saturday, the highest single bit. Cases 65 to 127 add Saturday to
                // each combination from 1 to 63, for example 65 = 64 + 1 for "Saturday,Sunday".
                case 64:
                    recurrenceInterval = "Saturday";
                    break;
                case 65:
                    recurrenceInterval = "Saturday,Sunday";
                    break;
                case 66:
                    recurrenceInterval = "Monday,Saturday";
                    break;
                case 67:
                    recurrenceInterval = "Monday,Saturday,Sunday";
                    break;
                case 68:
                    recurrenceInterval = "Tuesday,Saturday";
                    break;
                case 69:
                    recurrenceInterval = "Tuesday,Saturday,Sunday";
                    break;
                case 70:
                    recurrenceInterval = "Monday,Tuesday,Saturday";
                    break;
                case 71:
                    recurrenceInterval = "Monday,Tuesday,Saturday,Sunday";
                    break;
                case 72:
                    recurrenceInterval = "Wednesday,Saturday";
                    break;
                case 73:
                    recurrenceInterval = "Wednesday,Saturday,Sunday";
                    break;
                case 74:
                    recurrenceInterval = "Monday,Wednesday,Saturday";
                    break;
                case 75:
                    recurrenceInterval = "Monday,Wednesday,Saturday,Sunday";
                    break;
                case 76:
                    recurrenceInterval = "Tuesday,Wednesday,Saturday";
                    break;
                case 77:
                    recurrenceInterval = "Tuesday,Wednesday,Saturday,Sunday";
                    break;
                case 78:
                    recurrenceInterval = "Monday,Tuesday,Wednesday,Saturday";
                    break;
                case 79:
                    recurrenceInterval = "Monday,Tuesday,Wednesday,Saturday,Sunday";
                    break;
                case 80:
                    recurrenceInterval = "Thursday,Saturday";
                    break;
                case 81:
                    recurrenceInterval = "Thursday,Saturday,Sunday";
                    break;
                case 82:
                    recurrenceInterval = "Monday,Thursday,Saturday";
                    break;
                case 83:
                    recurrenceInterval = "Monday,Thursday,Saturday,Sunday";
                    break;
                case 84:
                    recurrenceInterval = "Tuesday,Thursday,Saturday";
                    break;
                case 85:
                    recurrenceInterval = "Tuesday,Thursday,Saturday,Sunday";
                    break;
                case 86:
                    recurrenceInterval = "Monday,Tuesday,Thursday,Saturday";
                    break;
                case 87:
                    recurrenceInterval = "Monday,Tuesday,Thursday,Saturday,Sunday";
                    break;
                case 88:
                    recurrenceInterval = "Wednesday,Thursday,Saturday";
                    break;
                case 89:
                    recurrenceInterval = "Wednesday,Thursday,Saturday,Sunday";
                    break;
                case 90:
                    recurrenceInterval = "Monday,Wednesday,Thursday,Saturday";
                    break;
                case 91:
                    recurrenceInterval = "Monday,Wednesday,Thursday,Saturday,Sunday";
                    break;
                case 92:
                    recurrenceInterval = "Tuesday,Wednesday,Thursday,Saturday";
                    break;
                case 93:
                    recurrenceInterval = "Tuesday,Wednesday,Thursday,Saturday,Sunday";
                    break;
                case 94:
                    recurrenceInterval = "Monday,Tuesday,Wednesday,Thursday,Saturday";
                    break;
                case 95:
                    recurrenceInterval = "Monday,Tuesday,Wednesday,Thursday,Saturday,Sunday";
                    break;
                case 96:
                    recurrenceInterval = "Friday,Saturday";
                    break;
                case 97:
                    recurrenceInterval = "Friday,Saturday,Sunday";
                    break;
                case 98:
                    recurrenceInterval = "Monday,Friday,Saturday";
                    break;
                case 99:
                    recurrenceInterval = "Monday,Friday,Saturday,Sunday";
                    break;
                case 100:
                    recurrenceInterval = "Tuesday,Friday,Saturday";
                    break;
                case 101:
                    recurrenceInterval = "Tuesday,Friday,Saturday,Sunday";
                    break;
                case 102:
                    recurrenceInterval = "Monday,Tuesday,Friday,Saturday";
                    break;
                case 103:
                    recurrenceInterval = "Monday,Tuesday,Friday,Saturday,Sunday";
                    break;
                case 104:
                    recurrenceInterval = "Wednesday,Friday,Saturday";
                    break;
                case 105:
                    recurrenceInterval = "Wednesday,Friday,Saturday,Sunday";
                    break;
                case 106:
                    recurrenceInterval = "Monday,Wednesday,Friday,Saturday";
                    break;
                case 107:
                    recurrenceInterval = "Monday,Wednesday,Friday,Saturday,Sunday";
                    break;
                case 108:
                    recurrenceInterval = "Tuesday,Wednesday,Friday,Saturday";
                    break;
                case 109:
                    recurrenceInterval = "Tuesday,Wednesday,Friday,Saturday,Sunday";
                    break;
                case 110:
                    recurrenceInterval = " Monday,Tuesday,Wednesday,Friday,Saturday";
                    break;
                case 111:
                    recurrenceInterval = "Monday,Tuesday,Wednesday,Friday,Saturday,Sunday";
                    break;
                case 112:
                    recurrenceInterval = "Thursday,Friday,Saturday";
                    break;
                case 113:
                    recurrenceInterval = "Thursday,Friday,Saturday,Sunday";
                    break;
                case 114:
                    recurrenceInterval = "Monday,Thursday,Friday,Saturday";
                    break;
                case 115:
                    recurrenceInterval = "Monday,Thursday,Friday,Saturday,Sunday";
                    break;
                case 116:
                    recurrenceInterval = "Tuesday,Thursday,Friday,Saturday";
                    break;
                case 117:
                    recurrenceInterval = "Tuesday,Thursday,Friday,Saturday,Sunday";
                    break;
                case 118:
                    recurrenceInterval = "Monday,Tuesday,Thursday,Friday,Saturday";
                    break;
                case 119:
                    recurrenceInterval = "Monday,Tuesday,Thursday,Friday,Saturday,Sunday";
                    break;
                case 120:
                    recurrenceInterval = "Wednesday,Thursday,Friday,Saturday";
                    break;
                case 121:
                    recurrenceInterval = "Wednesday,Thursday,Friday,Saturday,Sunday";
                    break;
                case 122:
                    recurrenceInterval = "Monday,Wednesday,Thursday,Friday,Saturday";
                    break;
                case 123:
                    recurrenceInterval = "Monday,Wednesday,Thursday,Friday,Saturday,Sunday";
                    break;
                case 124:
                    recurrenceInterval = "Tuesday,Wednesday,Thursday,Friday,Saturday";
                    break;
                case 125:
                    recurrenceInterval = "Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday";
                    break;
                case 126:
                    recurrenceInterval = "Monday,Tuesday,Wednesday,Thursday,Friday,Saturday";
                    break;
                // 127 has all seven bits set and lists every day of the week.
                case 127:
                    recurrenceInterval = "Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday";
                    break;


            }
            // Values outside 1 to 127, including 0, match no case and return null.
            return recurrenceInterval;
        }
        /// <summary>
        /// Lists the alerts on the server that are tied to the job named jobname, with their
        /// enabled state and alert type, sorted by alert name. This worker reads JobServer.Alerts
        /// rather than the job list. A job with no alerts gives a table with its three columns and
        /// no rows.
        /// </summary>
        private Jobs_Alerts GetJobsAlertProperties(string jobname = null)
        {
            Jobs_Alerts GetJobAlertProperties = new Jobs_Alerts();
            var jobsAlertlist = new List<Jobs_Alerts>();
            DataTable jobsAlertTable = new DataTable();
            Server srv = new Server(this.SMOConnection.ConnectionContext);
            if (srv != null)
            {
                JobServer job = srv.JobServer;
                if (job != null)
                {
                    foreach (Alert alerts in job.Alerts)
                    {
                        // Ordinal == on JobName. With the default null jobname, only alerts whose
                        // JobName is null match.
                        if (alerts.JobName == jobname)
                        {
                            GetJobAlertProperties.Name = alerts.Name;
                            if (alerts.IsEnabled.Equals(true))
                            {
                                GetJobAlertProperties.Enabled = "yes";
                            }
                            else
                            {
                                GetJobAlertProperties.Enabled = "no";
                            }
                            // AlertType is an SMO enum whose member name is shown unchanged, for
                            // example SqlServerEvent.
                            GetJobAlertProperties.Type = alerts.AlertType.ToString();
                            // Copies the three display fields into a new Jobs_Alerts, so the
                            // scratch object reused across alerts is not shared by the list
                            // entries.
                            jobsAlertlist.Add(new Jobs_Alerts
                            {
                                Name = GetJobAlertProperties.Name,
                                Enabled = GetJobAlertProperties.Enabled,
                                Type = GetJobAlertProperties.Type,
                            });
                        }
                    }


                }
                else
                {
                    // A null JobServer throws before the alert table is built, so AlterList is not
                    // set on this path.
                    throw new Exception("No jobs Assigned In This Server");
                }
                //adding Data columns
                DataColumn namecolumn = new DataColumn("Name", System.Type.GetType("System.String"));
                // Columns are declared in the order Name, Enabled, Type, while the row loop writes
                // Type before Enabled. Because rows are written by column name, that order
                // difference has no effect.
                DataColumn enablecollumn = new DataColumn("Enabled", System.Type.GetType("System.String"));
                DataColumn typecolumn = new DataColumn("Type", System.Type.GetType("System.String"));
                jobsAlertTable.Columns.Add(namecolumn);
                jobsAlertTable.Columns.Add(enablecollumn);
                jobsAlertTable.Columns.Add(typecolumn);
                // Rows are sorted by alert name using the default culture-aware string comparer.
                foreach (Jobs_Alerts mappedlogin in jobsAlertlist.OrderBy(
               job => job.Name))
                {
                    DataRow dr = jobsAlertTable.NewRow();
                    dr["Name"] = mappedlogin.Name;
                    dr["Type"] = mappedlogin.Type;
                    dr["Enabled"] = mappedlogin.Enabled;
                    jobsAlertTable.Rows.Add(dr);
                }
                // The table is exposed through AlterList. The returned object's own Name, Enabled
                // and Type hold the last matched alert's values, or its defaults when none
                // matched.
                GetJobAlertProperties.AlterList = jobsAlertTable;



            }
            else
            {
                throw new Exception("Failure In Connection");
            }
            return GetJobAlertProperties;


        }
        /// <summary>
        /// Reads five settings of the named job: e-mail, net send, pager, event log and automatic
        /// deletion. Each is a CompletionAction (Never, Always, OnFailure or OnSuccess) that
        /// becomes a bool flag plus a sentence; for the first three, the operator name is added as
        /// well. If no job matches, the object keeps its defaults.
        /// </summary>
        private Jobs_Notifications GetjobsNotificationsProperties(string jobname = null)
        {

            Jobs_Notifications GetJobNotificationProperties = new Jobs_Notifications();
            Server srv = new Server(this.SMOConnection.ConnectionContext);
            if (srv != null)
            {
                JobServer job = srv.JobServer;
                if (job != null)
                {
                    foreach (Job jobs in job.Jobs)
                    {
                        if (jobs.Name == jobname)
                        {
                            // Never sets IsEmail to false and clears the level and operator to
                            // empty strings. The other three values set the flag, copy the
                            // operator from OperatorToEmail and choose a sentence saying when the
                            // mail is sent.
                            if (jobs.EmailLevel.Equals(CompletionAction.Never))
                            {
                                GetJobNotificationProperties.IsEmail = false;
                                GetJobNotificationProperties.EmailLevel = string.Empty;
                                GetJobNotificationProperties.EmailOperator = string.Empty;
                            }
                            else if (jobs.EmailLevel.Equals(CompletionAction.Always))
                            {
                                GetJobNotificationProperties.IsEmail = true;
                                GetJobNotificationProperties.EmailOperator = jobs.OperatorToEmail;
                                GetJobNotificationProperties.EmailLevel = "When the job completes";
                            }
                            else if (jobs.EmailLevel.Equals(CompletionAction.OnFailure))
                            {
                                GetJobNotificationProperties.IsEmail = true;
                                GetJobNotificationProperties.EmailOperator = jobs.OperatorToEmail;
                                GetJobNotificationProperties.EmailLevel = "When the job fails";
                            }
                            else if (jobs.EmailLevel.Equals(CompletionAction.OnSuccess))
                            {
                                GetJobNotificationProperties.IsEmail = true;
                                GetJobNotificationProperties.EmailOperator = jobs.OperatorToEmail;
                                GetJobNotificationProperties.EmailLevel = "When the job succeeds";
                            }
                            // Net send follows the same pattern as e-mail, reading the operator
                            // from OperatorToNetSend.
                            if (jobs.NetSendLevel.Equals(CompletionAction.Never))
                            {
                                GetJobNotificationProperties.IsNetSend = false;
                                GetJobNotificationProperties.NetLevel = string.Empty;
                                GetJobNotificationProperties.NetOperator = string.Empty;
                            }
                            else if (jobs.NetSendLevel.Equals(CompletionAction.Always))
                            {
                                GetJobNotificationProperties.IsNetSend = true;
                                GetJobNotificationProperties.NetOperator = jobs.OperatorToNetSend;
                                GetJobNotificationProperties.NetLevel = "When the job completes";
                            }
                            else if (jobs.NetSendLevel.Equals(CompletionAction.OnFailure))
                            {
                                GetJobNotificationProperties.IsNetSend = true;
                                GetJobNotificationProperties.NetOperator = jobs.OperatorToNetSend;
                                GetJobNotificationProperties.NetLevel = "When the job fails";
                            }
                            else if (jobs.NetSendLevel.Equals(CompletionAction.OnSuccess))
                            {
                                GetJobNotificationProperties.IsNetSend = true;
                                GetJobNotificationProperties.NetOperator = jobs.OperatorToNetSend;
                                GetJobNotificationProperties.NetLevel = "When the job succeeds";
                            }

                            // Pager settings follow the same pattern, reading the operator from
                            // OperatorToPage.
                            if (jobs.PageLevel.Equals(CompletionAction.Never))
                            {
                                GetJobNotificationProperties.IsPage = false;
                                GetJobNotificationProperties.PageOperator = string.Empty;
                                GetJobNotificationProperties.PageLevel = string.Empty;
                            }
                            else if (jobs.PageLevel.Equals(CompletionAction.Always))
                            {
                                GetJobNotificationProperties.IsPage = true;
                                GetJobNotificationProperties.PageOperator = jobs.OperatorToPage;
                                GetJobNotificationProperties.PageLevel = "When the job completes";
                            }
                            else if (jobs.PageLevel.Equals(CompletionAction.OnFailure))
                            {
                                GetJobNotificationProperties.IsPage = true;
                                GetJobNotificationProperties.PageOperator = jobs.OperatorToPage;
                                GetJobNotificationProperties.PageLevel = "When the job fails";
                            }
                            else if (jobs.PageLevel.Equals(CompletionAction.OnSuccess))
                            {
                                GetJobNotificationProperties.IsPage = true;
                                GetJobNotificationProperties.PageOperator = jobs.OperatorToPage;
                                GetJobNotificationProperties.PageLevel = "When the job succeeds";
                            }
                            // Event-log notification has no operator, so only the flag and the
                            // sentence are set, in the contract's IsWindowsAuthenticationEventLog
                            // and WindowsApplicationLevel fields.
                            if (jobs.EventLogLevel.Equals(CompletionAction.Never))
                            {
                                GetJobNotificationProperties.IsWindowsAuthenticationEventLog = false;
                                GetJobNotificationProperties.WindowsApplicationLevel = string.Empty;

                            }
                            else if (jobs.EventLogLevel.Equals(CompletionAction.Always))
                            {
                                GetJobNotificationProperties.IsWindowsAuthenticationEventLog = true;
                                GetJobNotificationProperties.WindowsApplicationLevel = "When the job completes";

                            }
                            else if (jobs.EventLogLevel.Equals(CompletionAction.OnFailure))
                            {
                                GetJobNotificationProperties.IsWindowsAuthenticationEventLog = true;
                                GetJobNotificationProperties.WindowsApplicationLevel = "When the job fails";

                            }
                            else if (jobs.EventLogLevel.Equals(CompletionAction.OnSuccess))
                            {
                                GetJobNotificationProperties.IsWindowsAuthenticationEventLog = true;
                                GetJobNotificationProperties.WindowsApplicationLevel = "When the job succeeds";

                            }
                            // DeleteLevel says when SQL Server Agent deletes the job
                            // automatically. It is reported with the same four sentences used for
                            // the notification levels.
                            if (jobs.DeleteLevel.Equals(CompletionAction.Never))
                            {
                                GetJobNotificationProperties.IsAutomaticallyDeleteJob = false;
                                GetJobNotificationProperties.DeleteLevel = string.Empty;

                            }
                            else if (jobs.DeleteLevel.Equals(CompletionAction.Always))
                            {
                                GetJobNotificationProperties.IsAutomaticallyDeleteJob = true;
                                GetJobNotificationProperties.DeleteLevel = "When the job completes";

                            }
                            else if (jobs.DeleteLevel.Equals(CompletionAction.OnFailure))
                            {
                                GetJobNotificationProperties.IsAutomaticallyDeleteJob = true;
                                GetJobNotificationProperties.DeleteLevel = "When the job fails";

                            }
                            else if (jobs.DeleteLevel.Equals(CompletionAction.OnSuccess))
                            {
                                GetJobNotificationProperties.IsAutomaticallyDeleteJob = true;
                                GetJobNotificationProperties.DeleteLevel = "When the job succeeds";

                            }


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
            // Returns the object. If no job matched, every field keeps the default given by
            // Jobs_Notifications.
            return GetJobNotificationProperties;

        }
        /// <summary>
        /// Reports whether the server has any SQL Server Agent target servers. When there are none,
        /// IsTargetLocalServer is set to true; when there is one or more, IsTargetMulitpleServer is
        /// set to true. Only one of the two is assigned on each call, and the other keeps its
        /// default.
        /// </summary>
        private Jobs_Target GetjobsTargetProperties(string jobname)
        {

            Jobs_Target Targetjobs = new Jobs_Target();
            Server srv = new Server(this.SMOConnection.ConnectionContext);
            int count = 0;
            if (srv != null)
            {
                JobServer job = srv.JobServer;
                if (job != null)
                {
                    // Counts the target servers by enumerating the collection. Only whether the
                    // count is zero matters afterwards.
                    foreach (TargetServer targetserver in job.TargetServers)
                    {
                        count++;
                    }
                    // A count of zero means that the job server lists no target servers.
                    if (count == 0)
                    {
                        Targetjobs.IsTargetLocalServer = true;
                    }
                    else
                    {
                        Targetjobs.IsTargetMulitpleServer = true;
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
            // Returns the flags. A null JobServer throws before either flag is assigned.
            return Targetjobs;
        }
    }
}
