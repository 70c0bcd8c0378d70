/*
 * Reuses the Securables contract unchanged for a schema's permissions page.
 */
namespace BrideDex.Wrapper.Sql.DataContract
{
    public class SchemasPermissions : Securables
    {
    } 
}
