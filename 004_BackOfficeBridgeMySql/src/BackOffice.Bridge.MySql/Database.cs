using System.Data;

namespace BrideDex.Bridge.MySql
{
    /// <summary>
    /// Public Class Database
    /// </summary>
    public static class Database
    {

        #region Public Methods

        /// <summary>
        /// method for getting the list of Database
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public static System.Data.DataTable Databases(string token)
        {
            // Each call resolves the token to a new connection. An unknown or expired token throws
            // before the query runs.
            BrideDex.Wrapper.MySql.Database database = Connection.GetDatabase(token);
            System.Data.DataTable table = database.Databases();
            return table;
        }

        /// <summary>
        /// method for getting the list of triggers
        /// </summary>
        /// <param name="token"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public static System.Data.DataTable Triggers(string token, string schema)
        {
            // The schema is passed to the wrapper unchanged. The token is resolved again on every
            // call.
            BrideDex.Wrapper.MySql.Database database = Connection.GetDatabase(token);
            System.Data.DataTable table = database.Triggers(schema);
            return table;
        }

        /// <summary>
        /// method for getting the script of specified trigger, view, table, function, procedure
        /// </summary>
        /// <param name="token"></param>
        /// <param name="name"></param>
        /// <param name="schema"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static System.Data.DataTable Script(string token, string name, string schema, string type)
        {
            // The type selects which kind of object is scripted. The name, schema and type are all
            // passed to the wrapper unchanged.
            BrideDex.Wrapper.MySql.Database database = Connection.GetDatabase(token);
            DataTable scriptTables = database.Script(name, schema, type);
            return scriptTables;
        }

        /// <summary>
        /// method for getting the list of index for the specified database
        /// </summary>
        /// <param name="token"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public static System.Data.DataTable Indexes(string token, string schema)
        {
            // An unknown or expired token throws before the index list is read.
            BrideDex.Wrapper.MySql.Database database = Connection.GetDatabase(token);
            System.Data.DataTable table = database.Indexes(schema);
            return table;
        }

        /// <summary>
        /// method for getting the list of indexed columns for the specified index
        /// </summary>
        /// <param name="token"></param>
        /// <param name="index"></param>
        /// <param name="table"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public static System.Data.DataTable IndexColumns(string token, string index, string table, string schema)
        {
            // The index is named together with its table and schema, because it is looked up
            // within that table.
            BrideDex.Wrapper.MySql.Database database = Connection.GetDatabase(token);
            System.Data.DataTable indexedColumns = database.IndexColumns(index, table, schema);
            return indexedColumns;
        }
        #endregion
    }
}
