// Stand-in: the Team Foundation Server client object model (Microsoft.TeamFoundation.*), which no
// registry here serves. It stands for a TFS that cannot be reached: signing in, and every call that
// would ask the server, fails as the real client does when no server answers. The data types only
// carry the members BrideDex.Wrapper.TFS reads.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;

namespace Microsoft.TeamFoundation
{
    public class TeamFoundationServiceUnavailableException : Exception
    {
        public TeamFoundationServiceUnavailableException(string message) : base(message)
        {
        }
    }

    internal static class Unreachable
    {
        internal static Uri Server { get; set; }

        internal static Exception Error(Uri server = null) => new TeamFoundationServiceUnavailableException(
            $"TF400324: Team Foundation services are not available from server {server ?? Server}. " +
            "Technical information (for administrator): Unable to connect to the remote server");
    }
}

namespace Microsoft.TeamFoundation.Client
{
    public class TfsConfigurationServer : IDisposable
    {
        public TfsConfigurationServer(Uri uri, ICredentials credentials)
        {
            Uri = uri;
            Credentials = credentials;
        }

        public Uri Uri { get; }

        public ICredentials Credentials { get; }

        public Framework.Client.CatalogNode CatalogNode => throw Unreachable.Error(Uri);

        public void EnsureAuthenticated() => throw Unreachable.Error(Uri);

        public TfsTeamProjectCollection GetTeamProjectCollection(Guid collectionId) => new TfsTeamProjectCollection(Uri, collectionId);

        public void Dispose()
        {
        }
    }

    public class TfsTeamProjectCollection
    {
        public TfsTeamProjectCollection(Uri server, Guid instanceId)
        {
            Uri = new Uri(server, instanceId.ToString());
            Name = instanceId.ToString();
        }

        public Uri Uri { get; }

        public string Name { get; }

        public void EnsureAuthenticated() => throw Unreachable.Error(Uri);

        public T GetService<T>() => throw Unreachable.Error(Uri);
    }
}

namespace Microsoft.TeamFoundation.Framework.Client
{
    public class CatalogResource
    {
        public IDictionary<string, string> Properties { get; } = new Dictionary<string, string>();
    }

    public class CatalogNode
    {
        public CatalogResource Resource { get; set; }

        public ReadOnlyCollection<CatalogNode> QueryChildren(Guid[] resourceTypes, bool recurse, Common.CatalogQueryOptions options) =>
            throw Unreachable.Error();
    }
}

namespace Microsoft.TeamFoundation.Framework.Common
{
    public enum CatalogQueryOptions
    {
        None = 0
    }

    public static class CatalogResourceTypes
    {
        public static readonly Guid ProjectCollection = new Guid("26338d9e-d437-44aa-91f2-55880a328b54");
    }
}

namespace Microsoft.TeamFoundation.Server
{
    public class ProjectInfo
    {
        public ProjectInfo(string uri, string name)
        {
            Uri = uri;
            Name = name;
        }

        public string Uri { get; }

        public string Name { get; }
    }

    public class NodeInfo
    {
        public string Uri { get; set; }

        public string Name { get; set; }
    }

    public interface ICommonStructureService
    {
        ProjectInfo GetProjectFromName(string projectName);

        NodeInfo[] ListStructures(string projectUri);

        System.Xml.XmlElement GetNodesXml(string[] nodeUris, bool childNodes);
    }

    public interface ICommonStructureService3 : ICommonStructureService
    {
        ProjectInfo[] ListAllProjects();
    }

    public enum SearchFactor
    {
        Sid = 0,
        AccountName = 1
    }

    public enum QueryMembership
    {
        None = 0,
        Direct = 1,
        Expanded = 2
    }

    public class Identity
    {
        public string DisplayName { get; set; }
        public string AccountName { get; set; }
        public string Domain { get; set; }
        public string Sid { get; set; }
        public bool SecurityGroup { get; set; }
        public string[] Members { get; set; }
    }

    public interface IGroupSecurityService
    {
        Identity ReadIdentity(SearchFactor factor, string factorValue, QueryMembership queryMembership);

        Identity[] ReadIdentities(SearchFactor factor, string[] factorValues, QueryMembership queryMembership);
    }
}
