// Stand-in: IBM's DB2ConnectionStringBuilder, which Debian's IBM.Data.DB2 (libmono-db2-1.0-cil) lacks.
// It builds and parses a DB2 connection string (Server=host:port;Database=...;UID=...;PWD=...).
using System.Data.Common;

namespace IBM.Data.DB2
{
    public class DB2ConnectionStringBuilder : DbConnectionStringBuilder
    {
        public DB2ConnectionStringBuilder()
        {
        }

        public DB2ConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string Server
        {
            get => Get("Server");
            set => this["Server"] = value;
        }

        public string Database
        {
            get => Get("Database");
            set => this["Database"] = value;
        }

        public string UserID
        {
            get => Get("UID");
            set => this["UID"] = value;
        }

        public string Password
        {
            get => Get("PWD");
            set => this["PWD"] = value;
        }

        private string Get(string keyword) => TryGetValue(keyword, out var value) ? (string)value : string.Empty;
    }
}
