using System.Data;
using BrideDex.Aura.Instruments;

namespace BrideDex.Wrapper.DB2
{
    /// <summary>
    /// Class Type.
    /// </summary>
    public class Type
    {
        /// <summary>
        /// Attribute rows are matched by type name and type schema together.
        /// </summary>
        private const string GetTypeArguments =
            @"SELECT ATTR_NAME, ATTR_TYPENAME, TARGET_TYPENAME, SOURCE_TYPENAME, LENGTH, SCALE FROM SYSCAT.ATTRIBUTES WHERE TYPENAME=@type AND TYPESCHEMA=@schema";

        /// <summary>
        /// metatype is matched against METATYPE, so the caller chooses which kind of data type is
        /// listed.
        /// </summary>
        private const string GetTypes =
            @"SELECT TYPENAME,SOURCENAME,SOURCESCHEMA, LENGTH,SCALE,CREATE_TIME,REMARKS FROM  SYSCAT.DATATYPES WHERE METATYPE= @metatype AND TYPESCHEMA = @schema";

        private readonly Connection connection;

        /// <summary>
        /// Initializes a new instance of the <see cref="Type"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public Type(Connection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Arguments the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable Arguments(string type, string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetTypeArguments,
                Conversion.DictionaryWithObjects("@type", type, "@schema", schema));
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <param name="metatype">The metatype.</param>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable Types(string metatype, string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetTypes, Conversion.DictionaryWithObjects("@metatype", metatype, "@schema", schema));
        }
    }
}
