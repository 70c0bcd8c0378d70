/*
 * Shuts down or reboots a remote Windows machine by invoking methods on its Win32_OperatingSystem
 * objects over WMI, while the token's user is impersonated.
 */
using System;
using System.Management;
using BrideDex.Aura.Instruments;

namespace BrideDex.Bridge.Windows
{
    public class Computer
    {
        public static string ChangeMachineState(string tokenid, string machineName, string state)
        {
            var objtkn = Token.GetTokenConnection(tokenid);
            var returnValue = string.Empty;
            var impersonation = new Impersonation();
            impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
            try
            {
                // Enum.Parse throws on any name that is not an Enumeration.Action member. Parsed
                // values other than Stop or Restart still reach the loop but invoke nothing.
                var action = (Enumeration.Action)Enum.Parse(typeof(Enumeration.Action), state);
                var wmiConnection = Impersonation.GetWMIConnection(objtkn.User, objtkn.Domain, objtkn.Password,
                    machineName);
                var scope = new ManagementScope($"\\\\{machineName}\\root\\CIMV2", wmiConnection);
                var forWindows = new ObjectQuery("SELECT * FROM Win32_OperatingSystem");
                var searcher = new ManagementObjectSearcher(scope, forWindows);
                foreach (ManagementObject obj in searcher.Get())
                {
                    if (action == Enumeration.Action.Stop)
                    {
                        obj.InvokeMethod("Shutdown", new object[0]);
                    }
                    else if (action == Enumeration.Action.Restart)
                    {
                        obj.InvokeMethod("Reboot", new object[0]);
                    }
                    // The result is the string form of the last Win32_OperatingSystem instance
                    // handled, or the empty string when the query returns none.
                    returnValue = obj.ToString();
                }
            }
            finally
            {
                impersonation.UndoImpersonation();
            }
            return returnValue;
        }

    }
}
