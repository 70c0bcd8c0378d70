/*
 * Lists and describes database audit specifications. The static list method resolves the session
 * token to a new wrapper, receives a jagged string array and reshapes it through the AuditName and
 * Name pairs. The properties method forwards the database and the optional specification name to
 * the databaseauditspecifications field.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using BrideDex.Wrapper.Sql.DataContract;
using System;
using System.Data;

namespace BrideDex.Bridge.Sql
{
    public class DatabaseAuditSpecification
    {
        Wrapper.Sql.DatabaseAuditSpecification databaseauditspecifications;

        public static DataTable GetDatabaseAuditSpecifications(String token,String database)
        {
            Wrapper.Sql.DatabaseAuditSpecification databaseauditspecifications = Connection.GetDatabaseAuditSpecification(token);
            String[][] output = databaseauditspecifications.GetDatabaseAuditSpecifications(database);

            OrderedDictionary<string, string> bind = new OrderedDictionary<string, string>();

            bind.Add("AuditName", "AuditName");
            bind.Add("Name", "Name");

            return output.ToDataTable(bind);
        }

        public DatabaseAuditSpecification_General GetDatabaseAuditSpecificationProperties(String database, String auditspecificationname = null)
        {
            return databaseauditspecifications.GetAuditSpecificationProprty(database,auditspecificationname);
        }
    }
}
