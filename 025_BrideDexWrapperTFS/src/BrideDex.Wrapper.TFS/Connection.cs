/*
 * Holds the server address, the credentials and one TfsConfigurationServer built from them.
 * Callers reach each project collection through GetTfsConnection. Disposing the object closes the
 * server.
 */
using System;
using System.Net;
using BrideDex.Aura.Instruments;
using Microsoft.TeamFoundation.Client;

namespace BrideDex.Wrapper.TFS
{
    public class ConnectionParameters
    {
        public string ServerUrl { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }
        public string DomainUser { get; set; }
    }

    /// <summary>
    /// A Team Foundation Server and its project collections, signed in as the client's user.
    /// </summary>
    public class Connection : Disposable
    {
        public Connection(ConnectionParameters parameters)
        {
            // The URL is checked before any credential or server object is created, so a rejected
            // URL stops construction here.
            Config.CheckDataSourceAllowed(parameters.ServerUrl);
            Parameters = parameters;
            // With no Domain (null or empty), User signs in. With a Domain, DomainUser is used
            // instead, and User is ignored.
            var credential = string.IsNullOrEmpty(parameters.Domain)
                ? new NetworkCredential(parameters.User, parameters.Password)
                : new NetworkCredential(parameters.DomainUser, parameters.Password, parameters.Domain);
            TfsConfigurationServer = new TfsConfigurationServer(new Uri(parameters.ServerUrl), credential);
        }

        public ConnectionParameters Parameters { get; }

        public TfsConfigurationServer TfsConfigurationServer { get; }

        public TfsTeamProjectCollection GetTfsConnection(string collectionId)
        {
            // The id is parsed as a GUID: a malformed string makes new Guid throw FormatException
            // before the server is contacted.
            var collection = TfsConfigurationServer.GetTeamProjectCollection(new Guid(collectionId));
            // Authentication is checked on every call, not only when the server is first opened.
            collection.EnsureAuthenticated();
            return collection;
        }

        public void Open() => TfsConfigurationServer.EnsureAuthenticated();

        public void Close() => TfsConfigurationServer.Dispose();

        protected override void DisposeManagedResources()
        {
            // Close disposes the server, so the object cannot reach TFS after it is disposed.
            Close();
            base.DisposeManagedResources();
        }
    }
}
