using BrideDex.Wrapper.Sql.DataContract;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Smo = Microsoft.SqlServer.Management.Smo;

namespace BrideDex.Wrapper.Sql
{
    public class DatabaseAuditSpecification : DatabaseInfo
    {
        public DatabaseAuditSpecification(SqlConnection connection, string database = null) : base(connection, database)
        {
        }

        /// <summary>The database's audit specifications: audit and name.</summary>
        public string[][] GetDatabaseAuditSpecifications(string database = null)
        {
            return SelectDatabase(database).DatabaseAuditSpecifications.Cast<Smo.DatabaseAuditSpecification>()
                .Select(a => new[] { a.AuditName, a.Name }).ToArray();
        }

        /// <summary>
        /// Looks up one specification by name and flattens its details into the Actions table, one
        /// row per detail.
        /// </summary>
        public DatabaseAuditSpecification_General GetAuditSpecificationProprty(string database, string auditspecificationname = null)
        {
            var specification = SelectDatabase(database).DatabaseAuditSpecifications[auditspecificationname];
            // The column order here must match the argument order of Rows.Add below.
            var actions = new DataTable("Actions") { Columns = { "AuditActionType", "ObjectClass", "Object", "Principal" } };
            foreach (Smo.AuditSpecificationDetail detail in specification.EnumAuditSpecificationDetails())
            {
                // Only the action is converted, to its enum name. The other three values go in
                // unchanged.
                actions.Rows.Add(detail.Action.ToString(), detail.ObjectClass, detail.ObjectName, detail.Principal);
            }
            return new DatabaseAuditSpecification_General { Name = specification.Name, Audit = specification.AuditName, Actions = actions };
        }
    }
}
