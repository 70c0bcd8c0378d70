/*
 * Lists one owner's stand-alone functions and the arguments of a named function from the data
 * dictionary through ExecuteQuery.GetDataTable.
 */
using BrideDex.Aura.Instruments;
using System.Data;

namespace BrideDex.Wrapper.Oracle
{
    public class Function
    {
        private readonly Connection connection;

        public Function(Connection connection)
        {
            this.connection = connection;
        }
        public DataTable Functions(string owner)
        {
            string query = @"SELECT OBJECT_NAME, OWNER, CREATED FROM ALL_OBJECTS WHERE OWNER = :owner AND OBJECT_TYPE='FUNCTION'";
            return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":owner", owner));
        }
        public DataTable Arguments(string fname, string owner)
        {
            // A function's return value appears in ALL_ARGUMENTS with position 0 and no argument
            // name. NVL therefore shows its IN_OUT value there, such as OUT, and ORDER BY POSITION
            // puts it first.
            string query = @"SELECT NVL(ARGUMENT_NAME,IN_OUT) ARGUMENT_NAME, POSITION, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE,DEFAULT_VALUE FROM ALL_ARGUMENTS WHERE OBJECT_NAME= :functionname AND OWNER = :owner ORDER BY POSITION";
            return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":functionname", fname, ":owner", owner));
        }
    }
}
