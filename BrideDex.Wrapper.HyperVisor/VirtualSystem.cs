/*
 * Lists and controls Hyper-V virtual machines on a remote host through WMI's
 * root\virtualization\v2 namespace, signing in with the given user, password and domain. Every
 * public method starts from Machines, which queries the Msvm_ComputerSystem rows whose Caption is
 * 'Virtual Machine'. GetVM maps those rows to VirtualMachine objects. SetVMState and ShutDownVM
 * first pick one machine by its ElementName, then invoke a WMI method on the machine or on its
 * shutdown component. Both pass the method's output to Result, which throws on a return code other
 * than 0 or 4096 and otherwise returns the machine's name followed by the state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using BrideDex.Aura.Instruments;

namespace BrideDex.Wrapper.HyperVisor
{
    /// <summary>
    /// The states a virtual machine can be asked for (Msvm_ComputerSystem.RequestStateChange).
    /// </summary>
    public enum RequestedState
    {
        Enabled = 2,
        Disabled = 3,
        Shutdown = 4,
        Offline = 6,
        Suspended = 9,
        Reboot = 10,
        Reset = 11
    }

    /// <summary>
    /// A Hyper-V virtual machine (a Msvm_ComputerSystem).
    /// </summary>
    public class VirtualMachine
    {
        public string ElementName { get; set; }
        public string EnabledState { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public ushort HealthState { get; set; }
    }

    /// <summary>
    /// The Hyper-V host of a machine, through WMI (root\virtualization\v2).
    /// </summary>
    public static class VirtualSystem
    {
        public static List<VirtualMachine> GetVM(string machine, string user, string password, string domain)
        {
            // EnabledState is cast to RequestedState and named, so a value with no member in the
            // enum comes out as its digits, since Enum.ToString gives the number for undefined
            // values.
            return Machines(machine, user, password, domain).Select(vm => new VirtualMachine
            {
                ElementName = (string)vm["ElementName"],
                EnabledState = ((RequestedState)Convert.ToInt32(vm["EnabledState"])).ToString(),
                Caption = (string)vm["Caption"],
                Description = (string)vm["Description"],
                HealthState = Convert.ToUInt16(vm["HealthState"])
            }).ToList();
        }

        public static string SetVMState(string machine, string vmName, RequestedState state, string user, string password, string domain)
        {
            var vm = Find(machine, vmName, user, password, domain);
            var inParameters = vm.GetMethodParameters("RequestStateChange");
            // RequestStateChange takes a 16-bit unsigned state, so the enum is cast to ushort
            // before it goes into the parameters.
            inParameters["RequestedState"] = (ushort)state;
            return Result(vm.InvokeMethod("RequestStateChange", inParameters, null), vmName, state);
        }

        /// <summary>
        /// The state argument is not sent to the host here; it only names the action in Result's
        /// text and error message.
        /// </summary>
        public static string ShutDownVM(string machine, string vmName, RequestedState state, string user, string password, string domain)
        {
            var vm = Find(machine, vmName, user, password, domain);
            // The shutdown component is reached through the machine's WMI associations; a machine
            // without one throws before any method is invoked.
            var shutdown = vm.GetRelated("Msvm_ShutdownComponent").Cast<ManagementObject>().FirstOrDefault()
                           ?? throw new Exception($"{vmName} has no shutdown integration service.");
            var inParameters = shutdown.GetMethodParameters("InitiateShutdown");
            inParameters["Force"] = true;
            inParameters["Reason"] = "EvviVio Bridge";
            return Result(shutdown.InvokeMethod("InitiateShutdown", inParameters, null), vmName, state);
        }

        private static IEnumerable<ManagementObject> Machines(string machine, string user, string password, string domain)
        {
            var scope = new ManagementScope($"\\\\{machine}\\root\\virtualization\\v2", Impersonation.GetWMIConnection(user, domain, password, machine));
            var query = new ObjectQuery("SELECT * FROM Msvm_ComputerSystem WHERE Caption = 'Virtual Machine'");
            return new ManagementObjectSearcher(scope, query).Get().Cast<ManagementObject>();
        }

        /// <summary>
        /// Names are compared exactly and with case; if two machines share a name, the first one
        /// the query returns is used.
        /// </summary>
        private static ManagementObject Find(string machine, string vmName, string user, string password, string domain) =>
            Machines(machine, user, password, domain).FirstOrDefault(vm => (string)vm["ElementName"] == vmName)
            ?? throw new Exception($"Virtual machine {vmName} not found.");

        private static string Result(ManagementBaseObject outParameters, string vmName, RequestedState state)
        {
            // 0: done; 4096: a job was started to do it.
            var code = Convert.ToUInt32(outParameters["ReturnValue"]);
            // For example, a return code of 4096 counts as success even though the state change is
            // still running as a job, while 32775 throws with that code in the message.
            if (code != 0 && code != 4096)
            {
                throw new Exception($"Changing {vmName} to {state} failed with code {code}.");
            }
            return $"{vmName} {state}";
        }
    }
}
