// Stand-in: Microsoft.Web.Administration (IIS's management library, not served by any registry here).
// It stands for a machine without IIS: opening a server manager fails as it does where IIS's COM
// server is not registered. The other types only carry the members BrideDex.Bridge.Windows reads.
using System.Collections.Generic;
using System.Runtime.InteropServices;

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
        public ObjectState State { get; set; }
        public string ManagedRuntimeVersion { get; set; }
        public ManagedPipelineMode ManagedPipelineMode { get; set; }
        public WorkerProcessCollection WorkerProcesses { get; } = new WorkerProcessCollection();

        public ObjectState Start() => State = ObjectState.Started;

        public ObjectState Stop() => State = ObjectState.Stopped;

        public ObjectState Recycle() => State;
    }

    public class Application
    {
        public string Path { get; set; }
        public string ApplicationPoolName { get; set; }
    }

    public class Site
    {
        public string Name { get; set; }
        public ObjectState State { get; set; }
        public List<Application> Applications { get; } = new List<Application>();

        public ObjectState Start() => State = ObjectState.Started;

        public ObjectState Stop() => State = ObjectState.Stopped;
    }

    public class NamedCollection<T> : List<T>
    {
        private readonly System.Func<T, string> name;

        public NamedCollection(System.Func<T, string> name)
        {
            this.name = name;
        }

        public T this[string key] => Find(item => name(item) == key);
    }

    public class ServerManager
    {
        private ServerManager()
        {
        }

        public NamedCollection<ApplicationPool> ApplicationPools { get; } = new NamedCollection<ApplicationPool>(a => a.Name);

        public NamedCollection<Site> Sites { get; } = new NamedCollection<Site>(s => s.Name);

        public static ServerManager OpenRemote(string serverName) =>
            throw new COMException(
                $"Retrieving the COM class factory for remote component with CLSID {{2B72133B-3F5B-4602-8952-803546CE3344}} from machine {serverName} " +
                "failed due to the following error: 80040154 Class not registered (IIS is not installed).", unchecked((int)0x80040154));
    }
}
