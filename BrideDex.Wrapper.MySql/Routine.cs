/*
 * Lists a schema's stored procedures or functions, and a routine's arguments, from
 * INFORMATION_SCHEMA. The type string that Procedure or Function passes to the base constructor is
 * bound to @type in both queries, so each subclass sees only its own kind. Both queries run
 * through ExecuteQuery.GetDataTable.
 */
using System.Data;
using static BrideDex.Aura.Instruments.Conversion;

namespace BrideDex.Wrapper.MySql
{
    /// <summary>
    /// Stored routines of one type (PROCEDURE or FUNCTION) and their arguments.
    /// </summary>
    public abstract class Routine
    {
        private const string GetRoutines = "SELECT ROUTINE_NAME, DTD_IDENTIFIER AS RETURN_TYPE, CREATED, ROUTINE_COMMENT " +
                        "FROM INFORMATION_SCHEMA.ROUTINES WHERE ROUTINE_TYPE = @type AND ROUTINE_SCHEMA = @schema ORDER BY ROUTINE_NAME";
        /// <summary>
        /// ORDINAL_POSITION &gt; 0 drops the row MySQL keeps at position 0 for a function's return
        /// value, so only the arguments come back, in declaration order.
        /// </summary>
        private const string GetArguments = "SELECT PARAMETER_NAME, PARAMETER_MODE, ORDINAL_POSITION, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, " +
                        "NUMERIC_PRECISION, NUMERIC_SCALE FROM INFORMATION_SCHEMA.PARAMETERS " +
                        "WHERE ROUTINE_TYPE = @type AND SPECIFIC_NAME = @routine AND SPECIFIC_SCHEMA = @schema AND ORDINAL_POSITION > 0 " +
                        "ORDER BY ORDINAL_POSITION";

        private readonly Connection connection;
        private readonly string type;

        protected Routine(Connection connection, string type)
        {
            this.connection = connection;
            this.type = type;
        }

        protected DataTable Routines(string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetRoutines, DictionaryWithObjects("@type", type, "@schema", schema));
        }

        public DataTable Arguments(string routine, string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetArguments, DictionaryWithObjects("@type", type, "@routine", routine, "@schema", schema));
        }
    }

    public class Procedure : Routine
    {
        public Procedure(Connection connection) : base(connection, "PROCEDURE")
        {
        }

        public DataTable Procedures(string schema) => Routines(schema);
    }

    public class Function : Routine
    {
        public Function(Connection connection) : base(connection, "FUNCTION")
        {
        }

        public DataTable Functions(string schema) => Routines(schema);
    }
}
