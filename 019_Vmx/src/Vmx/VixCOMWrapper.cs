/*
 * Wraps the VIX COM library so that every asynchronous job is waited for and a failing error code
 * becomes an exception. A single lazily created VixCOMWrapper holds the one VixLib. Connect
 * returns a Host, Host finds and opens VMs, and VM runs power, tools, screen, property and
 * variable calls. Host and VM both go back to the shared instance to wait on their jobs and check
 * error codes, so every object here works through the same VixLib.
 */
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
        /// <summary>
        /// Lazy&lt;T&gt; is thread-safe by default, so only one VixLib is made even if threads race
        /// on Instance.
        /// </summary>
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
            // Waiting for JOB_RESULT_HANDLE fills an array with one entry per property asked for.
            // Entry 0 is the host handle.
            return new Host((IHost)Wait(job, Constants.VIX_PROPERTY_JOB_RESULT_HANDLE)[0]);
        }

        internal object[] Wait(IJob job, params int[] properties)
        {
            object results = null;
            // The error code is checked before the cast, so a failed job throws instead of
            // returning a null or partial result.
            Check(job.Wait(properties, ref results));
            return (object[])results;
        }

        internal void Check(ulong error)
        {
            if (Lib.ErrorIndicatesFailure(error))
            {
                throw new Exception(Lib.GetErrorText(error, null));
            }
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
            var job = host.FindItems((int)searchType, null);
            VixCOMWrapper.Instance.Wait(job);
            // The found-item count is read after the job has finished. Each item is then fetched
            // as a one-element array holding its path. Because this is an iterator, the search
            // only starts when the result is first enumerated.
            for (var i = 0; i < job.GetNumProperties(Constants.VIX_PROPERTY_FOUND_ITEM_LOCATION); i++)
            {
                object item = null;
                VixCOMWrapper.Instance.Check(job.GetNthProperties(i, new[] { Constants.VIX_PROPERTY_FOUND_ITEM_LOCATION }, ref item));
                yield return (string)((object[])item)[0];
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
            VixCOMWrapper.Instance.Check(vm.GetProperties(properties, ref results));
            return (object[])results;
        }

        /// <summary>A variable of the VM (VIX_VM_GUEST_VARIABLE: one the guest's tools set).</summary>
        public string ReadVariable(int variableType, string name) =>
            (string)VixCOMWrapper.Instance.Wait(vm.ReadVariable(variableType, name, 0, null), Constants.VIX_PROPERTY_JOB_RESULT_VM_VARIABLE_STRING)[0];
    }
}
