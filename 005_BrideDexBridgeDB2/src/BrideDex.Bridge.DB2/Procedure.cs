/*
 * Applies the same token-to-wrapper pattern to stored procedures: Connection.GetProcedure resolves
 * the token, the Procedure wrapper runs the query, and AssignHeader sets the column headers.
 */
using System.Data;
using BrideDex.Aura.Instruments;

namespace BrideDex.Bridge.DB2
{
    public class Procedure
    {
        public static DataTable Procedures(string token, string schema)
        {
            return Connection.GetProcedure(token).Procedures(schema).AssignHeader("Name", "ParameterCount");
        }

        public static DataTable Arguments(string token, string pname, string schema)
        {
            return Connection.GetProcedure(token).Arguments(pname, schema).AssignHeader("Name", "RowType", "Ordinal", "Type", "Length", "Scale");
        }
    }
}
