/*
 * Builds one row for a guest virtual machine. It opens the .vmx through the host and reads six VIX
 * properties in one call. It then sets them between the file name, the path and the guest's "ip"
 * variable.
 */
using BrideDex.Wrapper.Vmx;

namespace BrideDex.Bridge.Windows
{
    public partial class VmxHost
    {
        /// <summary>A guest's row: name, power state, path, tools state, features, memory, CPUs, read-only, IP.</summary>
        private static object[] GetVMPropeties(Host host, string vmxpath)
        {
            VM vm = host.OpenVMEx(vmxpath, null);
            object[] properties = vm.GetProperties(Constants.VIX_PROPERTY_VM_POWER_STATE, Constants.VIX_PROPERTY_VM_TOOLS_STATE,
                Constants.VIX_PROPERTY_VM_SUPPORTED_FEATURES, Constants.VIX_PROPERTY_VM_MEMORY_SIZE,
                Constants.VIX_PROPERTY_VM_NUM_VCPUS, Constants.VIX_PROPERTY_VM_READ_ONLY);
            // The properties come back in the order asked for: 0 power state, 1 tools state, 2
            // features, 3 memory, 4 CPUs, 5 read-only. The name is the path's file part without
            // its extension, so C:\vms\web.vmx gives web.
            return new[]
            {
                System.IO.Path.GetFileNameWithoutExtension(vmxpath), properties[0], vmxpath, properties[1], properties[2],
                properties[3], properties[4], properties[5], vm.ReadVariable(Constants.VIX_VM_GUEST_VARIABLE, "ip")
            };
        }
    }
}
