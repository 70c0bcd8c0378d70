using System.Data;

namespace BrideDex.Bridge.MySql
{
    ///<summary>
    ///Function
    ///</summary>
    public class Function
    {
        #region Public members

        /// <summary>
        /// method for getting the list of functions
        /// </summary>
        /// <param name="token"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public static System.Data.DataTable Functions(string token, string schema)
        {
            // Each call resolves the token to a new connection. An unknown or expired token throws
            // before the list is read.
            BrideDex.Wrapper.MySql.Function function = Connection.GetFunction(token);
            System.Data.DataTable table = function.Functions(schema);
            return table;
        }

        /// <summary>
        /// method for getting the list of function arguments
        /// </summary>
        /// <param name="token"></param>
        /// <param name="fname"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public static System.Data.DataTable Arguments(string token, string fname, string schema)
        {
            // The function is looked up by name within the given schema.
            BrideDex.Wrapper.MySql.Function function = Connection.GetFunction(token);
            System.Data.DataTable table = function.Arguments(fname, schema);
            return table;
        }
        #endregion

    }
}
