using System.Data.SqlClient;
using System.Linq;
using Smo = Microsoft.SqlServer.Management.Smo;

namespace BrideDex.Wrapper.Sql
{
    public class AsymmetricKeys : DatabaseInfo
    {
        public AsymmetricKeys(SqlConnection connection, string database = null) : base(connection, database)
        {
        }

        /// <summary>The database's asymmetric keys: owner and name.</summary>
        public string[][] GetAsymmetricKeys(string database = null)
        {
            // SMO collections are non-generic, so Cast is needed before LINQ can project them.
            // Each row is { owner, name }.
            return SelectDatabase(database).AsymmetricKeys.Cast<Smo.AsymmetricKey>().Select(a => new[] { a.Owner, a.Name }).ToArray();
        }
    }
}
