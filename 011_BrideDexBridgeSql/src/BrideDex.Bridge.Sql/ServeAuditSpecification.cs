/*
 * Exposes server audit specifications two ways: a static call lists them as a DataTable through
 * the token's connection, and an instance call reads one specification's general properties from
 * the held wrapper.
 */
using BrideDex.Wrapper.Sql;
using BrideDex.Wrapper.Sql.DataContract;
using System.Data;
using BrideDex.Aura.Instruments;

namespace BrideDex.Bridge.Sql
{
    public partial class ServeAuditSpecifications
    {
        public static DataTable GetServeAuditSpecification(string token) //server info
        {
            return Connection.GetServerAuditSpecification(token).GetServerAuditSpecifications().ToDataTable("Name", "Name");
        }
    }

    public partial class ServeAuditSpecifications
    {
        private ServerAuditSpecification serverauditspecification;

        public ServerAuditSpecification_General GetServerAuditSpecificationProperties(string specificationname = null) //auditspecification general properties
        {
            // The name, null by default, goes unchanged to the wrapper.
            return serverauditspecification.GetGeneralProperty(specificationname);
        }
    }
}
