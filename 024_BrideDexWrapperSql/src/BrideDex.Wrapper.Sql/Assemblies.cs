using BrideDex.Wrapper.Sql.DataContract.Programmability;
using System.Data.SqlClient;
using System.Linq;
using Smo = Microsoft.SqlServer.Management.Smo;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// Lists and describes CLR assemblies of the selected database.
    /// </summary>
    public class Assemblies : DatabaseInfo
    {
        public Assemblies(SqlConnection connection, string database = null) : base(connection, database)
        {
        }

        /// <summary>
        /// System assemblies only; GetUserAssemblies returns the rest.
        /// </summary>
        public string[][] GetSystemAssemblies(string database = null) => GetAssemblies(database, true);

        /// <summary>The database's own assemblies: owner and name.</summary>
        public string[][] GetUserAssemblies(string database = null) => GetAssemblies(database, false);

        public AssemblyProperties GetProperties(string database = null, string assemblyname = null)
        {
            Smo.SqlAssembly assembly = SelectDatabase(database).Assemblies[assemblyname];
            // Security level, date and version are all returned as text.
            return new AssemblyProperties
            {
                AssemblyName = assembly.Name,
                Owner = assembly.Owner,
                PermissionSet = assembly.AssemblySecurityLevel.ToString(),
                CreationDate = assembly.CreateDate.ToString(),
                Version = assembly.Version.ToString()
            };
        }

        private string[][] GetAssemblies(string database, bool isSystemObject)
        {
            // Each result row is [Owner, Name], in that order; no match gives an empty array.
            return SelectDatabase(database).Assemblies.Cast<Smo.SqlAssembly>().Where(a => a.IsSystemObject == isSystemObject)
                .Select(a => new[] { a.Owner, a.Name }).ToArray();
        }
    }
}
