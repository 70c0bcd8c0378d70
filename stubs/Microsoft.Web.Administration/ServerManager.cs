// Stand-in: Microsoft.Web.Administration (IIS's management library, not served by any registry here).
// It stands for a machine with IIS: OpenRemote(machine) answers that machine's application pools and
// sites (with their applications) as read from applicationHost.config beside this assembly, or from the
// file the program's appSettings key "IisApplicationHostConfig" names. Each machine's copy is read once;
// starting, stopping and recycling change it for the rest of the process. Only the members
// BrideDex.Bridge.Windows calls are here; as in IIS, a name not in a collection answers null.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public enum ObjectState { Starting = 0, Started = 1, Stopping = 2, Stopped = 3, Unknown = 4 }

    public enum ManagedPipelineMode { Integrated = 0, Classic = 1 }

    public class WorkerProcessCollection : List<object>
    {
    }

    public class ApplicationPool
    {
        public string Name { get; set; }
        public ObjectState State { get; private set; }
        public string ManagedRuntimeVersion { get; set; }
        public ManagedPipelineMode ManagedPipelineMode { get; set; }

        /// <summary>The pool's running worker processes; none has served a request on this machine.</summary>
        public WorkerProcessCollection WorkerProcesses { get; } = new WorkerProcessCollection();

        internal ApplicationPool(ObjectState state)
        {
            State = state;
        }

        public ObjectState Start() => State = ObjectState.Started;

        public ObjectState Stop() => State = ObjectState.Stopped;

        /// <summary>Replaces the worker processes of a started pool; a stopped pool can't be recycled.</summary>
        public ObjectState Recycle()
        {
            if (State != ObjectState.Started)
            {
                throw new COMException("The object identifier does not represent a valid object. (Exception from HRESULT: 0x800710D8)", unchecked((int)0x800710D8));
            }
            WorkerProcesses.Clear();
            return State;
        }
    }

    public class Application
    {
        public string Path { get; set; }
        public string ApplicationPoolName { get; set; }
    }

    public class Site
    {
        public string Name { get; set; }
        public ObjectState State { get; private set; }
        public List<Application> Applications { get; } = new List<Application>();

        internal Site(ObjectState state)
        {
            State = state;
        }

        public ObjectState Start() => State = ObjectState.Started;

        public ObjectState Stop() => State = ObjectState.Stopped;
    }

    public class NamedCollection<T> : List<T>
    {
        private readonly Func<T, string> name;

        public NamedCollection(Func<T, string> name)
        {
            this.name = name;
        }

        public T this[string key] => Find(item => string.Equals(name(item), key, StringComparison.OrdinalIgnoreCase));
    }

    public class ServerManager
    {
        private static readonly Dictionary<string, ServerManager> Machines = new Dictionary<string, ServerManager>(StringComparer.OrdinalIgnoreCase);

        private ServerManager(XElement host)
        {
            var defaults = host.Element("applicationPools")?.Element("applicationPoolDefaults");
            foreach (var pool in host.Element("applicationPools")?.Elements("add") ?? Enumerable.Empty<XElement>())
            {
                ApplicationPools.Add(new ApplicationPool((bool?)pool.Attribute("autoStart") == false ? ObjectState.Stopped : ObjectState.Started)
                {
                    Name = (string)pool.Attribute("name"),
                    ManagedRuntimeVersion = (string)pool.Attribute("managedRuntimeVersion") ?? (string)defaults?.Attribute("managedRuntimeVersion") ?? "v4.0",
                    ManagedPipelineMode = (ManagedPipelineMode)Enum.Parse(typeof(ManagedPipelineMode),
                        (string)pool.Attribute("managedPipelineMode") ?? (string)defaults?.Attribute("managedPipelineMode") ?? "Integrated")
                });
            }
            foreach (var site in host.Element("sites")?.Elements("site") ?? Enumerable.Empty<XElement>())
            {
                var added = new Site((bool?)site.Attribute("serverAutoStart") == false ? ObjectState.Stopped : ObjectState.Started) { Name = (string)site.Attribute("name") };
                added.Applications.AddRange(site.Elements("application").Select(a => new Application
                {
                    Path = (string)a.Attribute("path"),
                    ApplicationPoolName = (string)a.Attribute("applicationPool") ?? (string)site.Element("applicationDefaults")?.Attribute("applicationPool") ?? "DefaultAppPool"
                }));
                Sites.Add(added);
            }
        }

        public NamedCollection<ApplicationPool> ApplicationPools { get; } = new NamedCollection<ApplicationPool>(a => a.Name);

        public NamedCollection<Site> Sites { get; } = new NamedCollection<Site>(s => s.Name);

        /// <summary>The machine's IIS configuration, read from the file the first time the machine is opened.</summary>
        public static ServerManager OpenRemote(string serverName)
        {
            lock (Machines)
            {
                if (!Machines.TryGetValue(serverName, out var manager))
                {
                    var file = ConfigurationManager.AppSettings["IisApplicationHostConfig"];
                    if (string.IsNullOrEmpty(file))
                    {
                        file = Path.Combine(Path.GetDirectoryName(typeof(ServerManager).Assembly.Location), "applicationHost.config");
                    }
                    Machines[serverName] = manager = new ServerManager(XElement.Load(file).Element("system.applicationHost"));
                }
                return manager;
            }
        }
    }
}
