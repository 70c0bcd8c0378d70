/*
 * Reads the structure of tables from information_schema and the pg_ catalogs: the base tables of a
 * schema, their columns, their primary and foreign key constraints with the constraint columns,
 * their indexes with the index columns, their rules and their triggers. Each method binds the
 * table, schema, index or constraint name into a fixed query and runs it in the requested database
 * through ExecuteQuery on the shared connection. The names returned by Constraints and Indexes are
 * the inputs that ConstraintColumns and IndexColumns take.
 */
using Npgsql;
using System;
using System.Data;
using System.Linq;
using static BrideDex.Aura.Instruments.Conversion;

namespace BrideDex.Wrapper.PostgreSql
{
    public class Table
    {
        private const string GetRules = "SELECT RULENAME FROM PG_RULES " +
                        "WHERE TABLENAME=:table AND SCHEMANAME=:schema";
        /// <summary>
        /// information_schema.triggers has one row per event, so a trigger on INSERT OR UPDATE
        /// comes back as two rows with different EVENT_MANIPULATION values.
        /// </summary>
        private const string GetTriggers = "SELECT TRIGGER_NAME,EVENT_MANIPULATION FROM INFORMATION_SCHEMA.TRIGGERS WHERE " +
                        " EVENT_OBJECT_TABLE= :table AND EVENT_OBJECT_SCHEMA=:schema";
        private const string GetAllIndexes = "SELECT INDEXNAME FROM PG_INDEXES WHERE " +
                        "TABLENAME= :table AND  SCHEMANAME= :schema";
        /// <summary>
        /// BASE TABLE excludes the views and foreign tables that information_schema.tables also
        /// lists.
        /// </summary>
        private const string GetAllTable = "SELECT TABLE_NAME " +
                        "FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE='BASE TABLE' " +
                        " AND TABLE_SCHEMA= :schema";
        /// <summary>
        /// kcu gives the local column for each column of the named constraint. For a foreign key,
        /// the referential_constraints row leads to the referenced unique constraint, whose table
        /// and column fill REFERENCED_TABLE and REFERENCED_FIELD. For a primary key rc has no row,
        /// so both referenced columns come back null. Only the constraint and table names are
        /// matched, not the schema.
        /// </summary>
        private const string GetConstraintColumns = "SELECT kcu.COLUMN_NAME,ccu.table_name AS REFERENCED_TABLE,ccu.column_name AS REFERENCED_FIELD " +
                        "FROM information_schema.table_constraints tc " +
                        "LEFT JOIN information_schema.key_column_usage kcu " +
                        "ON tc.constraint_catalog = kcu.constraint_catalog " +
                        "AND tc.constraint_schema = kcu.constraint_schema " +
                        "AND tc.constraint_name = kcu.constraint_name " +
                        "LEFT JOIN information_schema.referential_constraints rc " +
                        "ON tc.constraint_catalog = rc.constraint_catalog " +
                        "AND tc.constraint_schema = rc.constraint_schema " +
                        "AND tc.constraint_name = rc.constraint_name " +
                        "LEFT JOIN information_schema.constraint_column_usage ccu " +
                        "ON rc.unique_constraint_catalog = ccu.constraint_catalog " +
                        "AND rc.unique_constraint_schema = ccu.constraint_schema " +
                        "AND rc.unique_constraint_name = ccu.constraint_name where tc.constraint_name = :constraint and tc.table_name= :table ";

        /// <summary>
        /// Only primary and foreign keys are returned, so unique and check constraints are left
        /// out.
        /// </summary>
        private const string GetConstraints = "SELECT CONSTRAINT_NAME,CONSTRAINT_TYPE " +
                        "FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS " +
                        "WHERE (CONSTRAINT_TYPE='PRIMARY KEY' OR CONSTRAINT_TYPE='FOREIGN KEY') AND TABLE_NAME = :table AND TABLE_SCHEMA = :schema";

        /// <summary>
        /// Returns the index's columns in key order through array_position, matching the index and
        /// the table by name.
        /// </summary>
        private const string GetIndexColumns = "select a.attname as COLUMN_NAME " +
                        "from pg_class t, pg_class i, pg_index ix, pg_attribute a " +
                        "where  t.oid = ix.indrelid  and i.oid = ix.indexrelid and " +
                        "a.attrelid = t.oid and a.attnum = any(ix.indkey) and t.relkind = 'r' " +
                        "and i.relname= :index and t.relname= :table order by array_position(ix.indkey::int2[], a.attnum)";

        /// <summary>
        /// IS_IDENTITY is YES only for identity columns, while serial columns show a nextval
        /// default in COLUMN_DEFAULT instead.
        /// </summary>
        private const string GetTableColumns = "SELECT COLUMN_NAME,DATA_TYPE,CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, " +
                        "NUMERIC_SCALE, IS_NULLABLE, COLUMN_DEFAULT, IS_IDENTITY  " +
                        "FROM INFORMATION_SCHEMA.COLUMNS " +
                        "WHERE TABLE_NAME= :table AND TABLE_SCHEMA = :schema";

        private readonly Connection connection;
        
        public Table(Connection connection)
        {
          this.connection = connection;
        }
        public DataTable Columns(String database,string table,string schema)
        {

            return ExecuteQuery.GetDataTable(connection, GetTableColumns, database,
                            DictionaryWithObjects(":table", table, ":schema", schema));
        }
        /// <summary>
        /// constraint is a CONSTRAINT_NAME returned by Constraints, and the query takes no schema
        /// parameter.
        /// </summary>
        public DataTable ConstraintColumns(string database, string constraint, string table)
        {
         
            return ExecuteQuery.GetDataTable(connection, GetConstraintColumns, database, DictionaryWithObjects(":constraint",constraint,":table",table));
        }
        public DataTable Constraints(string database, string table, string schema)
        {
           
            return ExecuteQuery.GetDataTable(connection, GetConstraints, database,
                DictionaryWithObjects(":table", table, ":schema", schema));
        }

        /// <summary>
        /// index is an INDEXNAME returned by Indexes.
        /// </summary>
        public DataTable IndexColumns(string database,string index,string table) {
            
            return ExecuteQuery.GetDataTable(connection, GetIndexColumns, database, DictionaryWithObjects(":index", index, ":table", table));
        }
        public DataTable Indexes(string database,string table, string schema) {
         
            return ExecuteQuery.GetDataTable(connection, GetAllIndexes, database, DictionaryWithObjects(":table", table, ":schema", schema));
        }
        public DataTable Rules(string database,string table,string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetRules, database, DictionaryWithObjects(":table", table, ":schema", schema));
        }
       

        public DataTable Tables(string database,string schema)
        {
            
            DataTable tables = ExecuteQuery.GetDataTable(connection, GetAllTable, database,
                DictionaryWithObjects(":schema", schema));
            return tables;
        }

        public DataTable Triggers(string database, string table, string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetTriggers, database, DictionaryWithObjects(":table", table, ":schema", schema));
        }

    }
}
