using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using System.Data.SqlClient;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// Base of the wrapper classes that manage a server: its connection and the SMO Server over it.
    /// </summary>
    public abstract class ConnectionInfo
    {
        protected ConnectionInfo(SqlConnection connection)
        {
            Connection = connection;
            // SMO takes Microsoft.Data.SqlClient's connection: the same connection string.
            SMOConnection = new Microsoft.SqlServer.Management.Smo.Server(new ServerConnection(new Microsoft.Data.SqlClient.SqlConnection(connection.ConnectionString)));
        }

        public SqlConnection Connection { get; }

        public Microsoft.SqlServer.Management.Smo.Server SMOConnection { get; }
    }

    /// <summary>
    /// Base of the wrapper classes that manage one database (the connection's, unless named).
    /// </summary>
    public abstract class DatabaseInfo : ConnectionInfo
    {
        protected DatabaseInfo(SqlConnection connection, string database = null)
            : base(connection)
        {
            DatabaseName = !string.IsNullOrEmpty(database) ? database : string.IsNullOrEmpty(connection.Database) ? "master" : connection.Database;
        }

        public string DatabaseName { get; }

        public Microsoft.SqlServer.Management.Smo.Database Database => SMOConnection.Databases[DatabaseName];

        /// <summary>The named database, or the connection's when none is named.</summary>
        protected Microsoft.SqlServer.Management.Smo.Database SelectDatabase(string database) =>
            string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
    }
}
