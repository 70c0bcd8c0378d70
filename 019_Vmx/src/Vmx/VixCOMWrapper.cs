using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using BrideDex.Wrapper.Vmx.Enums;
using VixCOM;

namespace BrideDex.Wrapper.Vmx
{
    /// <summary>
    /// The VMware VIX COM library, with its jobs waited for and their errors thrown.
    /// </summary>
    public class VixCOMWrapper
    {
        private static readonly Lazy<VixCOMWrapper> instance = new Lazy<VixCOMWrapper>(() => new VixCOMWrapper());

        private VixCOMWrapper()
        {
            Lib = new VixLib();
        }

        public static VixCOMWrapper Instance => instance.Value;

        internal VixLib Lib { get; }

        public Host Connect(VIX_SERVICEPROVIDER provider, string url, int port, string user, string password)
        {
            var job = Lib.Connect(Constants.VIX_API_VERSION, (int)provider, url, port, user, password, 0, null, null);
            return new Host((IHost)Wait(job, Constants.VIX_PROPERTY_JOB_RESULT_HANDLE)[0]);
        }

        internal object[] Wait(IJob job, params int[] properties)
        {
            object results = null;
            var error = job.Wait(properties, ref results);
            if (Lib.ErrorIndicatesFailure(error))
            {
                throw new Exception(Lib.GetErrorText(error, null));
            }
            return (object[])results;
        }
    }

    public class Host
    {
        private readonly IHost host;

        internal Host(IHost host)
        {
            this.host = host;
        }

        /// <summary>The .vmx paths of the virtual machines the host finds.</summary>
        public IEnumerable<string> FindItems(VIX_FIND searchType)
        {
            foreach (var item in VixCOMWrapper.Instance.Wait(host.FindItems((int)searchType, null), Constants.VIX_PROPERTY_FOUND_ITEM_LOCATION))
            {
                yield return (string)item;
            }
        }

        public VM OpenVMEx(string vmxPath, object callback)
        {
            return new VM((IVM2)VixCOMWrapper.Instance.Wait(host.OpenVM(vmxPath, callback), Constants.VIX_PROPERTY_JOB_RESULT_HANDLE)[0]);
        }

        public void Disconnect() => host.Disconnect();
    }

    public class VM
    {
        private readonly IVM2 vm;

        internal VM(IVM2 vm)
        {
            this.vm = vm;
        }

        public void PowerOn(VIX_VMPOWEROP options) => VixCOMWrapper.Instance.Wait(vm.PowerOn((int)options, null, null));

        public void PowerOff(VIX_VMPOWEROP options) => VixCOMWrapper.Instance.Wait(vm.PowerOff((int)options, null));

        public void Suspend() => VixCOMWrapper.Instance.Wait(vm.Suspend(0, null));

        public void WaitForToolsInGuest(int timeoutInSeconds) => VixCOMWrapper.Instance.Wait(vm.WaitForToolsInGuest(timeoutInSeconds, null));

        public Image CaptureScreenImage()
        {
            var data = (byte[])VixCOMWrapper.Instance.Wait(vm.CaptureScreenImage((int)VIX_CAPTURESCREENFORMAT.PNG, null, null),
                Constants.VIX_PROPERTY_JOB_RESULT_SCREEN_IMAGE_DATA)[0];
            return Image.FromStream(new MemoryStream(data));
        }

        /// <summary>The VM's properties, in the order asked for.</summary>
        public object[] GetProperties(params int[] properties)
        {
            object results = null;
            var error = vm.GetProperties(properties, ref results);
            if (VixCOMWrapper.Instance.Lib.ErrorIndicatesFailure(error))
            {
                throw new Exception(VixCOMWrapper.Instance.Lib.GetErrorText(error, null));
            }
            return (object[])results;
        }
    }
}
