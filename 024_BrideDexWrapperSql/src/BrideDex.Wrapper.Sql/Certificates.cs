using System.Data.SqlClient;
using System.Linq;
using Smo = Microsoft.SqlServer.Management.Smo;

namespace BrideDex.Wrapper.Sql
{
    public class Certificates : DatabaseInfo
    {
        public Certificates(SqlConnection connection, string database = null) : base(connection, database)
        {
        }

        /// <summary>The database's certificates: owner and name.</summary>
        public string[][] GetCertificates(string database = null)
        {
            // Cast lets LINQ project the non-generic SMO collection. Rows keep the collection's
            // order.
            return SelectDatabase(database).Certificates.Cast<Smo.Certificate>().Select(a => new[] { a.Owner, a.Name }).ToArray();
        }
    }
}
