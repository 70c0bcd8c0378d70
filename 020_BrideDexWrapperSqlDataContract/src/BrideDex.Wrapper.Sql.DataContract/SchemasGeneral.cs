/*
 * Holds a schema's name and owner, plus Search as a public field.
 */
namespace BrideDex.Wrapper.Sql.DataContract
{
    public class SchemasGeneral
    {
        public string SchemaName { get; set; }
        public string OwnerName { get; set; }
        public string Search;
    }
}
