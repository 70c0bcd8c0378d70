/*
 * Returns procedure lists and procedure arguments from Connection.GetProcedure exactly as the
 * wrapper produces them, without the AssignHeader labelling the sibling classes apply.
 */
using System.Data;

namespace BrideDex.Bridge.Oracle
{
    public class Procedure
    {
        public static System.Data.DataTable Procedures(string token, string owner)
        {
            return Bridge.Oracle.Connection.GetProcedure(token: token).Procedures(owner: owner);
        }

        public static System.Data.DataTable Arguments(string token, string pname, string owner)
        {
            return Bridge.Oracle.Connection.GetProcedure(token: token).Arguments(pname: pname, owner: owner);
        }
    }
}
