/*
 * Lists a database's rules as a DataTable built from the Schema and Rule pairs, and returns the
 * script of one named rule. Both members resolve the session token through Connection.GetRule on
 * every call.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using System;
using System.Data;

namespace BrideDex.Bridge.Sql
{
    public class Rule
    {
        Wrapper.Sql.Rule rule;

        public static DataTable GetRules(String token, String database)
        {
            var rules = Connection.GetRule(token);
            var qry = rules.GetRules(database);
            var output = new Aura.Instruments.OrderedDictionary<String, String>();

            output.Add("Schema", "Schema");
            output.Add("Rule", "Name");

            return qry.ToDataTable(output);
        }

        /// <summary>
        /// database is null when omitted and goes unchanged to GetRuleScipt, along with rulename
        /// and schema.
        /// </summary>
        public static string GetScript(string token,string rulename, string schema, string database = null)
        {
            var rules = Connection.GetRule(token);
            return rules.GetRuleScipt(rulename, schema, database);
        }
    }
}
