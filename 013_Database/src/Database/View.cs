/*
 * Lists the views of a schema and the columns of one view, reading information_schema through
 * GetDataTable on the shared Connection.
 */
using BrideDex.Aura.Instruments;
using System.Collections.Generic;
using System.Data;

namespace BrideDex.Wrapper.PostgreSql
{
    public class View
    {
        /// <summary>
        /// information_schema.views shows only the views the current user has privileges on.
        /// </summary>
        private const string GetAllView = "SELECT TABLE_NAME FROM INFORMATION_SCHEMA.VIEWS WHERE TABLE_SCHEMA=:schema";

        /// <summary>
        /// Views have entries in information_schema.columns just as tables do, so the view name
        /// fills the :table placeholder.
        /// </summary>
        private const string GetViewColumns = "SELECT COLUMN_NAME,DATA_TYPE,CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE, IS_NULLABLE, COLUMN_DEFAULT  FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME=:table AND TABLE_SCHEMA=:schema";

        private readonly Connection connection;

        public View(Connection connection)
        {
            this.connection = connection;
        }

        public DataTable Columns(string database, string view, string schema)
        {
            return connection.GetDataTable(GetViewColumns, database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":table", view, ":schema", schema }));
        }

        public DataTable Views(string database, string schema)
        {
            return connection.GetDataTable(GetAllView, database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":schema", schema }));
        }
    }
}
