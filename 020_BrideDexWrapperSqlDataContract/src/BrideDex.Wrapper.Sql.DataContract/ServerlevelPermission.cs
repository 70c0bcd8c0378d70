/*
 * Reuses ServerAuditSpecification_General unchanged under a database-level name.
 */
namespace BrideDex.Wrapper.Sql.DataContract
{
    public class DatabaseAuditSpecification_General : ServerAuditSpecification_General
    {
        
    }
}
