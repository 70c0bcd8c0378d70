/*
 * Lists the services on a remote Windows machine and changes one service's state, both on behalf
 * of a stored connection token. Each public method first resolves the token id through
 * Token.GetTokenConnection to get the target machine and credentials. It then impersonates that
 * user and undoes the impersonation in a finally block, so it is reverted even when the service
 * calls throw.
 */
using BrideDex.Aura.Instruments;
using Action = BrideDex.Bridge.Windows.Enumeration.Action;
using System;
using System.ServiceProcess;

namespace BrideDex.Bridge.Windows
{
    public class Services
    {
        /// <summary>
        /// Upper bound for each WaitForStatus call below; when it runs out, WaitForStatus throws
        /// instead of returning.
        /// </summary>
        private static readonly TimeSpan StatusTimeout = TimeSpan.FromSeconds(30);

        #region public methods

        public static System.Data.DataSet GetServices(string tokenid)
        {
            // Throws when the token id is unknown or expired, before any table is built.
            Token token = Token.GetTokenConnection(tokenid);
            string machine = token.Machine;
            System.Data.DataSet set = new System.Data.DataSet("Services");
            System.Data.DataTable tableData = new System.Data.DataTable();

            //Add First Column. This column will contain the status icon key. 
            System.Data.DataColumn column = new System.Data.DataColumn("QDGUDP_Image") { Caption = "." };
            tableData.Columns.Add(column);

            // Name
            tableData.Columns.Add("Name");

            // Status
            tableData.Columns.Add("Status");

            // DisplayName
            tableData.Columns.Add("DisplayName");

            // Can Pause And Continue
            tableData.Columns.Add("CanPauseAndContinue");

            // Can Shut Down
            tableData.Columns.Add("CanShutDown");

            // Can Stop
            tableData.Columns.Add("CanStop");

            // Service Type
            tableData.Columns.Add("ServiceType");

            // Add this table into DataSet.
            set.Tables.Add(tableData);

            // Get all Priviligies
            Impersonation impersonation = new Impersonation();
            // Impersonate valid user
            impersonation.ImpersonateValidUser(token.User, token.Domain, token.Password);
            try
            {
                foreach (ServiceController service in ServiceController.GetServices(machine))
                {
                    // Only Running maps to "pass"; Stopped, Paused and every pending state map to
                    // "fail", e.g. a Paused service gets "fail" with Status "Paused".
                    string clreturnValue = service.Status == ServiceControllerStatus.Running ? "pass" : "fail";
                    // Values go in column order: image key, Name, Status, DisplayName, the three
                    // capability flags converted by ToSN, then ServiceType.
                    tableData.Rows.Add(clreturnValue, service.ServiceName, service.Status.ToString(), service.DisplayName, service.CanPauseAndContinue.ToSN(), service.CanShutdown.ToSN(), service.CanStop.ToSN(), service.ServiceType.ToString());
                    tableData.AcceptChanges();
                }
            }
            finally
            {
                // Undo impersonation
                impersonation.UndoImpersonation();
            }
            return set;
        }

        public static string ChangeServiceStatus(string tokenid, string serviceName, string status)
        {
            Token token = Token.GetTokenConnection(tokenid);
            string machine = token.Machine;

            // Get all Priviligies
            Impersonation impersonation = new Impersonation();
            // Impersonate valid user
            impersonation.ImpersonateValidUser(token.User, token.Domain, token.Password);
            try
            {

                ServiceController sc = new ServiceController(serviceName, machine);

                // Enum.Parse is case-sensitive here and throws for a name not in Action; because
                // it runs inside the try, impersonation is still undone.
                switch ((Action)Enum.Parse(typeof(Action), status))
                {
                    case Action.Start:
                        // A paused service is resumed with Continue and not waited on; an already
                        // Running service is left as is.
                        if (sc.Status == ServiceControllerStatus.Paused)
                            sc.Continue();
                        else if (sc.Status != ServiceControllerStatus.Running)
                        {
                            sc.Start();
                            sc.WaitForStatus(ServiceControllerStatus.Running, StatusTimeout);
                        }

                        break;
                    case Action.Stop:
                        // Other states, such as Stopped or a pending state, leave the service
                        // untouched.
                        if ((sc.Status == ServiceControllerStatus.Running) || (sc.Status == ServiceControllerStatus.Paused))
                        {
                            sc.Stop();
                            sc.WaitForStatus(ServiceControllerStatus.Stopped, StatusTimeout);
                        }
                        break;
                    case Action.Pause:
                        if (sc.Status == ServiceControllerStatus.Running)
                        {
                            sc.Pause();
                            sc.WaitForStatus(ServiceControllerStatus.Paused, StatusTimeout);
                        }
                        break;
                    // Restart stops only a Running or Paused service, then starts it in every
                    // case, so a Stopped service is simply started.
                    case Action.Restart:
                        if ((sc.Status == ServiceControllerStatus.Running) || (sc.Status == ServiceControllerStatus.Paused))
                        {
                            sc.Stop();
                            sc.WaitForStatus(ServiceControllerStatus.Stopped, StatusTimeout);
                        }
                        sc.Start();
                        sc.WaitForStatus(ServiceControllerStatus.Running, StatusTimeout);
                        break;
                }
            }
            finally
            {
                // Undo impersonation
                impersonation.UndoImpersonation();
            }
            // Reached only when no call threw; failures propagate to the caller as exceptions.
            return "Operation Completed Successfully";
        }

        #endregion
    }
}
