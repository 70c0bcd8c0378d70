/*
 * Reads per-table DB2 catalog metadata: columns, constraints and their columns, indexes and their
 * columns, triggers, and the tables of one type in a schema. Each public method pairs one fixed
 * SYSCAT query with a dictionary of named values and passes both to ExecuteQuery.GetDataTable on
 * the shared Connection, which opens and closes the connection around every call. Callers drill
 * down by feeding names from one result, such as CONSTNAME or INDNAME, into the next method. CASE
 * expressions turn one-letter catalog codes into words and mostly keep unknown codes as they are.
 */
using System.Data;
using BrideDex.Aura.Instruments;

namespace BrideDex.Wrapper.DB2
{
    /// <summary>
    /// Class Table.
    /// </summary>
    public class Table
    {
        /// <summary>
        /// Unlike the schema-wide index list in Database, this one filters by table and returns
        /// REMARKS instead of TABNAME. UNIQUERULE has no ELSE, so an unlisted code yields NULL.
        /// </summary>
        private const string GetAllIndexes =
            @"SELECT INDNAME, INDSCHEMA,  CASE UNIQUERULE WHEN 'P' THEN 'Primary' WHEN 'D' THEN 'Duplicate' WHEN 'U' THEN 'Unique' END UNIQUERULE, CASE INDEXTYPE WHEN 'REG' THEN 'Regular' WHEN 'CLUS' THEN 'Clustering' WHEN 'DIM' THEN 'Dimension' WHEN 'BLOK' THEN 'Block' ELSE INDEXTYPE END INDEXTYPE, REMARKS FROM  SYSCAT.INDEXES WHERE TABNAME=@table  AND TABSCHEMA=@schema";

        /// <summary>
        /// TYPE is compared with whatever the caller passes to Tables, without translation, so that
        /// value must be a raw catalog type code.
        /// </summary>
        private const string GetAllTable =
            @"SELECT TABNAME, TBSPACE, REMARKS,INDEX_TBSPACE,LONG_TBSPACE, CARD FROM SYSCAT.TABLES WHERE TABSCHEMA=@schema AND TYPE=@type";

        /// <summary>
        /// Needs all three keys, and turns USAGE codes into words such as Parent or Child.
        /// </summary>
        private const string GetConstraintColumns =
            @"SELECT COLNAME,CASE USAGE WHEN 'D' THEN 'Child' WHEN 'P' THEN 'Parent' WHEN 'R' THEN 'Reference' WHEN 'S' THEN 'Source' WHEN 'T' THEN 'Target' ELSE USAGE END USAGE FROM SYSCAT.COLCHECKS WHERE CONSTNAME= @constraint AND TABNAME=@table  AND TABSCHEMA=@schema";

        /// <summary>
        /// CONSTNAME from these rows is the value to pass to ConstraintColumns.
        /// </summary>
        private const string GetConstraints =
            @"SELECT CONSTNAME, CASE TYPE WHEN 'C' THEN 'Check' WHEN 'F' THEN 'Functional' WHEN 'O' THEN 'Object Property' WHEN 'S' THEN 'System' ELSE TYPE END TYPE, CREATE_TIME FROM SYSCAT.CHECKS  WHERE TABNAME=@table  AND TABSCHEMA=@schema";

        /// <summary>
        /// Keyed by index name and index schema only, which is why IndexColumns takes no table
        /// name.
        /// </summary>
        private const string GetIndexColumns =
            @"SELECT COLNAME,COLSEQ,CASE COLORDER WHEN 'A' THEN 'Ascending' WHEN 'D' THEN 'Descending' WHEN 'I' THEN 'Include' ELSE COLORDER END COLORDER FROM SYSCAT.INDEXCOLUSE WHERE INDNAME =@index AND INDSCHEMA=@schema";

        /// <summary>
        /// ORDER BY COLNO returns columns in their table order, and KEYSEQ is passed through
        /// untranslated.
        /// </summary>
        private const string GetTableColumns =
            @"SELECT COLNAME,TYPENAME,LENGTH,SCALE,DEFAULT,CASE NULLS WHEN 'Y' THEN 'Yes' WHEN 'N' THEN 'No' ELSE NULLS END NULLS, CASE  IDENTITY  WHEN 'Y' THEN 'Yes' WHEN 'N' THEN 'No' ELSE NULLS END IDENTITY,KEYSEQ FROM SYSCAT.COLUMNS WHERE TABNAME=@table  AND TABSCHEMA=@schema ORDER BY COLNO";

        /// <summary>
        /// Only the event code is translated; the trigger body is not fetched.
        /// </summary>
        private const string GetTriggers =
            @"SELECT TRIGNAME,TRIGSCHEMA,CASE TRIGEVENT WHEN 'I' THEN 'Insert' WHEN 'D' THEN 'Delete' WHEN 'U' THEN 'Update' ELSE TRIGEVENT END TRIGEVENT FROM  SYSCAT.TRIGGERS WHERE TABNAME=@table  AND TABSCHEMA=@schema";

        /// <summary>
        /// Stored unopened; this class never opens or closes it directly.
        /// </summary>
        private readonly Connection connection;

        /// <summary>
        /// Initializes a new instance of the <see cref="Table"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public Table(Connection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Gets the columns.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable Columns(string table, string schema)
        {
            // The dictionary names must match the @table and @schema markers in the query text.
            return ExecuteQuery.GetDataTable(connection, GetTableColumns,
                Conversion.DictionaryWithObjects("@table", table, "@schema", schema));
        }

        /// <summary>
        /// Constraints the columns.
        /// </summary>
        /// <param name="constraint">The constraint.</param>
        /// <param name="table">The table.</param>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable ConstraintColumns(string constraint, string table, string schema)
        {
            // One name and value pair for each of the three markers in GetConstraintColumns.
            return ExecuteQuery.GetDataTable(connection, GetConstraintColumns,
                Conversion.DictionaryWithObjects("@constraint", constraint, "@table", table, "@schema", schema));
        }

        /// <summary>
        /// Gets the constraints.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable Constraints(string table, string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetConstraints,
                Conversion.DictionaryWithObjects("@table", table, "@schema", schema));
        }

        /// <summary>
        /// Indexes the columns.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable IndexColumns(string index, string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetIndexColumns,
                Conversion.DictionaryWithObjects("@index", index, "@schema", schema));
        }

        /// <summary>
        /// Gets the indexes.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable Indexes(string table, string schema)
        {
            // An INDNAME from these rows, together with INDSCHEMA, is what IndexColumns expects.
            return ExecuteQuery.GetDataTable(connection, GetAllIndexes,
                Conversion.DictionaryWithObjects("@table", table, "@schema", schema));
        }

        /// <summary>
        /// Gets the tables.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <param name="type">The type.</param>
        /// <returns>DataTable.</returns>
        public DataTable Tables(string schema, string type)
        {
            // The parameter order differs from Columns: schema comes first here, then the type
            // code.
            return ExecuteQuery.GetDataTable(connection, GetAllTable,
                Conversion.DictionaryWithObjects("@schema", schema, "@type", type));
        }

        /// <summary>
        /// Triggers the specified table.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable Triggers(string table, string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetTriggers,
                Conversion.DictionaryWithObjects("@table", table, "@schema", schema));
        }
    }
}
