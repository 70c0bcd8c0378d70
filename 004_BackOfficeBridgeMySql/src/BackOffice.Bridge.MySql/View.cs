using System.Data;

namespace BrideDex.Bridge.MySql
{
    ///<summary>
    ///View
    /// </summary>
    public class View
    {
        #region Public members

        /// <summary>
        /// method for getting the list of views
        /// </summary>
        /// <param name="token"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public static System.Data.DataTable Views(string token, string schema)
        {
            // Each call resolves the token to a new connection. An unknown or expired token throws
            // before the view list is read.
            BrideDex.Wrapper.MySql.View view = Connection.GetView(token);
            System.Data.DataTable table = view.Views(schema);
            return table;
        }

        /// <summary>
        /// method for getting the list of view columns
        /// </summary>
        /// <param name="token"></param>
        /// <param name="vname"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public static System.Data.DataTable Columns(string token, string vname, string schema)
        {
            // The view is looked up by name within the given schema.
            BrideDex.Wrapper.MySql.View view = Connection.GetView(token);
            System.Data.DataTable table = view.Columns(vname, schema);
            return table;
        }

        #endregion
    }
}
