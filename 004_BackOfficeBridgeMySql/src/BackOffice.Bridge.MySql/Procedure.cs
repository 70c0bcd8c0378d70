using System.Data;

namespace BrideDex.Bridge.MySql
{
    ///<summary>
    ///Procedure
    ///</summary>
    public class Procedure
    {
        #region Public members

        /// <summary>
        /// method for getting the list of procedures
        /// </summary>
        /// <param name="token"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public static System.Data.DataTable Procedures(string token, string schema)
        {
            // Each call resolves the token to a new connection. An unknown or expired token throws
            // before the list is read.
            BrideDex.Wrapper.MySql.Procedure procedure = Connection.GetProcedure(token);
            System.Data.DataTable table = procedure.Procedures(schema);
            return table;
        }

        /// <summary>
        /// method for getting the list of procedure arguments
        /// </summary>
        /// <param name="token"></param>
        /// <param name="pname"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public static System.Data.DataTable Arguments(string token, string pname, string schema)
        {
            // The procedure is looked up by name within the given schema.
            BrideDex.Wrapper.MySql.Procedure procedure = Connection.GetProcedure(token);
            System.Data.DataTable table = procedure.Arguments(pname, schema);
            return table;
        }
        #endregion
    }
}
