using System.Data;
using BrideDex.Aura.Instruments;

namespace BrideDex.Wrapper.DB2
{
    /// <summary>
    /// Class Function.
    /// </summary>
    public class Function
    {
        /// <summary>
        /// Both 'C' and 'R' map to 'Result', and other codes pass through unchanged. Only name and
        /// schema are matched, so overloads sharing a name return their parameters together.
        /// </summary>
        private const string GetFunctionArguments =
            @"SELECT PARMNAME,CASE ROWTYPE WHEN 'B' THEN 'Both' WHEN 'C' THEN 'Result' WHEN 'O' THEN 'Output' WHEN 'P' THEN 'Input' WHEN 'R' THEN 'Result' ELSE ROWTYPE END ROWTYPE,ORDINAL,TYPENAME,LENGTH,SCALE FROM SYSCAT.ROUTINEPARMS WHERE ROUTINENAME=@routine AND ROUTINESCHEMA =@schema";

        /// <summary>
        /// ROUTINETYPE='F' limits this to functions. Procedure runs the same catalog with 'P'.
        /// </summary>
        private const string GetFunctions =
            @"SELECT ROUTINENAME,PARM_COUNT,RETURN_TYPENAME,REMARKS FROM SYSCAT.ROUTINES WHERE ROUTINETYPE='F' AND ROUTINESCHEMA = @schema";

        private readonly Connection connection;

        /// <summary>
        /// Initializes a new instance of the <see cref="Function"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public Function(Connection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Arguments the specified function.
        /// </summary>
        /// <param name="function">The function.</param>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable Arguments(string function, string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetFunctionArguments,
                Conversion.DictionaryWithObjects("@routine", function, "@schema", schema));
        }

        /// <summary>
        /// Gets the functions.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable Functions(string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetFunctions, Conversion.DictionaryWithObjects("@schema", schema));
        }
    }
}
