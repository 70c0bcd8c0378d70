/*
 * Lists the functions of a schema and the parameters of one function from information_schema, with
 * each call passing the schema and the database to ExecuteQuery over the shared connection.
 */
using System.Data;
using static BrideDex.Aura.Instruments.Conversion;

namespace BrideDex.Wrapper.PostgreSql
{
    public class Function
    {
        private readonly Connection connection;
        /// <summary>
        /// ROUTINE_TYPE='FUNCTION' leaves out procedures. SPECIFIC_NAME is distinct for each
        /// overload, while ROUTINE_NAME repeats across overloads.
        /// </summary>
        private const string GetFunction = "SELECT SPECIFIC_NAME, ROUTINE_NAME, CREATED " +
                        "FROM  INFORMATION_SCHEMA.ROUTINES " +
                        "WHERE ROUTINE_TYPE='FUNCTION' AND SPECIFIC_SCHEMA=:schema";

        private const string GetFunctionArguments= "SELECT PARAMETER_NAME,PARAMETER_MODE,ORDINAL_POSITION, DATA_TYPE, " +
                        "CHARACTER_MAXIMUM_LENGTH,NUMERIC_PRECISION, NUMERIC_SCALE " +
                        "FROM  INFORMATION_SCHEMA.PARAMETERS " +
                        "WHERE SPECIFIC_NAME=:routine " +
                        "AND SPECIFIC_SCHEMA =:schema";
        public Function(Connection connection)
        {
            this.connection = connection;
        }
        /// <summary>
        /// procedure is compared with SPECIFIC_NAME, so it takes a SPECIFIC_NAME value from
        /// Functions rather than the plain routine name, and each call returns the parameters of
        /// one overload.
        /// </summary>
        public DataTable Arguments(string database, string procedure,string schema)
        {
            DataTable arguments = ExecuteQuery.GetDataTable(connection, GetFunctionArguments, database,
              DictionaryWithObjects(":routine", procedure, ":schema", schema));
            return arguments;
        }

        public DataTable Functions(string database, string schema)
        {
            DataTable functions = ExecuteQuery.GetDataTable(connection, GetFunction, database,
                DictionaryWithObjects(":schema",schema));
            return functions;
        }
    }
}
