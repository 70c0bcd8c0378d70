/*
 * Reads SQL Server error logs, Database Mail logs and Windows logs through the log wrapper. The
 * two static methods take a token and return DataTables built by the wrapper itself, with no
 * reshaping here. The instance methods use the serverlogs field and return string arrays or lists
 * of ErrorLogs as the wrapper produces them. The mail and Windows methods demand the "Logs" role,
 * while the SQL Server log methods demand "SQL Server Logs".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Permissions;
using BrideDex.Wrapper.Sql;
using BrideDex.Wrapper.Sql.DataContract;

namespace BrideDex.Bridge.Sql
{
    public class SqlLogs
    {
        private Wrapper.Sql.SqlLogs serverlogs;

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "SQL Server Logs")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetSqlLogs(string token)
        {
            // The DataTable comes straight from the wrapper, so its columns are whatever
            // GetSQlServerLogsList defines.
            return Connection.GetSqlLogs(token).GetSQlServerLogsList();
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Logs")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public string[] GetDatabaseMailLog()
        {
            return serverlogs.GetDatabaseMailLog();
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Logs")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public string[] GetWindowsLogs()
        {
            return serverlogs.GetWindowsLogs();
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "SQL Server Logs")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetSqlLogArchive(string token, long archive)
        {
            return Connection.GetSqlLogs(token).GetSQlServerLogProperties(archive);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Logs")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public List<ErrorLogs> GetDatabasemailLogProperties(string maillog)
        {
            return serverlogs.GetDatabasemailLogProperties(maillog);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Logs")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public List<ErrorLogs> GetWindoesNtProperties(List<string> windowsnt, DateTime dt)
        {
            return serverlogs.GetWindoesNtProperties(windowsnt, dt);
        }
    }
}
