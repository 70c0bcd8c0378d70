// Stand-in: the VMware VIX COM library (VixCOM), not served by any registry here. It stands for a
// machine without VMware: creating the library fails as COM does when VIX is not installed. The
// interfaces only carry the members BrideDex.Wrapper.Vmx calls.
using System.Runtime.InteropServices;

namespace VixCOM
{
    public interface IJob
    {
        ulong Wait(object propertyIds, ref object results);
    }

    public interface IHost
    {
        IJob FindItems(int searchType, object jobDoneCallback);
        IJob OpenVM(string vmxFilePathName, object jobDoneCallback);
        void Disconnect();
    }

    public interface IVM2
    {
        IJob PowerOn(int powerOnOptions, object propertyList, object jobDoneCallback);
        IJob PowerOff(int powerOffOptions, object jobDoneCallback);
        IJob Suspend(int suspendOptions, object jobDoneCallback);
        IJob WaitForToolsInGuest(int timeoutInSeconds, object jobDoneCallback);
        IJob CaptureScreenImage(int captureType, object additionalProperties, object jobDoneCallback);
        ulong GetProperties(object propertyIds, ref object propertiesArray);
    }

    public class VixLib
    {
        public VixLib()
        {
            throw new COMException(
                "Retrieving the COM class factory for component with CLSID {6874E949-7186-4308-A1B9-D55A91F60728} failed due to " +
                "the following error: 80040154 Class not registered (VMware VIX is not installed).", unchecked((int)0x80040154));
        }

        public IJob Connect(int apiVersion, int hostType, string hostName, int hostPort, string userName, string password,
            int options, object propertyListHandle, object jobDoneCallback) => null;

        public bool ErrorIndicatesFailure(ulong err) => err != 0;

        public string GetErrorText(ulong err, string locale) => "VIX error " + err;
    }
}
