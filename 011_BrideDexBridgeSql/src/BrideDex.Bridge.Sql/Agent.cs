/*
 * Exposes SQL Server Agent data to callers as DataTables, strings or contract objects: jobs,
 * alerts, operators, error logs, job activity, proxy lists and job scripts. Each static member
 * resolves the session token through Connection.GetAgent, which builds a new
 * Wrapper.Sql.SQLServerAgent over the connection stored for that token, and passes the call
 * straight on. An unknown token therefore surfaces as the exception Connection.GetTokenConnection
 * throws. The instance members forward to the sqlagent, jobs, alerts, operators and proxy fields
 * and shape nothing themselves.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using BrideDex.Wrapper.Sql.DataContract;
using System.Data;

namespace BrideDex.Bridge.Sql
{
    public class Agent
    {
        /// <summary>
        /// Backs the instance members that return proxy name lists and error logs, in place of a
        /// per-call token lookup.
        /// </summary>
        Wrapper.Sql.SQLServerAgent sqlagent;

        /// <summary>
        /// Target of the job property getters, which pass an optional job name through unchanged.
        /// </summary>
        Jobs jobs;

        /// <summary>
        /// Target of the alert property getters, which pass an optional alert name through
        /// unchanged.
        /// </summary>
        Alerts alerts;

        /// <summary>
        /// Target of the operator property getters, which pass an optional operator name through
        /// unchanged.
        /// </summary>
        Operator operators;

        /// <summary>
        /// Target of the proxy property getters, which pass an optional proxy name through
        /// unchanged.
        /// </summary>
        Proxy proxy;

        /// <summary>
        /// Turns the job list into a DataTable by calling ToDataTable with "Job" and "Name". A new
        /// agent wrapper, and with it a new connection object, is built on every call.
        /// </summary>
        public static DataTable GetJobs(string token)
        {
            Wrapper.Sql.SQLServerAgent agent = Connection.GetAgent(token);
            return agent.GetJobs().ToDataTable("Job", "Name");
        }

        /// <summary>
        /// Same pattern as GetJobs, but passes "Alert" and "Name" to ToDataTable.
        /// </summary>
        public static DataTable GetAlerts(string token)
        {
            Wrapper.Sql.SQLServerAgent agent = Connection.GetAgent(token);
            return agent.GetAlerts().ToDataTable("Alert", "Name");
        }

        /// <summary>
        /// Same pattern as GetJobs, but passes "Operator" and "Name" to ToDataTable.
        /// </summary>
        public static DataTable GetOperators(string token)
        {
            Wrapper.Sql.SQLServerAgent agent = Connection.GetAgent(token);
            return agent.GetOperators().ToDataTable("Operator", "Name");
        }

        /// <summary>
        /// Returns the agent's error-log table exactly as the wrapper produces it; no column
        /// mapping is applied here.
        /// </summary>
        public static DataTable GetLogs(string token)
        {
            Wrapper.Sql.SQLServerAgent agent = Connection.GetAgent(token);
            return agent.GetErrorLogs();
        }

        /// <summary>
        /// archive is handed unchanged to GetErrorLogProperties, and the wrapper decides how it is
        /// interpreted.
        /// </summary>
        public static DataTable GetLogDetails(string token, long archive)
        {
            Wrapper.Sql.SQLServerAgent agent = Connection.GetAgent(token);
            return agent.GetErrorLogProperties(archive);
        }

        public static DataTable GetJobActivity(string token)
        {
            Wrapper.Sql.SQLServerAgent agent = Connection.GetAgent(token);
            return agent.GetJobActivityTable();
        }

        /// <summary>
        /// jobname and state go to the wrapper as given, and its string result is returned. Nothing
        /// here checks state before the call.
        /// </summary>
        public static string ChangeJobState(string token, string jobname, string state)
        {
            Wrapper.Sql.SQLServerAgent agent = Connection.GetAgent(token);
            return agent.ChangeJobState(jobname, state);
        }

        /// <summary>
        /// The getters from here through GetUnassigned each return the string array from the
        /// matching sqlagent proxy call, without filtering it.
        /// </summary>
        public string[] GetActivexScripting()
        {
            return sqlagent.GetActivexScriptingProxy();
        }

        public string[] GetCmdExec()
        {
            return sqlagent.GetCmdExecProxy();
        }

        public string[] GetDistribution()
        {
            return sqlagent.GetDistributorProxy();
        }

        public string[] GetQueueReader()
        {
            return sqlagent.GetQueueReaderProxy();
        }

        public string[] GetMerge()
        {
            return sqlagent.GetMergeProxy();
        }

        public string[] GetSnapShot()
        {
            return sqlagent.GetSnapshotProxy();
        }

        public string[] GetLogReader()
        {
            return sqlagent.GetLogReaderProxy();
        }

        public string[] GetAnalysisServices()
        {
            return sqlagent.GetAnalysisServiceCommandProxy();
        }

        public string[] GetAnalysisQuery()
        {
            return sqlagent.GetAnalysisServiceQueryProxy();
        }

        public string[] GetSSis()
        {
            return sqlagent.GetSSisProxy();
        }

        public string[] GetPowershell()
        {
            return sqlagent.GetPowerShellProxy();
        }

        public string[] GetUnassigned()
        {
            return sqlagent.GetUnassignedProxy();
        }

        /// <summary>
        /// The job getters pass the optional name, null by default, straight to jobs; what a null
        /// name selects is decided there.
        /// </summary>
        public Jobs_General GetGenralProperty(string jobname = null)
        {
            return jobs.GetGenralProperty(jobname);
        }

        public Jobs_Steps GetJobsStepsProperty(string jobname = null)
        {
            return jobs.GetJobsStepsProperty(jobname);
        }

        public Jobs_Schedules GetJobsSchedulesProperty(string jobname = null)
        {
            return jobs.GetJobsSchedulesProperty(jobname);
        }

        public Jobs_Alerts GetJobsAlertsProperty(string jobname = null)
        {
            return jobs.GetJobsAlertsProperty(jobname);
        }

        public Jobs_Notifications GetjobsNotificationProperty(string jobname = null)
        {
            return jobs.GetjobsNotificationProperty(jobname);
        }

        public Jobs_Target GetjobsTargetProperty(string jobname = null)
        {
            return jobs.GetjobsTargetProperty(jobname);
        }

        public DataTable GetAllJobsProperties()
        {
            return jobs.GetAllJobsProperties();
        }

        /// <summary>
        /// The alert getters follow the same rule: the optional name goes to alerts as given,
        /// including null.
        /// </summary>
        public Alerts_General GetAlertsGeneralProperty(string alertname = null)
        {
            return alerts.GetAlertsGeneralProperty(alertname);
        }

        public Alerts_Responses GetAlertsResponseProperty(string alertname = null)
        {
            return alerts.GetAlertsResponseProperty(alertname);
        }

        public Alerts_Options GetAlertsOptionProperty(string alertname = null)
        {
            return alerts.GetAlertsOptionProperty(alertname);
        }

        public Alerts_History GetAlertHistoryProperty(string alertname = null)
        {
            return alerts.GetAlertHistoryProperty(alertname);
        }

        /// <summary>
        /// The operator getters forward to operators, keeping the optional name last.
        /// </summary>
        public Operator_General GetOperatorGeneralProperty(string operatorname = null)
        {
            return operators.GetOperatorGeneralProperty(operatorname);
        }

        /// <summary>
        /// notification comes before operatorname here, matching the argument order of the
        /// operators call.
        /// </summary>
        public Operator_Notifications GetOperatorNotofocationsProperty(ViewNotificationUser notification, string operatorname = null)
        {
            return operators.GetOperatorNotofocationsProperty(notification,operatorname);
        }

        public Operator_History GetOperatorHistoryProperty(string operatorname = null)
        {
            return operators.GetOperatorHistoryProperty(operatorname);
        }

        /// <summary>
        /// The proxy getters forward the optional name, null by default, to proxy.
        /// </summary>
        public Proxy_General GetProxyGeneralProperty(string proxyname = null)
        {
            return proxy.GetProxyGeneralProperty(proxyname);
        }

        public Proxy_Principals GetProxyPrincipals(string proxyname = null)
        {
            return proxy.GetProxyPrincipals(proxyname);
        }

        public Proxy_References GetProxyReferences(string proxyname = null)
        {
            return proxy.GetProxyReferences(proxyname);
        }

        /// <summary>
        /// Instance counterparts of GetLogs and GetLogDetails that read from the sqlagent field
        /// instead of resolving a token.
        /// </summary>
        public DataTable GetErrorLogs()
        {
            return sqlagent.GetErrorLogs();
        }

        public DataTable GetErrorLogProperties(long archive)
        {
            return sqlagent.GetErrorLogProperties(archive);
        }

        /// <summary>
        /// Returns the wrapper's script for jobname, using a new agent resolved from the token.
        /// </summary>
        public static string GetScript(string token,string jobname)
        {
            Wrapper.Sql.SQLServerAgent agent = Connection.GetAgent(token);
            return agent.GetScript(jobname);
        }
    }
}
