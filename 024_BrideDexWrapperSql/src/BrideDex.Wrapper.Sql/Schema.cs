using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql.DataContract;
using BrideDex.Wrapper.Sql.DataContract.Database.Security.Schemas;
using System.Data.SqlClient;
using System.Linq;
using Smo = Microsoft.SqlServer.Management.Smo;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// Reads database schemas through SMO. The database argument on each method goes to
    /// SelectDatabase from the base class.
    /// </summary>
    public class Schema : DatabaseInfo
    {
        public Schema(SqlConnection connection, string database = null) : base(connection, database)
        {
        }

        /// <summary>The database's schemas: owner and name.</summary>
        public string[][] GetSecuritySchema(string database = null)
        {
            // Index 0 holds the owner and index 1 the schema name. Rule.GetRules puts the schema
            // at index 0 instead, so the two results are not read the same way.
            return SelectDatabase(database).Schemas.Cast<Smo.Schema>().Select(a => new[] { a.Owner, a.Name }).ToArray();
        }

        /// <summary>
        /// Here database comes first and the schema name second, while GetSchemaScript takes the
        /// schema first. Positional calls are not interchangeable between the two.
        /// </summary>
        public SchemaProperties GetSchemaProperties(string database = null, string schemaname = null)
        {
            Smo.Schema schema = SelectDatabase(database).Schemas[schemaname];
            // Only the schema name and owner are filled in. Every other part of SchemaProperties
            // keeps its default.
            return new SchemaProperties { General = new SchemasGeneral { SchemaName = schema.Name, OwnerName = schema.Owner } };
        }

        public string GetSchemaScript(string schema, string database = null)
        {
            return Conversion.ToString(SelectDatabase(database).Schemas[schema].Script());
        }
    }
}
