/*
 * Lists a schema's views, with whether each is updatable and who defined it, and a view's columns
 * in their order, through parameterised INFORMATION_SCHEMA queries run by
 * ExecuteQuery.GetDataTable.
 */
using System.Data;
using static BrideDex.Aura.Instruments.Conversion;

namespace BrideDex.Wrapper.MySql
{
    public class View
    {
        private const string GetViews = "SELECT TABLE_NAME, IS_UPDATABLE, DEFINER FROM INFORMATION_SCHEMA.VIEWS " +
                        "WHERE TABLE_SCHEMA = @schema ORDER BY TABLE_NAME";
        /// <summary>
        /// INFORMATION_SCHEMA.COLUMNS holds tables as well as views, and nothing here checks that
        /// the name is a view, so a table's name returns the table's columns.
        /// </summary>
        private const string GetColumns = "SELECT COLUMN_NAME, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, IS_NULLABLE " +
                        "FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @view AND TABLE_SCHEMA = @schema ORDER BY ORDINAL_POSITION";

        private readonly Connection connection;

        public View(Connection connection)
        {
            this.connection = connection;
        }

        public DataTable Views(string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetViews, DictionaryWithObjects("@schema", schema));
        }

        public DataTable Columns(string view, string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetColumns, DictionaryWithObjects("@view", view, "@schema", schema));
        }
    }
}
