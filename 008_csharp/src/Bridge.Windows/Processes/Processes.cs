/*
 * Lists processes on the token's machine with owner, id, private memory, description and file
 * path. Processes are enumerated through System.Diagnostics, and GetProcessUser looks up each
 * owner separately over WMI, so one WMI query runs per process.
 */
using System.Data;
using System.Globalization;
using System.Diagnostics;
using System.Management;
using BrideDex.Aura.Instruments;

namespace BrideDex.Bridge.Windows
{
    public class Processes
    {
        public static DataSet GetAllProcesses(string tokenid)
        {
            var objtkn = Token.GetTokenConnection(tokenid);
            var machinename = objtkn.Machine;
            var dataSet = new DataSet("Services");
            var table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Owner");
            table.Columns.Add("ID");
			table.Columns.Add("Memory");
			table.Columns.Add("Description");
            table.Columns.Add("File");
            dataSet.Tables.Add(table);
            var impersonation = new Impersonation();
            impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
            try
            {
                // get the processus with the method GetProcess
                var processes = Process.GetProcesses(machinename);
                foreach (var process in processes)
                {
                    var processusUser = GetProcessUser(machinename, process.Id, objtkn);
                    try
                    {
                        // Reading MainModule can throw, for example for remote processes or when
                        // access is denied. The catch then writes the same row with "No Access" in
                        // the description and file columns, so the process is not dropped.
                        table.Rows.Add(process.ProcessName, processusUser, process.Id.ToString(CultureInfo.InvariantCulture),
                            process.PrivateMemorySize64, process.MainModule.FileVersionInfo.FileDescription,
                            process.MainModule.FileName);
                        table.AcceptChanges();
                    }
                    catch
                    {
                        table.Rows.Add(process.ProcessName, processusUser, process.Id.ToString(CultureInfo.InvariantCulture),
                            process.PrivateMemorySize64, "No Access",
                            "No Access");
                        table.AcceptChanges();
                    }
                }
            }
            finally
            {
                impersonation.UndoImpersonation();
            }
            return dataSet;
        }

		/// <summary>
		/// get process user by wmi
		/// </summary>
		/// <param name="machinename">machine name</param>
		/// <param name="pID">pID</param>
		/// <param name="tkn">tkn</param>
		private static string GetProcessUser(string machinename, int pID, Token tkn)
        {
            var processusUser = string.Empty;
            try
            {
                var wmiConnection = Impersonation.GetWMIConnection(tkn.User, tkn.Domain, tkn.Password,
                    machinename);
                var scope = new ManagementScope($"\\\\{machinename}\\root\\CIMV2", wmiConnection);
                var da = new ObjectQuery("Select * from Win32_Process Where ProcessID = '" + pID + "'");
                var query2 = new ManagementObjectSearcher(scope, da);
                // Get() is called again by the loop below, so the query runs twice for a process
                // that exists.
                if (query2.Get().Count == 0)
                {
                    return string.Empty;
                }

                foreach (ManagementObject obj in query2.Get())
                {
                    string[] result1 = new string[2];
                    // GetOwner fills the array in place. Index 0 receives the user name and index
                    // 1 the domain, which is ignored here.
                    obj.InvokeMethod("GetOwner", result1);
                    processusUser = result1[0] ?? string.Empty;
                }
            }
            catch
            {

                processusUser = "(none)";
            }

            return processusUser;
        }
    }
}
