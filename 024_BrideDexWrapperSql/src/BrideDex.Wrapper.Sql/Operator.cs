/*
 * Reads SQL Server Agent operator settings through SMO and copies them into the data contract
 * objects Operator_General, Operator_Notifications and Operator_History. Each public getter
 * forwards to a private worker. The worker rejects a null or empty operator name, builds a new
 * Server from the connection context of the inherited SMOConnection, walks JobServer.Operators and
 * copies fields from the operator whose name matches exactly. The notification worker also builds
 * a display DataTable sorted by alert or job name, using GetNotify to turn numeric job notify
 * levels into labels. No state is kept between calls, so each call reads the server again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Agent;
using System.Data;
using System.Data.SqlClient;
using BrideDex.Wrapper.Sql.DataContract;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// Operator wrapper that reuses the connection held by ConnectionInfo; its name hides SMO's
    /// Agent.Operator type, which is why that type is written fully qualified below.
    /// </summary>
    public class Operator : ConnectionInfo
    {
        /// <summary>
        /// Parameterized Constructor to Set SQl Connection
        /// </summary>
        /// <param name="connection">SqlConnection Contains Server And Select Connection Params</param>
        public Operator(SqlConnection connection) :base(connection)
        {

        }

        /// <summary>
        /// Get Properties to General Title
        /// </summary>
        /// <param name="operatorname">Contains Any Operator Name</param>
        /// <returns>Returns Operator_General Data Object</returns>
        public Operator_General GetOperatorGeneralProperty(string operatorname = null)
        {
            // The default null is not a usable value: the worker throws ArgumentNullException for
            // a null or empty name, so callers must always pass one.
            return GetOperatorGeneralProperties(operatorname);
        }

        /// <summary>
        /// Get Properties to Notification Title
        /// </summary>
        /// <param name="operatorname">Contains Any Operator Name</param>
        /// <param name="notification">Contains Select Job Or Alert Notification</param>
        /// <returns>Returns Operator_Notifications Data Object</returns>
        public Operator_Notifications GetOperatorNotofocationsProperty(ViewNotificationUser notification, string operatorname = null)
        {
            // The argument order is swapped for the worker, which takes the name first. The
            // notification flags choose between the alert view and the job view, and the worker
            // decides which wins when both are set.
            return GetOperatorNotificationsProperties(operatorname,notification);
        }

        /// <summary>
        /// Returns the last e-mail, net send and pager notification dates as display strings; as
        /// with the other getters, a null name throws.
        /// </summary>
        public Operator_History GetOperatorHistoryProperty(string operatorname = null)
        {
            return GetOperatorHistoryProperties(operatorname);
        }
        #region Implementation Methods

        /// <summary>
        /// Method to Get Operator's General Properties
        /// </summary>
        /// <param name="operatorname">Any Existing Operator Name</param>
        /// <returns>Returns Operator_General Data Object</returns>
        private Operator_General GetOperatorGeneralProperties(string operatorname)
        {
            // Created before validation and returned untouched if no operator name matches, so an
            // unknown name yields an empty object rather than an exception.
            Operator_General generalproperty = new Operator_General();

            if (string.IsNullOrEmpty(operatorname))
            {
                throw new ArgumentNullException("Operator Name Is Null Select Any Operator Name");
            }
            // A new SMO Server is built on every call, so results reflect the server at the time
            // of the call.
            Server server = new Microsoft.SqlServer.Management.Smo.Server(SMOConnection.ConnectionContext);
            if (server != null)
            {
                JobServer js = server.JobServer;
                if (js != null)
                {
                    foreach (Microsoft.SqlServer.Management.Smo.Agent.Operator op in js.Operators)
                    {
                        // Exact, case-sensitive .NET string comparison, independent of any server
                        // collation; names that differ only in case are not matched.
                        if (op.Name == operatorname)
                        {
                            generalproperty.Name = op.Name;
                            generalproperty.IsEnabled = op.Enabled;
                            generalproperty.EmailName = op.EmailAddress;
                            generalproperty.NetSendAddress = op.NetSendAddress;
                            generalproperty.PagerEmailName = op.PagerAddress;

                            // PagerDays is a WeekDays flags value, and each day is tested on its
                            // own. For example, a value holding Saturday and Sunday sets only
                            // IsSaturday and IsSunday and leaves the other five flags at their
                            // defaults.
                            if (op.PagerDays.HasFlag(WeekDays.Sunday) == true)
                            { generalproperty.IsSunday = true; }
                            if (op.PagerDays.HasFlag(WeekDays.Monday) == true)
                            { generalproperty.IsMonday = true; }

                            if (op.PagerDays.HasFlag(WeekDays.Tuesday) == true)
                            { generalproperty.IsTuesday = true; }

                            if (op.PagerDays.HasFlag(WeekDays.Wednesday) == true)
                            { generalproperty.IsWednesday = true; }

                            if (op.PagerDays.HasFlag(WeekDays.Thursday) == true)
                            { generalproperty.IsThursday = true; }

                            if (op.PagerDays.HasFlag(WeekDays.Friday) == true)
                            { generalproperty.IsFriday = true; }

                            if (op.PagerDays.HasFlag(WeekDays.Saturday) == true)
                            { generalproperty.IsSaturday = true; }

                            // The weekday, Saturday and Sunday pager windows are copied exactly as
                            // SMO returns them, with no conversion.
                            generalproperty.WorkdayBegin = op.WeekdayPagerStartTime;
                            generalproperty.WorkdayEnd = op.WeekdayPagerEndTime;
                            generalproperty.SaturdayBegin = op.SaturdayPagerStartTime;
                            generalproperty.SaturdayEnd = op.SaturdayPagerEndTime;
                            generalproperty.SundayBegin = op.SundayPagerStartTime;
                            generalproperty.SundayEnd = op.SundayPagerEndTime;
                        }
                    }
                }
                else
                {
                    // Reached only when the server's JobServer is null; this message text is what
                    // the caller sees.
                    throw new Exception("No jobs Assigned In This Server");
                }
            }
            else
            {
                throw new Exception("Failure In Connection");
            }
            return generalproperty;
        }
        
        /// <summary>
        /// Method To Get Operator Notification Properties
        /// </summary>
        /// <param name="operatorname">Any Existing Operator Name</param>
        /// <param name="notification">Selected Operator Type Either Job Or Alert</param>
        /// <returns>Returns Operator Notifications DataObject</returns>
        private Operator_Notifications GetOperatorNotificationsProperties(string operatorname,ViewNotificationUser notification)
        {
            // Scratch object and also the returned result. Each DataTable row's values are written
            // into it, copied into a new list entry, and its flags are reset. The finished table
            // is attached to it as List.
            Operator_Notifications operatornotification = new Operator_Notifications();
            // Used as a set of alert names already taken from this operator's notification rows,
            // so the later pass over all server alerts adds only the alerts the operator is not
            // notified for.
            Dictionary<string, int> notification_member_name_listcollector = new Dictionary<string, int>();
            List<Operator_Notifications> notification_data_collection = new List<Operator_Notifications>();
            if (string.IsNullOrEmpty(operatorname))
            {
                throw new ArgumentNullException("Operator Name Is Null Select Any Operator Name");
            }
            Server server = new Microsoft.SqlServer.Management.Smo.Server(SMOConnection.ConnectionContext);
            if (server != null)
            {
                JobServer js = server.JobServer;
                if (js != null)
                {
                    foreach (Microsoft.SqlServer.Management.Smo.Agent.Operator op in js.Operators)
                    {
                        if (op.Name == operatorname)
                        {
                            // The alert view takes precedence: if both IsAlert and IsJob are true,
                            // only alerts are listed; if neither is true, the returned object gets
                            // no List.
                            if (notification.IsAlert.Equals(true))
                            {
                                // NotifyAll asks for every notification method at once; columns
                                // are matched by name below, so their order in the result does not
                                // matter.
                                DataTable dt = op.EnumNotifications(NotifyMethods.NotifyAll);

                                foreach (DataRow dr in dt.Rows)
                                {

                                    foreach (DataColumn dc in dt.Columns)
                                    {
                                        if (dc.ColumnName == "AlertName")
                                        {
                                            operatornotification.AlertName = dr[dc].ToString();
                                        }
                                        if (dc.ColumnName == "UseEmail")
                                        {
                                            // Values go through their string form, so
                                            // Convert.ToBoolean accepts "True"/"False" text; an
                                            // empty string would make it throw FormatException.
                                            operatornotification.IsEmail = Convert.ToBoolean(dr[dc].ToString());
                                        }
                                        if (dc.ColumnName == "UseNetSend")
                                        {
                                            operatornotification.IsNet = Convert.ToBoolean(dr[dc].ToString());
                                        }
                                        if (dc.ColumnName == "UsePager")
                                        {
                                            operatornotification.IsPager = Convert.ToBoolean(dr[dc].ToString());
                                        }


                                    }
                                    notification_data_collection.Add(new Operator_Notifications() { AlertName = operatornotification.AlertName, IsEmail = operatornotification.IsEmail, IsNet = operatornotification.IsNet, IsPager = operatornotification.IsPager });
                                    // Dictionary.Add throws ArgumentException if the same alert
                                    // name appears in two rows, which ends the whole call.
                                    notification_member_name_listcollector.Add(operatornotification.AlertName, 0);
                                    // Reset so flags from this row cannot carry into the next row
                                    // or into the unassigned alerts added below.
                                    operatornotification.IsEmail = false;
                                    operatornotification.IsNet = false;
                                    operatornotification.IsPager = false;
                                }
                                foreach (Microsoft.SqlServer.Management.Smo.Agent.Alert alert in js.Alerts)
                                {


                                    // Alerts with no notification for this operator are appended
                                    // with the flags left false by the reset, or as freshly
                                    // constructed if the operator had no rows. This makes the
                                    // table list every alert on the server. Example: operator
                                    // e-mailed for alert A, server alerts A and B → rows A with
                                    // E-Mail true, and B with all flags false.
                                    if (!notification_member_name_listcollector.ContainsKey(alert.Name))
                                    {
                                        notification_data_collection.Add(new Operator_Notifications() { AlertName = alert.Name, IsEmail = operatornotification.IsEmail, IsNet = operatornotification.IsNet, IsPager = operatornotification.IsPager });

                                    }


                                }


                                // Column order here is Alert Name, E-Mail, Pager, Net Send, so
                                // Pager comes before Net Send even though the source columns are
                                // read in the other order.
                                DataTable table = new DataTable();
                                DataColumn an = new DataColumn("Alert Name", System.Type.GetType("System.String"));
                                DataColumn em = new DataColumn("E-Mail", System.Type.GetType("System.Boolean"));
                                DataColumn pr = new DataColumn("Pager", System.Type.GetType("System.Boolean"));
                                DataColumn nn = new DataColumn("Net Send", System.Type.GetType("System.Boolean"));
                                table.Columns.Add(an);
                                table.Columns.Add(em);
                                table.Columns.Add(pr);
                                table.Columns.Add(nn);
                                // Sorted by alert name with the default string comparer, which
                                // interleaves notified and unnotified alerts.
                                foreach (var alert in notification_data_collection.OrderBy(responses => responses.AlertName))
                                {

                                    DataRow dr = table.NewRow();
                                    dr["Alert Name"] = alert.AlertName;
                                    dr["E-Mail"] = alert.IsEmail;
                                    dr["Pager"] = alert.IsPager;
                                    dr["Net Send"] = alert.IsNet;
                                    table.Rows.Add(dr);
                                }
                                // The returned object's AlertName and flags still hold scratch
                                // values from the loops; only this table carries every row.
                                operatornotification.List = table;
                            }
                            else if (notification.IsJob.Equals(true))
                            {
                                // Job view: one row per job that notifies this operator. Unlike
                                // the alert view, jobs without a notification are not added and
                                // job names are not checked for duplicates.
                                DataTable dt = op.EnumJobNotifications();
                                foreach (DataRow dr in dt.Rows)
                                {

                                    foreach (DataColumn dc in dt.Columns)
                                    {
                                        if (dc.ColumnName == "JobName")
                                        {
                                            operatornotification.JobName = dr[dc].ToString();
                                        }
                                        if (dc.ColumnName == "NotifyLevelEmail")
                                        {
                                            // Notify levels arrive as numbers and are turned into
                                            // labels. For example, 2 becomes "On Failure", while
                                            // any value outside 1–3, such as 0, becomes null.
                                            operatornotification.NotifyEmailName = GetNotify(dr[dc].ToString());
                                        }
                                        if (dc.ColumnName == "NotifyLevelNetSend")
                                        {
                                            operatornotification.NotifyNetSendName = GetNotify(dr[dc].ToString());
                                        }
                                        if (dc.ColumnName == "NotifyLevelPager")
                                        {
                                            operatornotification.NotifyPagerName = GetNotify(dr[dc].ToString());
                                        }


                                    }
                                    notification_data_collection.Add(new Operator_Notifications() { JobName = operatornotification.JobName, NotifyEmailName = operatornotification.NotifyEmailName, NotifyNetSendName = operatornotification.NotifyNetSendName, NotifyPagerName = operatornotification.NotifyPagerName });
                                }

                                // All three notify columns are strings because they hold GetNotify
                                // labels, not booleans.
                                DataTable table = new DataTable();
                                DataColumn an = new DataColumn("Job Name", System.Type.GetType("System.String"));
                                DataColumn em = new DataColumn("E-Mail", System.Type.GetType("System.String"));
                                DataColumn pr = new DataColumn("Pager", System.Type.GetType("System.String"));
                                DataColumn nn = new DataColumn("Net Send", System.Type.GetType("System.String"));
                                table.Columns.Add(an);
                                table.Columns.Add(em);
                                table.Columns.Add(pr);
                                table.Columns.Add(nn);
                                foreach (var alert in notification_data_collection.OrderBy(responses => responses.JobName))
                                {
                                    DataRow dr = table.NewRow();
                                    dr["Job Name"] = alert.JobName;
                                    dr["E-Mail"] = alert.NotifyEmailName;
                                    dr["Pager"] = alert.NotifyPagerName;
                                    dr["Net Send"] = alert.NotifyNetSendName;
                                    table.Rows.Add(dr);
                                }
                                operatornotification.List = table;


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
            return operatornotification;
        }

        /// <summary>
        /// Method To Convert Operator level  Into Well Known Name
        /// </summary>
        /// <param name="notify">Numerical Value Of Level</param>
        /// <returns>Returns Well Formatted Look Name</returns>
        private string GetNotify(string notify)
        {
            // Returns null for anything other than "1", "2" or "3", including null input.
            string well_known_look_name = null;
            if (notify == "1")
            {
                well_known_look_name = "On Success";
            }
            else if (notify == "2")
            {
                well_known_look_name = "On Failure";
            }
            else if (notify == "3")
            {
                well_known_look_name = "Always";
            }
            return well_known_look_name;
        }

        /// <summary>
        /// Method To Get Operator History Properties
        /// </summary>
        /// <param name="operatorname">Any Existing Operator Name</param>
        /// <returns>Returns Operator_History Data Object</returns>
        private Operator_History GetOperatorHistoryProperties(string operatorname)
        {
            // Its fields stay unset if no operator matches the name.
            Operator_History operatorhistory = new Operator_History();

            if (string.IsNullOrEmpty(operatorname))
            {
                throw new ArgumentNullException("Operator Name Is Null Select Any Operator Name");
            }
            Server server = new Microsoft.SqlServer.Management.Smo.Server(SMOConnection.ConnectionContext);
            if (server != null)
            {
                JobServer js = server.JobServer;
                if (js != null)
                {
                    foreach (Microsoft.SqlServer.Management.Smo.Agent.Operator op in js.Operators)
                    {
                        if (op.Name == operatorname)
                        {
                            // The parsed text equals DateTime.MinValue, and a last-notified date
                            // equal to it is treated as never sent and replaced by a fixed
                            // message. Day and month are both 01, so the culture's day/month order
                            // does not change the parsed value.
                            if (op.LastEmailDate == Convert.ToDateTime("01-01-0001 00:00:00"))
                            {
                                operatorhistory.ByEmail = "(Never e-mailed)";
                            }
                            else
                            {
                                // ToShortDateString uses the current culture and drops the time of
                                // day; for example, a notification at 14:30 shows only its date.
                                operatorhistory.ByEmail = op.LastEmailDate.ToShortDateString();
                            }
                            if (op.LastNetSendDate == Convert.ToDateTime("01-01-0001 00:00:00"))
                            {
                                operatorhistory.ByNetSend = "(Never notified by net send)";
                            }
                            else
                            {
                                operatorhistory.ByNetSend = op.LastNetSendDate.ToShortDateString();
                            }
                            if (op.LastPagerDate == Convert.ToDateTime("01-01-0001 00:00:00"))
                            {
                                operatorhistory.ByPager = "(Never paged)";
                            }
                            else
                            {
                                operatorhistory.ByPager = op.LastPagerDate.ToShortDateString();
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
            return operatorhistory;
        }
        #endregion
    }
}
