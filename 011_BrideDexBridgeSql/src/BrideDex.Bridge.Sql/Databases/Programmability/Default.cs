/*
 * Lists a database's default objects and fetches the script of one, with each call resolving the
 * session token through Connection.GetDefault. The list is reshaped into a DataTable from the
 * Schema and Default pairs, in that order.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using System;
using System.Data;

namespace BrideDex.Bridge.Sql
{
    public class Default
    {
        Wrapper.Sql.Default pdefault;

        public static DataTable GetDefault(String token, String database)
        {
            Wrapper.Sql.Default rule = Connection.GetDefault(token);
            var defaults =rule.GetDefault(database);
            var output = new Aura.Instruments.OrderedDictionary<String, String>();

            output.Add("Schema", "Schema");
            output.Add("Default", "Name");

            return defaults.ToDataTable(output);
        }

        /// <summary>
        /// rulename, schema and database go unchanged to GetDefaultScript; database is null when
        /// omitted.
        /// </summary>
        public static string GetScript(string token, string rulename, string schema, string database = null)
        {
            Wrapper.Sql.Default rule = Connection.GetDefault(token);
            return rule.GetDefaultScript(rulename, schema, database);
        }
    }
}
