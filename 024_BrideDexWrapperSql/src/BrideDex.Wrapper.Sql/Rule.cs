using BrideDex.Aura.Instruments;
using System.Data.SqlClient;
using System.Linq;
using Smo = Microsoft.SqlServer.Management.Smo;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// Reads the rules of one database through SMO. Each method's database argument goes to
    /// SelectDatabase from the base class.
    /// </summary>
    public class Rule : DatabaseInfo
    {
        public Rule(SqlConnection connection, string database = null) : base(connection, database)
        {
        }

        /// <summary>The database's rules: schema and name.</summary>
        public string[][] GetRules(string database = null)
        {
            // Each entry is a two-element array: the schema at index 0 and the rule name at index
            // 1.
            return SelectDatabase(database).Rules.Cast<Smo.Rule>().Select(a => new[] { a.Schema, a.Name }).ToArray();
        }

        /// <summary>
        /// A null or empty schema looks the rule up by name alone. Any other value looks it up by
        /// name within that schema. The lines from Script() are passed to Conversion.ToString in
        /// one call.
        /// </summary>
        public string GetRuleScipt(string rulename, string schema, string database = null)
        {
            var rules = SelectDatabase(database).Rules;
            return Conversion.ToString((string.IsNullOrEmpty(schema) ? rules[rulename] : rules[rulename, schema]).Script());
        }
    }
}
