/*
 * Lists DB2 functions and their arguments per schema by resolving the token through
 * Connection.GetFunction and labelling the wrapper's results with AssignHeader; an unknown or
 * expired token throws.
 */
using System.Data;
using BrideDex.Aura.Instruments;

namespace BrideDex.Bridge.DB2
{
    public class Function
    {
        public static DataTable Functions(string token, string schema)
        {
            return Connection.GetFunction(token).Functions(schema).AssignHeader("Name", "ParamCount", "ReturnType", "Remarks");
        }

        public static DataTable Arguments(string token, string fname, string schema)
        {
            return Connection.GetFunction(token).Arguments(fname, schema).AssignHeader("Name", "RowType", "Ordinal", "Type", "Length", "Scale");
        }
    }
}
