/*
 * Exposes audit listings and per-audit general properties behind role demands. The static
 * GetAudits resolves a wrapper from the caller's token and turns its audit list into a DataTable.
 * GetAuditGeneralProperties instead forwards the optional audit name to the instance's own audit
 * wrapper field and returns its general-property object unchanged.
 */
using System.Data;
using System.Security.Permissions;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using BrideDex.Wrapper.Sql.DataContract;

namespace BrideDex.Bridge.Sql
{
    public class Audit
    {
        private Wrapper.Sql.Audit audit;

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Audit")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetAudits(string token)
        {
            return Connection.GetAudits(token).GetAudits().ToDataTable("Audit", "Name");
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Audit")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public Audit_General GetAuditGeneralProperties(string auditname = null)
        {
            return audit.GetAuditGeneralProperty(auditname);
        }
    }
}
