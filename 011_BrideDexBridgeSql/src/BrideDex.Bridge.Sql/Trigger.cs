/*
 * Lists database-level triggers and scripts a single one. Both static methods resolve a database
 * trigger wrapper from the caller's token on each call and forward the database name. The list is
 * shaped into a one-column DataTable.
 */
using System.Data;
using System.Security.Permissions;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;

namespace BrideDex.Bridge.Sql
{
    public class Trigger
    {
        private Wrapper.Sql.Trigger trigger;

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Trigger")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetTriggers(string token, string database)
        {
            // The Trigger column is filled from each entry's Name.
            return Connection.GetDatabaseTrigger(token).GetTriggers(database).ToDataTable("Trigger", "Name");
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Scripts")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Trigger")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static string GetScript(string token, string trgname, string database = null)
        {
            // Scripting also accepts the Scripts role. A null database is forwarded to the wrapper
            // as null.
            return Connection.GetDatabaseTrigger(token).GetTriggerScript(trgname, database);
        }
    }
}
