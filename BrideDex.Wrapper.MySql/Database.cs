/*
 * Reads a MySQL server's catalogue through one Connection: its schemas, a schema's triggers,
 * indexes and index columns, and the SHOW CREATE text of one object. The list queries are
 * parameterised reads of INFORMATION_SCHEMA. Every call goes through ExecuteQuery.GetDataTable,
 * which opens and closes the connection itself.
 */
using System;
using System.Data;
using static BrideDex.Aura.Instruments.Conversion;

namespace BrideDex.Wrapper.MySql
{
    public class Database
    {
        private const string GetDatabases = "SELECT SCHEMA_NAME AS `Database` FROM INFORMATION_SCHEMA.SCHEMATA ORDER BY SCHEMA_NAME";
        private const string GetTriggers = "SELECT TRIGGER_NAME, EVENT_MANIPULATION, EVENT_OBJECT_TABLE, ACTION_TIMING " +
                        "FROM INFORMATION_SCHEMA.TRIGGERS WHERE TRIGGER_SCHEMA = @schema ORDER BY TRIGGER_NAME";
        /// <summary>
        /// DISTINCT is needed because STATISTICS has one row per column of an index; it collapses a
        /// multi-column index into one row per table and index.
        /// </summary>
        private const string GetIndexes = "SELECT DISTINCT INDEX_NAME, TABLE_NAME, NON_UNIQUE " +
                        "FROM INFORMATION_SCHEMA.STATISTICS WHERE TABLE_SCHEMA = @schema ORDER BY TABLE_NAME, INDEX_NAME";
        private const string GetIndexColumns = "SELECT COLUMN_NAME, SEQ_IN_INDEX FROM INFORMATION_SCHEMA.STATISTICS " +
                        "WHERE INDEX_NAME = @index AND TABLE_NAME = @table AND TABLE_SCHEMA = @schema ORDER BY SEQ_IN_INDEX";

        private readonly Connection connection;

        public Database(Connection connection)
        {
            this.connection = connection;
        }

        public DataTable Databases()
        {
            return ExecuteQuery.GetDataTable(connection, GetDatabases);
        }

        public DataTable Triggers(string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetTriggers, DictionaryWithObjects("@schema", schema));
        }

        public DataTable Indexes(string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetIndexes, DictionaryWithObjects("@schema", schema));
        }

        public DataTable IndexColumns(string index, string table, string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetIndexColumns, DictionaryWithObjects("@index", index, "@table", table, "@schema", schema));
        }

        /// <summary>
        /// The server's own definition (SHOW CREATE) of a TABLE, VIEW, PROCEDURE, FUNCTION or TRIGGER.
        /// </summary>
        public DataTable Script(string name, string schema, string type)
        {
            // The type cannot be bound as a parameter, since SHOW CREATE takes keywords and
            // identifiers, not values. The switch therefore limits it to five keywords, and Quote
            // escapes the names: schema shop and name a`b become `shop`.`a``b`.
            switch (type.ToUpperInvariant())
            {
                case "TABLE":
                case "VIEW":
                case "PROCEDURE":
                case "FUNCTION":
                case "TRIGGER":
                    return ExecuteQuery.GetDataTable(connection,
                        $"SHOW CREATE {type.ToUpperInvariant()} {ExecuteQuery.Quote(schema)}.{ExecuteQuery.Quote(name)}");
                default:
                    throw new Exception($"Unknown object type {type}.");
            }
        }
    }
}
