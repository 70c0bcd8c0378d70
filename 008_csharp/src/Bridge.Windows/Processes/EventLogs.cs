/*
 * Reads Windows event log entries newer than a given date from the token's machine over WMI and
 * returns them in a table whose first column is typed as DateTime. Before querying, it tries to
 * replace an address with a short host name so that the WMI scope path uses a name.
 */
using System;
using System.Data;
using System.Linq;
using System.Management;
using System.Net;
using BrideDex.Aura.Instruments;

namespace BrideDex.Bridge.Windows
{
    public class EventLogs
    {
        public static DataSet GetEventLogs(string tokenid, string logname, string dateFrom)
        {
            var objtkn = Token.GetTokenConnection(tokenid);
            var machinename = objtkn.Machine;
            try
            {
                // The token's Machine string is replaced only when it equals one of the resolved
                // addresses, that is, when it was given as an IP. If the host name contains the
                // domain, the text before ".domain" is kept: "SRV01.CORP.LOCAL" with domain
                // "corp.local" gives index 6 and substring "SRV01". Any DNS or substring failure
                // is swallowed and the original Machine value stays.
                var result = Dns.GetHostEntry(machinename);
                var firstOrDefault = result.AddressList.FirstOrDefault(a => a.ToString() == machinename);
                if (firstOrDefault != null)
                {
                    if (result.HostName.ToUpper().Contains(objtkn.Domain.ToUpper()))
                    {
                        var hostname = result.HostName.ToUpper();
                        var index = hostname.IndexOf(objtkn.Domain.ToUpper(), StringComparison.Ordinal);
                        machinename = hostname.Substring(0, index - 1);
                    }
                    else
                    {
                        machinename = result.HostName;
                    }
                }
            }
            catch
            {
                // ignored
            }
            var dataSet = new DataSet(logname);
            var table = new DataTable();
            table.Columns.Add("TimeGenerated", typeof(DateTime));
            table.Columns.Add("Message");
            table.Columns.Add("Source");
            table.Columns.Add("Category");
            table.Columns.Add("UserName");
            table.Columns.Add("Type");
            dataSet.Tables.Add(table);
            var impersonation = new Impersonation();
            impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
            try
            {
                var wmiConnection = Impersonation.GetWMIConnection(objtkn.User, objtkn.Domain, objtkn.Password, machinename);
                // dateFrom is parsed with the current culture and converted to the DMTF form that
                // WMI compares TimeGenerated against. A parse failure throws inside the try, so
                // the finally still undoes impersonation.
                var date = ManagementDateTimeConverter.ToDmtfDateTime(DateTime.Parse(dateFrom));
                // Backslashes and single quotes are escaped so that the log name stays inside the
                // quoted WQL literal.
                var safeLogname = logname?.Replace("\\", "\\\\").Replace("'", "\\'");
                var querystring = $"SELECT Message,SourceName,TimeGenerated,CategoryString,User,Type FROM Win32_NTLogEvent WHERE Logfile = '{safeLogname}' AND TimeGenerated > '{date}'";
                var scope = new ManagementScope($"\\\\{machinename}\\root\\CIMV2", wmiConnection);
                var win32NtLogEvent = new ObjectQuery(querystring);
                var searcher = new ManagementObjectSearcher(scope, win32NtLogEvent);
                foreach (ManagementObject obj in searcher.Get())
                {
                    // TimeGenerated arrives as a DMTF string and is converted back to DateTime to
                    // fit the typed first column.
                    table.Rows.Add(ManagementDateTimeConverter.ToDateTime((string)obj["TimeGenerated"]),
                        obj["Message"], obj["SourceName"], obj["CategoryString"], obj["User"], obj["Type"]);
                }
            }
            finally
            {
                impersonation.UndoImpersonation();
            }
            return dataSet;
        }
    }
}
