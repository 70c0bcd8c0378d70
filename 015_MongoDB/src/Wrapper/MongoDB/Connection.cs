/*
 * Creates a MongoDB client from a ConnectionParameters instance. The constructor builds a
 * connection string with credentials and creates the client once. The parameters are kept next to
 * the client so that callers such as Database can reach both.
 */
using BrideDex.Aura.Instruments;
using MongoDB.Driver;
using System;

namespace BrideDex.Wrapper.MongoDB
{
    public class Connection : Disposable
    {
        public Connection(ConnectionParameters connectionParameters)
        {
            this.Parameters = connectionParameters;

            string preAddress = "mongodb://";
            // A Cluster value of "S" selects the SRV scheme; any other value, null included, keeps
            // the plain scheme.
            if (connectionParameters.Cluster == "S")
                preAddress = "mongodb+srv://";

            // Escaping stops characters such as '@' or ':' in credentials from splitting the
            // authority part, so user "a@b" becomes "a%40b"; ServerUrl goes in unescaped.
            string user = Uri.EscapeDataString(connectionParameters.User);
            string pwd = Uri.EscapeDataString(connectionParameters.Password);
            string connectionString = $"{preAddress}{user}:{pwd}@{connectionParameters.ServerUrl}";

            this.MongoClient = new MongoClient(connectionString);
        }

        public IMongoClient MongoClient { get; set; }
        public ConnectionParameters Parameters { get; set; }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
        }
    }
}
