using System.Data;
using BrideDex.Aura.Instruments;

namespace BrideDex.Wrapper.DB2
{
    /// <summary>
    /// Class View.
    /// </summary>
    public class View
    {
        /// <summary>
        /// VIEWCHECK and READONLY codes become labels. Unlisted codes pass through unchanged.
        /// </summary>
        private const string GetAllView =
            @"SELECT VIEWNAME,VIEWSCHEMA,CASE VIEWCHECK WHEN 'C' THEN 'Cascade' WHEN 'L' THEN 'Local' WHEN 'N' THEN 'No Check' ELSE VIEWCHECK END VIEWCHECK , CASE READONLY WHEN 'Y' THEN 'Yes' WHEN 'N' THEN 'No' ELSE READONLY END READONLY   FROM SYSCAT.VIEWS WHERE VIEWSCHEMA=@schema";

        /// <summary>
        /// Unlike the Table trigger query, TRIGEVENT comes back as the raw catalog code, and
        /// REMARKS is included.
        /// </summary>
        private const string GetTriggers =
            @"SELECT TRIGNAME,TRIGSCHEMA,TRIGEVENT,REMARKS FROM  SYSCAT.TRIGGERS WHERE TABNAME=@table  AND TABSCHEMA=@schema";

        /// <summary>
        /// ORDER BY COLNO keeps definition order. IDENTITY falls back to its own code when
        /// unlisted.
        /// </summary>
        private const string GetViewColumns =
            @"SELECT COLNAME,TYPENAME,LENGTH,SCALE,DEFAULT,CASE NULLS WHEN 'Y' THEN 'Yes' WHEN 'N' THEN 'No' ELSE NULLS END NULLS, CASE  IDENTITY  WHEN 'Y' THEN 'Yes' WHEN 'N' THEN 'No' ELSE IDENTITY END IDENTITY FROM SYSCAT.COLUMNS WHERE TABNAME=@table  AND TABSCHEMA=@schema ORDER BY COLNO";

        private readonly Connection connection;

        /// <summary>
        /// Initializes a new instance of the <see cref="View"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public View(Connection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Gets the columns.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable Columns(string view, string schema)
        {
            // The view name is bound to @table, because SYSCAT.COLUMNS records view columns under
            // TABNAME.
            return ExecuteQuery.GetDataTable(connection, GetViewColumns,
                Conversion.DictionaryWithObjects("@table", view, "@schema", schema));
        }

        /// <summary>
        /// Gets the triggers.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable Triggers(string table, string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetTriggers,
                Conversion.DictionaryWithObjects("@table", table, "@schema", schema));
        }

        /// <summary>
        /// Gets the views.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable Views(string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetAllView, Conversion.DictionaryWithObjects("@schema", schema));
        }
    }
}
