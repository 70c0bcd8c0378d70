/*
 * Lists the functions in a schema from information_schema.routines. For one function, it also
 * lists that function's parameters from information_schema.parameters. Both queries run through
 * GetDataTable on the shared Connection.
 */
using BrideDex.Aura.Instruments;
using System.Collections.Generic;
using System.Data;

namespace BrideDex.Wrapper.PostgreSql
{
    public class Function
    {
        private const string GetFunction = "SELECT SPECIFIC_NAME, ROUTINE_NAME, CREATED FROM  INFORMATION_SCHEMA.ROUTINES WHERE ROUTINE_TYPE='FUNCTION' AND SPECIFIC_SCHEMA=:schema";

        private const string GetFunctionArguments = "SELECT PARAMETER_NAME,PARAMETER_MODE,ORDINAL_POSITION, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH,NUMERIC_PRECISION, NUMERIC_SCALE FROM  INFORMATION_SCHEMA.PARAMETERS WHERE SPECIFIC_NAME=:routine AND SPECIFIC_SCHEMA =:schema";
        private readonly Connection connection;

        public Function(Connection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// procedure must be a SPECIFIC_NAME as returned by Functions, not the plain routine name,
        /// because parameters are matched on SPECIFIC_NAME. Overloaded functions each have their
        /// own specific name, so each overload's parameters come back separately.
        /// </summary>
        public DataTable Arguments(string database, string procedure, string schema)
        {
            return connection.GetDataTable(GetFunctionArguments, database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":routine", procedure, ":schema", schema }));
        }

        public DataTable Functions(string database, string schema)
        {
            return connection.GetDataTable(GetFunction, database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":schema", schema }));
        }
    }
}
