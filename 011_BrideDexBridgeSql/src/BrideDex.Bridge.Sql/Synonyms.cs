/*
 * Lists the synonyms of one database, scripts a synonym, and reads its general, permission and
 * extended properties. The listing and script methods are static and obtain a synonym wrapper from
 * the token for each call. The three property methods forward their optional database and synonym
 * names to the instance's synonym field. Every method accepts the Synonyms, Databases, Instances
 * and Administrator Users roles.
 */
using System.Data;
using System.Security.Permissions;
using BrideDex.Aura.Instruments;
using BrideDex.Aura.Response;
using BrideDex.Wrapper.Sql;
using BrideDex.Wrapper.Sql.DataContract;

namespace BrideDex.Bridge.Sql
{
    public class Synonyms
    {
        private Synonym synonym;

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Synonyms")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetSynonyms(string token, string database)
        {
            // The wrapper returns the synonyms of the named database, and the token selects the
            // connection.
            var Resources = Connection.GetSynonym(token).GetSynonyms(database);
            // The ordered pairs fix the column order of the result: the schema column first, then
            // the synonym column fed from Name.
            return Resources.ToDataTable(new OrderedDictionary<string, string>
            {
                {"Schema", "Schema"},
                {"Synonym", "Name"}
            });
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Synonyms")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static string GetScript(string token, string synname, string schema = null, string database = null)
        {
            // Schema and database default to null and go to the wrapper as null when the caller
            // omits them.
            return Connection.GetSynonym(token).GetScript(synname, schema, database);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Synonyms")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public Synonyms_General GetSynonymGeneral(string database = null, string synonymname = null)
        {
            // Database comes before synonym name here, which is the reverse of GetScript's
            // parameter order.
            return synonym.GetSynonymsGeneralProperties(database, synonymname);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Synonyms")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public Synonyms_Permission GetSynonymPermissions(string database = null, string synonymname = null)
        {
            return synonym.GetSynonymsPermissionProperties(database, synonymname);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Synonyms")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public Synonyms_ExtendedProperties GetSynonymExtendProperties(string database = null, string synonymname = null)
        {
            return synonym.GetSynonymsExtendProperties(database, synonymname);
        }
    }
}
