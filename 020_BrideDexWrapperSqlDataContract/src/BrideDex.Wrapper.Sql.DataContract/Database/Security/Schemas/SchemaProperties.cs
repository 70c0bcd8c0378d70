/*
 * Holds a schema's general settings, extended properties and permissions, reusing the role
 * extended-property type and the Securables type.
 */
namespace  BrideDex.Wrapper.Sql.DataContract.Database.Security.Schemas
{
    public class SchemaProperties
    {
        public SchemasGeneral General { get; set; }

        public Role_ExtendedProperties ExtentProperty { get; set; }

        public Securables Permissions { get; set; }
    }
}
