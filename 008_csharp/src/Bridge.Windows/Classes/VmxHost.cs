/*
 * Lists, screenshots and changes the power state of virtual machines on a host reached through
 * VixCOMWrapper, using credentials from a stored connection token. Each public method resolves the
 * token, turns the token's machine into an SDK URL, connects, does its work and disconnects.
 */
using System;
using System.IO;

using Drawing = System.Drawing;
using ImageFormat = System.Drawing.Imaging.ImageFormat;
using BrideDex.Wrapper.Vmx;
using BrideDex.Wrapper.Vmx.Enums;
using BrideDex.Wrapper.HyperVisor;

namespace BrideDex.Bridge.Windows
{
    public partial class VmxHost
    {
        /// <summary>
        /// Returns one table with a row per registered VM; each row's values come from
        /// GetVMPropeties and must match the nine columns in order.
        /// </summary>
        public static System.Data.DataSet GetVirtualMachines(string tokenid)
        {
            Token token = Token.GetTokenConnection(tokenid);
            string machine = token.Machine;

            System.Data.DataSet dsReturnValue = new System.Data.DataSet("Guests");
            System.Data.DataTable tableData = new System.Data.DataTable();

            tableData.Columns.Add("Guest");
            tableData.Columns.Add("PowerState");
            tableData.Columns.Add("Path");
            tableData.Columns.Add("ToolsState");
            tableData.Columns.Add("Features");
            tableData.Columns.Add("Memory");
            tableData.Columns.Add("VirtualCPUS");
            tableData.Columns.Add("ReadOnly");
            tableData.Columns.Add("IP");
            dsReturnValue.Tables.Add(tableData);


            string url = machine;

            if (!machine.Contains("http"))
            {
                url = string.Format("https://{0}/sdk", machine);
            }

            Host host = VixCOMWrapper.Instance.Connect(VIX_SERVICEPROVIDER.VIX_SERVICEPROVIDER_DEFAULT,
            url, 0, token.User, token.Password);

            foreach (string vmxpath in host.FindItems(VIX_FIND.VIX_FIND_REGISTERED_VMS))
            {
                tableData.Rows.Add(GetVMPropeties(host, vmxpath));
                tableData.AcceptChanges();
            }

            host.Disconnect();
            

            return dsReturnValue;
        }

        public static byte[] GetVMImage(string tokenid, string vmxpath)
        {
            Token token = Token.GetTokenConnection(tokenid);
            string machine = token.Machine;

            string url = machine;

            if (!machine.Contains("http"))
            {
                url = string.Format("https://{0}/sdk", machine);
            }
            Host host = VixCOMWrapper.Instance.Connect(VIX_SERVICEPROVIDER.VIX_SERVICEPROVIDER_DEFAULT,
                                                           url, 0, token.User, token.Password);
            // The finally block disconnects even when GetImage throws.
            try
            {
                byte[] imageData = GetImage(host, vmxpath);
                return imageData;
            }
            finally
            {
                host.Disconnect();
            }

        }

        public static string ChangeGuestState(string tokenid, string vmxpath,string state)
        {
            // Parsed before the token lookup and connection, so an unknown state name throws
            // without touching the host.
            RequestedState requestedState = (RequestedState)Enum.Parse(typeof(RequestedState), state);


            Token token = Token.GetTokenConnection(tokenid);
            string machine = token.Machine;

            string url = machine;

            if (!machine.Contains("http"))
            {
                url = string.Format("https://{0}/sdk", machine);
            }

            Host host = VixCOMWrapper.Instance.Connect(VIX_SERVICEPROVIDER.VIX_SERVICEPROVIDER_DEFAULT,
                                                           url, 0, token.User, token.Password);

            VM vm = host.OpenVMEx(vmxpath, null);

            // Enabled powers on normally, Disabled powers off through the guest, Suspended
            // suspends; any other parsed value does nothing but still returns the success message.
            switch (requestedState)
            {
                case RequestedState.Enabled:
                    vm.PowerOn(VIX_VMPOWEROP.VIX_VMPOWEROP_NORMAL);
                    break;
                case RequestedState.Disabled:
                    vm.PowerOff(VIX_VMPOWEROP.VIX_VMPOWEROP_FROM_GUEST);
                    break;
                case RequestedState.Suspended:
                    vm.Suspend();
                    break;
                default:
                    break;
            }

            host.Disconnect();

            return "Machine State Changed";
        }

        private static byte[] GetImage(Host host,string vmxpath)
        {
            VM vm = host.OpenVMEx(vmxpath, null);

            try
            {
                // Any failure while waiting for guest tools, including the wait running out, is
                // replaced by one generic exception and the original is dropped.
                vm.WaitForToolsInGuest(10);
            }
            catch
            {
                throw new Exception("Unable to connect virtual machine");
            }

            // The captured screen is encoded as PNG and returned as the stream's bytes.
            Drawing.Image image = vm.CaptureScreenImage();
            MemoryStream myMemStream = new MemoryStream();
            image.Save(myMemStream, ImageFormat.Png);
            return myMemStream.ToArray();
        }
    }
}
