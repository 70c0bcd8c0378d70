using System.Data;
using BrideDex.Aura.Instruments;

namespace BrideDex.Wrapper.DB2
{
    /// <summary>
    /// Class Procedure.
    /// </summary>
    public class Procedure
    {
        /// <summary>
        /// The text is identical to the function argument query. Rows for every routine with this
        /// name and schema are returned, whatever its routine type.
        /// </summary>
        private const string GetProcedureArguments =
            @"SELECT PARMNAME,CASE ROWTYPE WHEN 'B' THEN 'Both' WHEN 'C' THEN 'Result' WHEN 'O' THEN 'Output' WHEN 'P' THEN 'Input' WHEN 'R' THEN 'Result' ELSE ROWTYPE END ROWTYPE,ORDINAL,TYPENAME,LENGTH,SCALE FROM SYSCAT.ROUTINEPARMS WHERE ROUTINENAME=@routine AND ROUTINESCHEMA =@schema";

        /// <summary>
        /// 'P' limits this to procedures. Unlike the function list, it returns no return type or
        /// remarks.
        /// </summary>
        private const string GetProcedures =
            @"SELECT ROUTINENAME,PARM_COUNT FROM SYSCAT.ROUTINES WHERE ROUTINETYPE='P' AND ROUTINESCHEMA = @schema";

        private readonly Connection connection;

        /// <summary>
        /// Initializes a new instance of the <see cref="Procedure"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public Procedure(Connection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Arguments the specified procedure.
        /// </summary>
        /// <param name="procedure">The procedure.</param>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable Arguments(string procedure, string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetProcedureArguments,
                Conversion.DictionaryWithObjects("@routine", procedure, "@schema", schema));
        }

        /// <summary>
        /// Gets the procedures.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable Procedures(string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetProcedures, Conversion.DictionaryWithObjects("@schema", schema));
        }
    }
}
