using BrideDex.Aura.Instruments;
using System.Data.SqlClient;
using System.Linq;
using Smo = Microsoft.SqlServer.Management.Smo;

namespace BrideDex.Wrapper.Sql
{
    public class Default : DatabaseInfo
    {
        public Default(SqlConnection connection, string database = null) : base(connection, database)
        {
        }

        /// <summary>The database's defaults: schema and name.</summary>
        public string[][] GetDefault(string database = null)
        {
            // Each entry is a schema and name pair, schema first. A database with no defaults
            // gives an empty array.
            return SelectDatabase(database).Defaults.Cast<Smo.Default>().Select(a => new[] { a.Schema, a.Name }).ToArray();
        }

        public string GetDefaultScript(string defaultname, string schema, string database = null)
        {
            var defaults = SelectDatabase(database).Defaults;
            // An empty schema looks up the default by name alone. Otherwise the lookup uses both
            // name and schema.
            return Conversion.ToString((string.IsNullOrEmpty(schema) ? defaults[defaultname] : defaults[defaultname, schema]).Script());
        }
    }
}
