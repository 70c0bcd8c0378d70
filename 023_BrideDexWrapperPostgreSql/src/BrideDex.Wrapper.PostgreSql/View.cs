/*
 * Lists the views of a schema and the columns of one view from information_schema, running each
 * query in the requested database through ExecuteQuery on the shared connection.
 */
using System.Data;
using static BrideDex.Aura.Instruments.Conversion;

namespace BrideDex.Wrapper.PostgreSql
{
    public class View
    {
        private readonly Connection connection;
        private const string GetAllView = "SELECT TABLE_NAME FROM INFORMATION_SCHEMA.VIEWS WHERE TABLE_SCHEMA=:schema";
        /// <summary>
        /// Views appear in INFORMATION_SCHEMA.COLUMNS just as tables do, so the same column query
        /// filtered by the view name works here, though IS_IDENTITY is not selected.
        /// </summary>
        private const string GetViewColumns = "SELECT COLUMN_NAME,DATA_TYPE,CHARACTER_MAXIMUM_LENGTH, " +
                        "NUMERIC_PRECISION, NUMERIC_SCALE, IS_NULLABLE, COLUMN_DEFAULT " +
                        " FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME=:table AND TABLE_SCHEMA=:schema";
        
        public View(Connection connection)
        {
            this.connection = connection;
        }
        public DataTable Columns(string database, string view,string schema)
        {
            DataTable columns = ExecuteQuery.GetDataTable(connection, GetViewColumns, database,
                                        DictionaryWithObjects(":table", view, ":schema", schema));
            return columns;

        }
        public DataTable Views(string database,string schema)
        {
            DataTable views = ExecuteQuery.GetDataTable(connection, GetAllView, database,
                                     DictionaryWithObjects(":schema", schema));
            return views;
        }
    }
}
