// Stand-in: the VMware VIX COM library (VixCOM), not served by any registry here. It stands for a
// VMware host: connecting finds its virtual machines as the .vmx files under one folder (the program's
// appSettings key "VmxFolder", default the vmx folder beside this assembly). Power state is kept in
// memory for the process (a machine starts powered off); its other properties and the guest variables
// (guestinfo.*) are read from the .vmx file; a screen capture is a blank PNG. Errors are VIX's codes.
// Only the members BrideDex.Wrapper.Vmx calls are here.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace VixCOM
{
    public interface IJob
    {
        ulong Wait(object propertyIds, ref object results);
        int GetNumProperties(int resultPropertyID);
        ulong GetNthProperties(int index, object propertyIds, ref object propertiesArray);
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
        IJob ReadVariable(int variableType, string name, int options, object jobDoneCallback);
        ulong GetProperties(object propertyIds, ref object propertiesArray);
    }

    /// <summary>A finished job: its error, or its result rows (property id to value).</summary>
    internal class Job : IJob
    {
        private readonly ulong error;
        private readonly List<Dictionary<int, object>> rows;

        internal Job(ulong error, params Dictionary<int, object>[] rows)
        {
            this.error = error;
            this.rows = rows.ToList();
        }

        /// <summary>
        /// Unlike VIX, where Wait blocks until an asynchronous job finishes, every job here is
        /// already finished when it is made, so Wait answers at once and the callback argument is
        /// ignored.
        /// </summary>
        public ulong Wait(object propertyIds, ref object results) => error != 0 || rows.Count == 0 ? error : GetNthProperties(0, propertyIds, ref results);

        public int GetNumProperties(int resultPropertyID) => rows.Count(r => r.ContainsKey(resultPropertyID));

        public ulong GetNthProperties(int index, object propertyIds, ref object propertiesArray)
        {
            var row = rows[index];
            var ids = (int[])propertyIds;
            if (ids.Any(id => !row.ContainsKey(id)))
            {
                return VixLib.UnrecognizedProperty;
            }
            propertiesArray = ids.Select(id => row[id]).ToArray();
            return 0;
        }
    }

    internal class Host : IHost
    {
        private readonly string folder;

        internal Host(string folder)
        {
            this.folder = folder;
        }

        /// <summary>The registered machines (every .vmx under the folder), or the running ones.</summary>
        public IJob FindItems(int searchType, object jobDoneCallback) =>
            new Job(0, Directory.GetFiles(folder, "*.vmx", SearchOption.AllDirectories).OrderBy(f => f)
                .Where(f => searchType != VixLib.FindRunningVms || (VM.PowerState(f) & VixLib.PoweredOn) != 0)
                .Select(f => new Dictionary<int, object> { { VixLib.FoundItemLocation, f } }).ToArray());

        public IJob OpenVM(string vmxFilePathName, object jobDoneCallback)
        {
            var path = Path.GetFullPath(vmxFilePathName ?? string.Empty);
            return path.StartsWith(Path.GetFullPath(folder) + Path.DirectorySeparatorChar) && path.EndsWith(".vmx") && File.Exists(path)
                ? new Job(0, new Dictionary<int, object> { { VixLib.ResultHandle, new VM(path) } })
                : new Job(VixLib.VmNotFound);
        }

        /// <summary>
        /// Empty body in this stub, whereas VIX releases the host connection here.
        /// </summary>
        public void Disconnect()
        {
        }
    }

    internal class VM : IVM2
    {
        private static readonly Dictionary<string, int> States = new Dictionary<string, int>();
        private readonly string path;
        private readonly Dictionary<string, string> settings;

        internal VM(string path)
        {
            this.path = path;
            settings = File.ReadAllLines(path).Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                .GroupBy(p => p[0].Trim(), StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.Last()[1].Trim().Trim('"'), StringComparer.OrdinalIgnoreCase);
        }

        internal static int PowerState(string path)
        {
            lock (States)
            {
                return States.TryGetValue(path, out var state) ? state : VixLib.PoweredOff;
            }
        }

        private bool Running => (PowerState(path) & VixLib.PoweredOn) != 0;

        private IJob SetState(int state, bool needsRunning)
        {
            if (needsRunning && !Running)
            {
                return new Job(VixLib.VmNotRunning);
            }
            lock (States)
            {
                States[path] = state;
            }
            return new Job(0);
        }

        /// <summary>
        /// This stub marks the tools as running the moment the machine powers on, while VIX reports
        /// them running only once the guest's tools have started.
        /// </summary>
        public IJob PowerOn(int powerOnOptions, object propertyList, object jobDoneCallback) => SetState(VixLib.PoweredOn | VixLib.ToolsRunning, false);

        public IJob PowerOff(int powerOffOptions, object jobDoneCallback) => SetState(VixLib.PoweredOff, true);

        public IJob Suspend(int suspendOptions, object jobDoneCallback) => SetState(VixLib.Suspended, true);

        /// <summary>
        /// The timeout is ignored here: the answer comes at once from the in-memory power state
        /// instead of waiting up to timeoutInSeconds as VIX does.
        /// </summary>
        public IJob WaitForToolsInGuest(int timeoutInSeconds, object jobDoneCallback) => new Job(Running ? 0 : VixLib.TimeoutWaitingForTools);

        /// <summary>The running machine's screen: a blank PNG.</summary>
        public IJob CaptureScreenImage(int captureType, object additionalProperties, object jobDoneCallback)
        {
            if (!Running)
            {
                return new Job(VixLib.VmNotRunning);
            }
            using (var screen = new Bitmap(640, 480))
            using (var png = new MemoryStream())
            {
                Graphics.FromImage(screen).Clear(Color.Black);
                screen.Save(png, ImageFormat.Png);
                return new Job(0, new Dictionary<int, object> { { VixLib.ScreenImageData, png.ToArray() } });
            }
        }

        /// <summary>A guest variable: the .vmx file's guestinfo.name, empty when absent.</summary>
        public IJob ReadVariable(int variableType, string name, int options, object jobDoneCallback) =>
            new Job(0, new Dictionary<int, object> { { VixLib.VariableString, settings.TryGetValue("guestinfo." + name, out var value) ? value : string.Empty } });

        public ulong GetProperties(object propertyIds, ref object propertiesArray)
        {
            var properties = new Dictionary<int, object>
            {
                { VixLib.PropertyPowerState, PowerState(path) },
                { VixLib.PropertyToolsState, Running ? VixLib.ToolsStateRunning : VixLib.ToolsStateUnknown },
                { VixLib.PropertySupportedFeatures, VixLib.SupportSharedFolders | VixLib.SupportMultipleSnapshots | VixLib.SupportToolsInstall | VixLib.SupportHardwareUpgrade },
                { VixLib.PropertyMemorySize, int.TryParse(settings.TryGetValue("memsize", out var memory) ? memory : null, out var size) ? size : 256 },
                { VixLib.PropertyNumVcpus, int.TryParse(settings.TryGetValue("numvcpus", out var cpus) ? cpus : null, out var count) ? count : 1 },
                { VixLib.PropertyReadOnly, new FileInfo(path).IsReadOnly }
            };
            return new Job(0, properties).GetNthProperties(0, propertyIds, ref propertiesArray);
        }
    }

    public class VixLib
    {
        internal const int FindRunningVms = 1, FoundItemLocation = 4010, ResultHandle = 3010, ScreenImageData = 3059, VariableString = 3056;
        internal const int PoweredOff = 2, PoweredOn = 8, Suspended = 32, ToolsRunning = 64, ToolsStateUnknown = 1, ToolsStateRunning = 2;
        internal const int PropertyPowerState = 129, PropertyToolsState = 152, PropertySupportedFeatures = 197, PropertyMemorySize = 106, PropertyNumVcpus = 101, PropertyReadOnly = 107;
        internal const int SupportSharedFolders = 1, SupportMultipleSnapshots = 2, SupportToolsInstall = 4, SupportHardwareUpgrade = 8;
        internal const ulong TimeoutWaitingForTools = 3000, VmNotRunning = 3006, VmNotFound = 4000, UnrecognizedProperty = 6000;

        private static readonly Dictionary<ulong, string> Errors = new Dictionary<ulong, string>
        {
            { TimeoutWaitingForTools, "Timeout error while waiting for VMware Tools to start" },
            { VmNotRunning, "The virtual machine needs to be powered on" },
            { VmNotFound, "The virtual machine cannot be found" },
            { UnrecognizedProperty, "Unrecognized handle property identifier" }
        };

        /// <summary>Connects to the host whose virtual machines are the .vmx files under the folder.</summary>
        public IJob Connect(int apiVersion, int hostType, string hostName, int hostPort, string userName, string password,
            int options, object propertyListHandle, object jobDoneCallback)
        {
            // This stub ignores the host type, name, port, user name and password, whereas VIX
            // connects and authenticates to the named host.
            var folder = ConfigurationManager.AppSettings["VmxFolder"];
            return new Job(0, new Dictionary<int, object>
            {
                { ResultHandle, new Host(string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetDirectoryName(typeof(VixLib).Assembly.Location), "vmx") : folder) }
            });
        }

        public bool ErrorIndicatesFailure(ulong err) => err != 0;

        /// <summary>
        /// Only the four codes in Errors have text here, and the locale is ignored; VIX gives text
        /// for its other codes too.
        /// </summary>
        public string GetErrorText(ulong err, string locale) => Errors.TryGetValue(err, out var text) ? text : "Unknown error";
    }
}
