/*
 * Reads SQL Server Agent proxy accounts through SMO and returns their general settings, granted
 * principals and referencing job steps as data contract objects, each carrying a DataTable for
 * display. Each public getter forwards to a private worker. The worker rejects a null or empty
 * name, opens a new Server on the connection context of the inherited SMOConnection, finds the
 * proxy in JobServer.ProxyAccounts by exact name and builds the table. Two lookup methods turn
 * Agent subsystem names into display labels; they differ only in their Analysis Services and SSIS
 * wording. Nothing is cached between calls.
 */
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Agent;
using BrideDex.Wrapper.Sql.DataContract;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace BrideDex.Wrapper.Sql
{
     /// <summary>
     /// Proxy wrapper built on the connection supplied through ConnectionInfo; it holds no state of
     /// its own.
     /// </summary>
     public class Proxy:ConnectionInfo
    {
        /// <summary>
        /// Parameterized Constructor To Set SqlConnection 
        /// </summary>
        /// <param name="connection">Selected Server ,Selected Database And Credentials Contains This Connection</param>
        public Proxy(SqlConnection connection) : base(connection)
        {
        }
        /// <summary>
        /// Get Proxies General Properties Including Name, credential, description Etc... 
        /// </summary>
        /// <param name="proxyname">any existing proxy name</param>
        /// <returns>Returns Proxy_General Data object</returns>
        public Proxy_General GetProxyGeneralProperty(string proxyname = null)
        {
            // As with the other getters, the default null name makes the worker throw
            // ArgumentNullException.
            return GetProxyGeneralProperties(proxyname);
        }

        /// <summary>
        /// Get Proxies Principal Or Accounts Inlcuding Name And Type
        /// </summary>
        /// <param name="proxyname">Any Existing Proxies Name</param>
        /// <returns>Returns Proxy_Principals Data Object</returns>
        public Proxy_Principals GetProxyPrincipals(string proxyname = null)
        {
            return GetProxyPrincipalProperties(proxyname);
        }

        /// <summary>
        /// Get Job Reference List Against Proxy
        /// </summary>
        /// <param name="proxyname"> Any Existing Proxy Name</param>
        /// <returns>Returns Proxy_References Data Object</returns>
        public Proxy_References GetProxyReferences(string proxyname = null)
        {
            // Replication proxies are matched to jobs by a job-name prefix instead of by job step;
            // the worker holds the details.
            return GetProxieReferencesProperties(proxyname);
        }

        /// <summary>
        /// Method To Get Well Formatted Sub System Name
        /// </summary>
        /// <param name="subsysteminjobserver">Compare To Get Well Formatted Name</param>
        /// <returns>Returns Well Formatted Look Name</returns>
        private string GetProxieName(string subsysteminjobserver)
        {
            string formattedname = null;
            // ActiveScripting through LogReader, and PowerShell, are compared with the enum names
            // as written. The two Analysis entries and Ssis are compared with upper-cased names,
            // so "SSIS" matches and "Ssis" does not. Text that matches nothing returns null.
            if (subsysteminjobserver == AgentSubSystem.ActiveScripting.ToString())
            {
                formattedname = "ActiveX Script";
            }
            else if (subsysteminjobserver == AgentSubSystem.CmdExec.ToString())
            {
                formattedname = "Operating System(CmdExec)";
            }
            else if (subsysteminjobserver == AgentSubSystem.Distribution.ToString())
            {
                formattedname = "Replication Distributor";
            }
            else if (subsysteminjobserver == AgentSubSystem.Merge.ToString())
            {
                formattedname = "Replication Merge";
            }
            else if (subsysteminjobserver == AgentSubSystem.QueueReader.ToString())
            {
                formattedname = "Replication Queue Reader";
            }
            else if (subsysteminjobserver == AgentSubSystem.Snapshot.ToString())
            {
                formattedname = "Replication Snapshot";
            }
            else if (subsysteminjobserver == AgentSubSystem.LogReader.ToString())
            {
                formattedname = "Replication Transaction-Log Reader";
            }
            else if (subsysteminjobserver == AgentSubSystem.AnalysisCommand.ToString().ToUpper())
            {
                formattedname = "Analysis Services Command";
            }
            else if (subsysteminjobserver == AgentSubSystem.AnalysisQuery.ToString().ToUpper())
            {
                formattedname = "Analysis Services Query";
            }
            else if (subsysteminjobserver == AgentSubSystem.Ssis.ToString().ToUpper())
            {
                formattedname = "SSIS Package Execution";
            }
            else if (subsysteminjobserver == AgentSubSystem.PowerShell.ToString())
            {
                formattedname = "PowerShell";
            }
            return formattedname;
        }
        /// <summary>
        /// Same matching rules as GetProxieName; only the Analysis Services and SSIS labels differ,
        /// so the subsystem table and the references table can show different text for the same
        /// subsystem.
        /// </summary>
        private string GetSubsystemProxieName(string subsysteminjobserver)
        {
            string formattedname = null;
            if (subsysteminjobserver == AgentSubSystem.ActiveScripting.ToString())
            {
                formattedname = "ActiveX Script";
            }
            else if (subsysteminjobserver == AgentSubSystem.CmdExec.ToString())
            {
                formattedname = "Operating System(CmdExec)";
            }
            else if (subsysteminjobserver == AgentSubSystem.Distribution.ToString())
            {
                formattedname = "Replication Distributor";
            }
            else if (subsysteminjobserver == AgentSubSystem.Merge.ToString())
            {
                formattedname = "Replication Merge";
            }
            else if (subsysteminjobserver == AgentSubSystem.QueueReader.ToString())
            {
                formattedname = "Replication Queue Reader";
            }
            else if (subsysteminjobserver == AgentSubSystem.Snapshot.ToString())
            {
                formattedname = "Replication Snapshot";
            }
            else if (subsysteminjobserver == AgentSubSystem.LogReader.ToString())
            {
                formattedname = "Replication Transaction-Log Reader";
            }
            else if (subsysteminjobserver == AgentSubSystem.AnalysisCommand.ToString().ToUpper())
            {
                formattedname = "SQL Server Analysis Services Command";
            }
            else if (subsysteminjobserver == AgentSubSystem.AnalysisQuery.ToString().ToUpper())
            {
                formattedname = "SQL Server Analysis Query";
            }
            else if (subsysteminjobserver == AgentSubSystem.Ssis.ToString().ToUpper())
            {
                formattedname = "SQL Server Integration Services Package";
            }
            else if (subsysteminjobserver == AgentSubSystem.PowerShell.ToString())
            {
                formattedname = "PowerShell";
            }
            return formattedname;
        }

        /// <summary>
        /// Collects the distinct subsystem names found in column 1 of each proxy's EnumSubSystems
        /// across all proxies, then sorts them with the default string comparer. If JobServer is
        /// null, the result is simply an empty list and no exception is thrown.
        /// </summary>
        private List<string> getsample()
        {
            List<string> subsytemlist = new List<string>();

            Dictionary<string, int> Members = new Dictionary<string, int>();
            Server server = new Microsoft.SqlServer.Management.Smo.Server(SMOConnection.ConnectionContext);
            if (server != null)
            {
                JobServer js = server.JobServer;
                if (js != null)
                {
                    // The collection enumerates as object here, hence the cast to ProxyAccount
                    // below.
                    foreach (var proxy in js.ProxyAccounts)
                    {
                        foreach (DataRow dr in ((ProxyAccount)proxy).EnumSubSystems().Rows)
                        {
                            // The dictionary acts as a set, so each name enters the list once.
                            if (Members.ContainsKey(dr[1].ToString()) == false)
                            {
                                Members.Add(dr[1].ToString(), 0);
                                subsytemlist.Add(dr[1].ToString());
                            }

                        }
                    }
                }
            }
            subsytemlist.Sort();
            return subsytemlist;
        }
        /// <summary>
        /// Method To Get Proxy General Properties Including Name,credential Name,description etc..
        /// </summary>
        /// <param name="proxyname">any existing proxy name</param>
        /// <returns>Returns Proxy_General Data object</returns>
        private Proxy_General GetProxyGeneralProperties(string proxyname)
        {
            Proxy_General proxygeneralproperty = new Proxy_General();
            // Scratch object whose two fields are set per row and copied into a new list entry; it
            // is never stored itself.
            SubSyatem proxy = new SubSyatem();
            // Holds the subsystem names already listed, so the second pass adds only the
            // subsystems this proxy is not granted.
            Dictionary<string, int> ProxieMemberNameListCollector = new Dictionary<string, int>();
            List<SubSyatem> ProxiesSubsystemstMembersCollection = new List<SubSyatem>();
            if (string.IsNullOrEmpty(proxyname))
            {
                throw new ArgumentNullException("Proxy Name Is Null,Choose Any Proxyname");
            }

            Server server = new Microsoft.SqlServer.Management.Smo.Server(SMOConnection.ConnectionContext);
            if (server != null)
            {
                JobServer js = server.JobServer;
                if (js != null)
                {
                    foreach (ProxyAccount j in js.ProxyAccounts)
                    {
                        if (j.Name == proxyname)
                        {
                            proxygeneralproperty.Name = j.Name;
                            proxygeneralproperty.CredentialName = j.CredentialName;
                            proxygeneralproperty.Description = j.Description;
                            // First pass: subsystems granted to this proxy, read from column 1 and
                            // marked IsSubsystem true; Add throws ArgumentException if a name
                            // repeats.
                            foreach (DataRow dr in j.EnumSubSystems().Rows)
                            {
                                ProxieMemberNameListCollector.Add(dr[1].ToString(), 0);

                                proxy.IsSubsystem = true;

                                proxy.Subsystem = GetSubsystemProxieName(dr[1].ToString());

                                ProxiesSubsystemstMembersCollection.Add(new SubSyatem() { IsSubsystem = proxy.IsSubsystem, Subsystem = proxy.Subsystem });
                            }
                            // Second pass: every subsystem on the server, read from column 0. It
                            // skips names already granted and the TSQL subsystem, and marks the
                            // rest false. The skip only works when column 0 here spells names the
                            // same way as column 1 above.
                            foreach (DataRow dr in js.EnumSubSystems().Rows)
                            {
                                // The non-short-circuit & evaluates both sides; with bool operands
                                // the result is the same as with &&.
                                if (!ProxieMemberNameListCollector.ContainsKey(dr[0].ToString()) & (dr[0].ToString() != "TSQL"))
                                {
                                    ProxieMemberNameListCollector.Add(dr[0].ToString(), 0);
                                    proxy.IsSubsystem = false;
                                    proxy.Subsystem = GetSubsystemProxieName(dr[0].ToString());
                                    ProxiesSubsystemstMembersCollection.Add(new SubSyatem() { IsSubsystem = proxy.IsSubsystem, Subsystem = proxy.Subsystem });
                                }
                            }
                            // Type is a string column, so each bool is stored as "True" or
                            // "False". Example: a proxy granted CmdExec and PowerShell on a server
                            // offering CmdExec, PowerShell, Snapshot and TSQL gives Operating
                            // System(CmdExec) True, PowerShell True and Replication Snapshot
                            // False.
                            DataTable dt = new DataTable();
                            DataColumn typ = new DataColumn("Type", System.Type.GetType("System.String"));
                            DataColumn sub = new DataColumn("Subsystem", System.Type.GetType("System.String"));
                            dt.Columns.Add(typ);
                            dt.Columns.Add(sub);
                            // Sorting happens on the mapped labels; a subsystem without a label
                            // maps to null, which the default comparer sorts first.
                            foreach (var proxiesubsystem in ProxiesSubsystemstMembersCollection.OrderBy(members=>members.Subsystem))
                            {
                                DataRow dr = dt.NewRow();
                                dr["Type"] = proxiesubsystem.IsSubsystem;
                                dr["Subsystem"] = proxiesubsystem.Subsystem;
                                dt.Rows.Add(dr);
                            }
                            proxygeneralproperty.SubSystems = dt;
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
            return proxygeneralproperty;
        }

        /// <summary>
        /// /Method To Get Proxies Principles List
        /// </summary>
        /// <param name="proxyname">Any Existing Proxy Name</param>
        /// <returns>Returns Proxy_Principals Data Object</returns>
        private Proxy_Principals GetProxyPrincipalProperties(string proxyname)
        {
            // Returned object. Its Name and Type end up holding the last principal found, while
            // GetPrincipals carries the full table.
            Proxy_Principals proxyaccounts = new Proxy_Principals();
            List<Proxy_Principals> proxiesprincipals = new List<Proxy_Principals>();
            if (string.IsNullOrEmpty(proxyname))
            {
                throw new ArgumentNullException("Proxy Name Is Null,Choose Any Proxyname");
            }
            Server server = new Microsoft.SqlServer.Management.Smo.Server(SMOConnection.ConnectionContext);
            if (server != null)
            {
                JobServer js = server.JobServer;
                if (js != null)
                {
                    foreach (ProxyAccount j in js.ProxyAccounts)
                    {
                        if (j.Name == proxyname)
                        {
                            // Logins, msdb roles and server roles are read in that order, each
                            // taking the name from column 1; the table keeps this order and is not
                            // sorted.
                            DataTable dt = j.EnumLogins();
                            if (dt.Rows.Count != 0)
                            {
                                foreach (DataRow dr in dt.Rows)
                                {

                                    proxyaccounts.Name = dr[1].ToString();
                                    proxyaccounts.Type = "SQL Login";
                                    proxiesprincipals.Add(new Proxy_Principals() { Name = proxyaccounts.Name, Type = proxyaccounts.Type });
                                }
                            }
                            DataTable dt1 = j.EnumMsdbRoles();
                            if (dt1.Rows.Count != 0)
                            {
                                foreach (DataRow dr in dt1.Rows)
                                {
                                    proxyaccounts.Name = dr[1].ToString();
                                    proxyaccounts.Type = "Msdb role";
                                    proxiesprincipals.Add(new Proxy_Principals() { Name = proxyaccounts.Name, Type = proxyaccounts.Type });
                                }
                            }
                            DataTable dt2 = j.EnumServerRoles();
                            if (dt2.Rows.Count != 0)
                            {
                                foreach (DataRow dr in dt2.Rows)
                                {
                                    proxyaccounts.Name = dr[1].ToString();
                                    proxyaccounts.Type = "Server role";
                                    proxiesprincipals.Add(new Proxy_Principals() { Name = proxyaccounts.Name, Type = proxyaccounts.Type });
                                }
                            }

                            DataTable dtt = new DataTable();
                            // Columns are added Name first, then Type, even though Type is created
                            // first; cells are filled by column name, so the order only affects
                            // display.
                            DataColumn typ = new DataColumn("Type", System.Type.GetType("System.String"));
                            DataColumn nam = new DataColumn("Name", System.Type.GetType("System.String"));
                            dtt.Columns.Add(nam);
                            dtt.Columns.Add(typ);
                            foreach (var principal in proxiesprincipals)
                            {
                                DataRow dr = dtt.NewRow();
                                dr["Type"] = principal.Type;
                                dr["Name"] = principal.Name;
                                dtt.Rows.Add(dr);
                            }
                            proxyaccounts.GetPrincipals = dtt;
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

            return proxyaccounts;
        }

        /// <summary>
        /// Method To Get Job  Reference List Against Any Proxy
        /// </summary>
        /// <param name="proxyname">Any Existing Proxies Name</param>
        /// <returns>Returns Proxy_References Data Object</returns>
        private Proxy_References GetProxieReferencesProperties(string proxyname)
        {
            // Scratch and result object. JobName, JobStep and SubSystem are set per match and
            // copied into the list, and the last values stay on the returned object next to the
            // table.
            Proxy_References proxiestablereferences = new Proxy_References();
            List<Proxy_References> proxy_refer = new List<Proxy_References>();
            List<string> proxiessubsystems = new List<string>();
            if (string.IsNullOrEmpty(proxyname))
            {
                throw new ArgumentNullException("Proxy Name Is Null,Choose Any Proxyname");
            }

            Server server = new Microsoft.SqlServer.Management.Smo.Server(SMOConnection.ConnectionContext);
            if (server != null)
            {
                JobServer js = server.JobServer;
                if (js != null)
                {
                    foreach (ProxyAccount j in js.ProxyAccounts)
                    {
                        if (j.Name == proxyname)
                        {
                            // All server jobs are read at once; only the replication branch below
                            // uses this table.
                            DataTable dtt = js.EnumJobs();
                            // Proxy names starting with "[REPL" and longer than 84 characters are
                            // handled separately: jobs are matched by a name prefix cut from the
                            // proxy name instead of by scanning job steps.
                            if (proxyname.StartsWith("[REPL") && proxyname.Length > 84)
                            {
                                // Remove(0, 25) drops the first 25 characters and Remove(59) keeps
                                // the next 59, so the filter is characters 25 through 83. The
                                // length check guarantees at least 60 characters remain after the
                                // first cut; for example, a 90-character name leaves 65, trimmed
                                // to 59.
                                string proxyfilter = proxyname.Remove(0, 25).Remove(59);
                                foreach (DataRow dr in dtt.Rows)
                                {
                                    // Column 1 of EnumJobs is compared as text with StartsWith,
                                    // which uses the current culture.
                                    if (dr[1].ToString().StartsWith(proxyfilter))
                                    {
                                        proxiestablereferences.JobName = dr[1].ToString();
                                        // Replication jobs get the fixed step label "Run agent"
                                        // rather than a real step name.
                                        proxiestablereferences.JobStep = "Run agent";
                                        // The loop overwrites SubSystem on each row, so the label
                                        // of the proxy's last listed subsystem is used. If the
                                        // proxy has no subsystems, the value from the previous
                                        // match stays (null at first).
                                        foreach (DataRow ds in j.EnumSubSystems().Rows)
                                        {
                                            proxiestablereferences.SubSystem = GetProxieName(ds[1].ToString());

                                        }
                                        proxy_refer.Add(new Proxy_References() { JobName = proxiestablereferences.JobName, JobStep = proxiestablereferences.JobStep, SubSystem = proxiestablereferences.SubSystem });
                                    }
                                }

                            }
                            else
                            {
                                // Other proxies: every step of every job is scanned and kept when
                                // its ProxyName equals the proxy name exactly.
                                foreach (Job job in js.Jobs)
                                {
                                    foreach (JobStep step in job.JobSteps)
                                    {
                                        if (step.ProxyName == proxyname)
                                        {
                                            // Tries the enum name as written, then upper-cased,
                                            // which covers both comparison styles in
                                            // GetProxieName; for example, Ssis fails the first
                                            // lookup and matches "SSIS" on the second.
                                            string stepsubsystem = GetProxieName(step.SubSystem.ToString()) ?? GetProxieName(step.SubSystem.ToString().ToUpper());
                                            proxy_refer.Add(new Proxy_References() { JobName = job.Name, JobStep = step.Name, SubSystem = stepsubsystem });
                                        }
                                    }
                                }
                            }

                            // Rows keep discovery order and are not sorted; the Job Type column
                            // holds the step name.
                            DataTable dtreferencetable = new DataTable();
                            DataColumn jobname = new DataColumn("Job Name", System.Type.GetType("System.String"));
                            DataColumn jobtype = new DataColumn("Job Type", System.Type.GetType("System.String"));
                            DataColumn subsystem = new DataColumn("Subsystem", System.Type.GetType("System.String"));
                            dtreferencetable.Columns.Add(jobname);
                            dtreferencetable.Columns.Add(jobtype);
                            dtreferencetable.Columns.Add(subsystem);
                            foreach (var proxyrefer in proxy_refer)
                            {
                                DataRow dr = dtreferencetable.NewRow();
                                dr["Job Name"] = proxyrefer.JobName;
                                dr["Job Type"] = proxyrefer.JobStep;
                                dr["Subsystem"] = proxyrefer.SubSystem;
                                dtreferencetable.Rows.Add(dr);
                            }
                            proxiestablereferences.GetJobReferences = dtreferencetable;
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

            return proxiestablereferences;
        }
    }
}
