/*
 * Lists virtual machines on the host named by a token's Machine field and changes their state.
 * Both methods resolve the token and impersonate its user, then also hand the same user, password
 * and domain to VirtualSystem explicitly. Impersonation is undone in a finally block.
 */
using System;
using System.Data;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.HyperVisor;

namespace BrideDex.Bridge.Windows
{
    public class HyperVisor
    {
        public static DataSet GetVirtualMachines(string tokenid)
        {
            var objtkn = Token.GetTokenConnection(tokenid);
            var machinename = objtkn.Machine;
            var dataSet = new DataSet("Services");
            var table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Status");
            table.Columns.Add("Caption");
            table.Columns.Add("Description");
            table.Columns.Add("Health");
            dataSet.Tables.Add(table);
            var impersonation = new Impersonation();
            impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
            try
            {
                // The credentials go to GetVM explicitly as well as through impersonation,
                // together with the target machine name.
                var result = VirtualSystem.GetVM(machinename, objtkn.User, objtkn.Password, objtkn.Domain);
                foreach (var c in result)
                {
                    // HealthState is stored through ToString, while the other four values are
                    // added as returned.
                    table.Rows.Add(c.ElementName, c.EnabledState, c.Caption, c.Description, c.HealthState.ToString());
                    table.AcceptChanges();
                }
            }
            finally
            {
                impersonation.UndoImpersonation();
            }
            return dataSet;
        }

        public static string ChangeVirtualMachineState(string tokenid, string vmName, string state)
        {
            var objtkn = Token.GetTokenConnection(tokenid);
            var machinename = objtkn.Machine;
            // Enum.Parse here is case-sensitive and throws for an unknown name; because it runs
            // before impersonation, a bad state string fails without impersonating.
            var requestedState = (RequestedState)Enum.Parse(typeof(RequestedState), state);

            var impersonation = new Impersonation();
            impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
            try
            {
                // Shutdown is routed to ShutDownVM and every other state to SetVMState; the string
                // VirtualSystem returns is passed back, and the finally block undoes impersonation
                // after that value is computed.
                if (requestedState == RequestedState.Shutdown)
                {
                    return VirtualSystem.ShutDownVM(machinename, vmName, requestedState, objtkn.User, objtkn.Password,
                        objtkn.Domain);
                }
                return VirtualSystem.SetVMState(machinename, vmName, requestedState, objtkn.User, objtkn.Password,
                    objtkn.Domain);
            }
            finally
            {
                impersonation.UndoImpersonation();
            }
        }
    }
}
