using BrideDex.Wrapper.Sql.DataContract;
using System.Data;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo.Agent;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// Reads SQL Server Agent alerts through the SMO connection of the base class.
    /// </summary>
    public class Alerts : ConnectionInfo
    {
        public Alerts(SqlConnection connection) : base(connection)
        {
        }

        public Alerts_General GetAlertsGeneralProperty(string alertname = null)
        {
            Alert alert = SMOConnection.JobServer.Alerts[alertname];
            // A zero MessageID or Severity means the alert is not defined by that criterion, so
            // the matching flag is false.
            return new Alerts_General
            {
                Name = alert.Name,
                IsEnabled = alert.IsEnabled,
                Type = alert.AlertType.ToString(),
                DatbaseName = alert.DatabaseName,
                IsErrorNumber = alert.MessageID != 0,
                ErrorNumber = alert.MessageID.ToString(),
                IsSeverity = alert.Severity != 0,
                Severity = alert.Severity.ToString(),
                IsRaiseAlerts = !string.IsNullOrEmpty(alert.EventDescriptionKeyword),
                MessageText = alert.EventDescriptionKeyword
            };
        }

        public Alerts_Responses GetAlertsResponseProperty(string alertname = null)
        {
            Alert alert = SMOConnection.JobServer.Alerts[alertname];
            // Column order matches the order of the values passed to Rows.Add below.
            var operators = new DataTable("Operators") { Columns = { "Operator", "Email", "Pager", "NetSend" } };
            foreach (DataRow row in alert.EnumNotifications().Rows)
            {
                operators.Rows.Add(row["OperatorName"], row["UseEmail"], row["UsePager"], row["UseNetSend"]);
            }
            // Notify-operator is true when any notification row exists.
            return new Alerts_Responses
            {
                IsExecuteWork = !string.IsNullOrEmpty(alert.JobName),
                JobName = alert.JobName,
                IsNotifyOperator = operators.Rows.Count > 0,
                OperatorList = operators
            };
        }

        public Alerts_Options GetAlertsOptionProperty(string alertname = null)
        {
            Alert alert = SMOConnection.JobServer.Alerts[alertname];
            // Each flag tests one bit of IncludeEventDescription, so several can be true at once.
            return new Alerts_Options
            {
                IsEmail = (alert.IncludeEventDescription & NotifyMethods.NotifyEmail) != 0,
                IsNetSend = (alert.IncludeEventDescription & NotifyMethods.NetSend) != 0,
                IsPager = (alert.IncludeEventDescription & NotifyMethods.Pager) != 0,
                NotificationMessage = alert.NotificationMessage,
                DelayTime_Minutes = alert.DelayBetweenResponses / 60,
                DelayTime_Seconds = alert.DelayBetweenResponses % 60
            };
        }

        public Alerts_History GetAlertHistoryProperty(string alertname = null)
        {
            Alert alert = SMOConnection.JobServer.Alerts[alertname];
            // Dates are formatted by DateTime.ToString in the current culture.
            return new Alerts_History
            {
                LastAlert = alert.LastOccurrenceDate.ToString(),
                LastResponse = alert.LastResponseDate.ToString(),
                NumberOfOccurences = alert.OccurrenceCount
            };
        }
    }
}
