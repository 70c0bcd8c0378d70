/*
 * Reads PostgreSQL catalog metadata and DDL text through one shared Connection and returns each
 * result as a DataTable. Listing methods run a fixed query, with named parameters built from a
 * flat array of alternating names and values. Script picks a generator by object type; some
 * generators first look up an object OID and then pass it to a pg_get_*def function in a second
 * query. Every query except Databases names the database it runs against.
 */
using BrideDex.Aura.Instruments;
using System.Collections.Generic;
using System.Data;

namespace BrideDex.Wrapper.PostgreSql
{
    public class Database
    {
        private const string GetAllIndexes = "SELECT INDEXNAME, TABLENAME FROM PG_INDEXES WHERE SCHEMANAME= :schema";

        private const string GetDatabases = "SELECT DATNAME FROM PG_DATABASE";

        private const string GetDomainConstraints = "SELECT CONSTRAINT_NAME,CONSTRAINT_SCHEMA FROM INFORMATION_SCHEMA.DOMAIN_CONSTRAINTS WHERE DOMAIN_NAME= :domain AND DOMAIN_SCHEMA = :schema";

        private const string GetDomains = "SELECT DOMAIN_NAME, DATA_TYPE FROM INFORMATION_SCHEMA.DOMAINS WHERE DOMAIN_SCHEMA= :schema";

        /// <summary>
        /// Columns are ordered by their position in indkey, so indkey {3,1} lists attribute 3
        /// before attribute 1. Expression entries are stored as 0 in indkey and match no attribute,
        /// so they are left out. The match uses index and table names only, with no schema filter.
        /// </summary>
        private const string GetIndexColumns = "select a.attname as COLUMN_NAME from pg_class t, pg_class i, pg_index ix, pg_attribute a where  t.oid = ix.indrelid  and i.oid = ix.indexrelid and a.attrelid = t.oid and a.attnum = any(ix.indkey) and t.relkind = 'r' and i.relname= :index and t.relname= :table order by array_position(ix.indkey::int2[], a.attnum)";

        private const string GetSchemas = "SELECT SCHEMA_NAME FROM INFORMATION_SCHEMA.SCHEMATA";

        /// <summary>
        /// NEXT_VALUE is the last value plus the increment, or START_VALUE when
        /// pg_sequence_last_value is null because the sequence has not been used yet. For example,
        /// last value 10 and increment 5 give 15, and an unused sequence starting at 1 gives 1.
        /// </summary>
        private const string GetSequences = "SELECT SEQUENCE_NAME, INCREMENT as INCREMENT , COALESCE(pg_sequence_last_value(CAST(quote_ident(SEQUENCE_SCHEMA) || '.' || quote_ident(SEQUENCE_NAME) AS regclass)) + CAST(INCREMENT AS bigint), CAST(START_VALUE AS bigint)) NEXT_VALUE FROM INFORMATION_SCHEMA.SEQUENCES WHERE SEQUENCE_SCHEMA= :schema";

        /// <summary>
        /// INFORMATION_SCHEMA.TRIGGERS has one row per event, so a trigger fired on INSERT OR
        /// UPDATE appears twice with different EVENT_MANIPULATION values.
        /// </summary>
        private const string GetTriggers = "SELECT TRIGGER_NAME, TRIGGER_SCHEMA,  EVENT_MANIPULATION, EVENT_OBJECT_TABLE FROM INFORMATION_SCHEMA.TRIGGERS WHERE  TRIGGER_SCHEMA =:schema";

        /// <summary>
        /// The only state: every query in the class runs through this connection.
        /// </summary>
        private readonly Connection connection;

        public Database(Connection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Uses the overload without a database name, since PG_DATABASE lists every database in the
        /// cluster.
        /// </summary>
        public DataTable Databases()
        {
            return connection.GetDataTable(GetDatabases);
        }

        public DataTable DomainConstraints(string database, string domain, string schema)
        {
            return connection.GetDataTable(GetDomainConstraints, database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":domain", domain, ":schema", schema }));
        }

        public DataTable Domains(string database, string schema)
        {
            return connection.GetDataTable(GetDomains, database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":schema", schema }));
        }

        public DataTable IndexColumns(string database, string index, string table)
        {
            return connection.GetDataTable(GetIndexColumns, database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":index", index, ":table", table }));
        }

        public DataTable Indexes(string database, string schema)
        {
            return connection.GetDataTable(GetAllIndexes, database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":schema", schema }));
        }

        public DataTable Schemas(string database)
        {
            return connection.GetDataTable(GetSchemas, database);
        }

        /// <summary>
        /// objectname[0] is the object's name. CONSTRAINT, TRIGGER and RULE also read objectname[1]
        /// as the owning table. An objecttype outside these eight cases leaves script null, so
        /// callers get null back rather than an exception.
        /// </summary>
        public DataTable Script(string database, string[] objectname, string schema, string objecttype)
        {
            DataTable script = null;

            switch (objecttype)
            {
                case "VIEW":
                    script = GenerateViewScript(database, objectname, schema);
                    break;

                case "FUNCTION":
                    script = GenerateFunctionScript(database, objectname, schema);
                    break;

                case "TRIGGER":
                    script = GenerateTriggerScript(database, objectname, schema);
                    break;

                case "INDEX":
                    script = GenerateIndexScript(database, objectname, schema);
                    break;

                case "CONSTRAINT":
                    script = GenerateConstraintScript(database, objectname, schema);
                    break;

                case "TABLE":
                    script = GenerateTableScript(database, objectname, schema);
                    break;

                case "DOMAINCONSTRAINT":
                    script = GenerateDomainConstraintScript(database, objectname, schema);
                    break;

                case "RULE":
                    script = GenerateRuleScript(database, objectname, schema);
                    break;
            }

            return script;
        }

        public DataTable Sequences(string database, string schema)
        {
            return connection.GetDataTable(GetSequences, database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":schema", schema }));
        }

        public DataTable Triggers(string database, string schema)
        {
            return connection.GetDataTable(GetTriggers, database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":schema", schema }));
        }

        /// <summary>
        /// Runs two queries: the first resolves the constraint OID from its name, table and schema,
        /// and the second renders its definition. If no constraint matches, Rows[0] throws before
        /// the second query runs.
        /// </summary>
        private DataTable GenerateConstraintScript(string database, string[] constraint, string schema)
        {
            object oid = connection.GetDataTable("SELECT  CN.OID FROM PG_CONSTRAINT CN JOIN PG_NAMESPACE NS ON NS.OID=CN.CONNAMESPACE JOIN PG_CLASS CL ON CL.OID = CN.CONRELID WHERE CN.CONNAME = :constraint AND CL.RELNAME = :table AND NS.NSPNAME = :schema ", database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":constraint", constraint[0], ":table", constraint[1], ":schema", schema })).Rows[0][0];
            return connection.GetDataTable("SELECT pg_catalog.pg_get_constraintdef(:oid) AS text", database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":oid", oid }));
        }

        /// <summary>
        /// Domain constraints belong to no table, so the OID is looked up by constraint name and
        /// schema only. objectname[1] is not read, and the first matching row is used.
        /// </summary>
        private DataTable GenerateDomainConstraintScript(string database, string[] constraint, string schema)
        {
            object oid = connection.GetDataTable("SELECT CN.OID FROM PG_CONSTRAINT CN JOIN PG_NAMESPACE NS ON NS.OID=CN.CONNAMESPACE WHERE CN.CONNAME = :constraint AND NS.NSPNAME = :schema", database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":constraint", constraint[0], ":schema", schema })).Rows[0][0];
            return connection.GetDataTable("SELECT pg_catalog.pg_get_constraintdef(:oid) AS text", database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":oid", oid }));
        }

        private DataTable GenerateFunctionScript(string database, string[] function, string schema)
        {
            // The regproc cast resolves the schema-qualified name to one function. PostgreSQL
            // accepts this only when the name has a single overload.
            string sql = "SELECT pg_catalog.pg_get_functiondef(CAST(:name AS regproc)) AS text";
            return connection.GetDataTable(sql, database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":name", schema + "." + function[0] }));
        }

        private DataTable GenerateIndexScript(string database, string[] index, string schema)
        {
            // PG_INDEXES.INDEXDEF already holds the full CREATE INDEX statement, so one query is
            // enough.
            return connection.GetDataTable("SELECT INDEXDEF AS text FROM PG_INDEXES WHERE INDEXNAME = :index AND SCHEMANAME = :schema", database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":index", index[0], ":schema", schema }));
        }

        private DataTable GenerateRuleScript(string database, string[] rule, string schema)
        {
            // A rule is identified by its name together with its table and schema.
            return connection.GetDataTable("SELECT definition AS text FROM PG_RULES WHERE rulename = :rule AND tablename = :table AND SCHEMANAME = :schema", database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":rule", rule[0], ":table", rule[1], ":schema", schema }));
        }

        private DataTable GenerateTableScript(string database, string[] table, string schema)
        {
            // PostgreSQL has no pg_get_tabledef: the definition is built from the catalog.
            string sql = "SELECT 'CREATE TABLE ' || QUOTE_IDENT(NS.NSPNAME) || '.' || QUOTE_IDENT(CL.RELNAME) || E' (\\n    ' || STRING_AGG(QUOTE_IDENT(AT.ATTNAME) || ' ' || FORMAT_TYPE(AT.ATTTYPID, AT.ATTTYPMOD) || CASE WHEN AT.ATTNOTNULL THEN ' NOT NULL' ELSE '' END || COALESCE(' DEFAULT ' || PG_GET_EXPR(DF.ADBIN, DF.ADRELID), ''), E',\\n    ' ORDER BY AT.ATTNUM) || COALESCE((SELECT STRING_AGG(E',\\n    CONSTRAINT ' || QUOTE_IDENT(CN.CONNAME) || ' ' || PG_GET_CONSTRAINTDEF(CN.OID), '' ORDER BY CN.CONNAME) FROM PG_CONSTRAINT CN WHERE CN.CONRELID = CL.OID), '') || E'\\n);' AS text FROM PG_CLASS CL JOIN PG_NAMESPACE NS ON NS.OID = CL.RELNAMESPACE JOIN PG_ATTRIBUTE AT ON AT.ATTRELID = CL.OID AND AT.ATTNUM > 0 AND NOT AT.ATTISDROPPED LEFT JOIN PG_ATTRDEF DF ON DF.ADRELID = CL.OID AND DF.ADNUM = AT.ATTNUM WHERE CL.RELNAME = :table AND NS.NSPNAME = :schema GROUP BY NS.NSPNAME, CL.RELNAME, CL.OID";
            // Columns come from PG_ATTRIBUTE with system columns (ATTNUM <= 0) and dropped columns
            // excluded, in ATTNUM order. NOT NULL and DEFAULT are added where set. Table
            // constraints follow, sorted by name, and GROUP BY folds everything into one row.
            // Columns id integer NOT NULL and name text yield "CREATE TABLE public.t (", then "id
            // integer NOT NULL," and "name text" on their own indented lines, then ");". A missing
            // table returns an empty table instead of throwing.
            return connection.GetDataTable(sql, database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":table", table[0], ":schema", schema }));
        }

        private DataTable GenerateTriggerScript(string database, string[] trigger, string schema)
        {
            // The trigger OID comes from its name, table and schema. Rows[0] throws if nothing
            // matches.
            object oid = connection.GetDataTable("SELECT TRG.OID FROM pg_trigger trg, pg_class tbl, pg_namespace ns  WHERE trg.tgrelid = tbl.oid AND  trg.tgname = :trigger AND tbl.relname = :table AND tbl.relnamespace = ns.oid AND ns.nspname = :schema", database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":trigger", trigger[0], ":table", trigger[1], ":schema", schema })).Rows[0][0];
            return connection.GetDataTable("SELECT pg_catalog.pg_get_triggerdef(:trigger) as text", database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":trigger", oid }));
        }

        private DataTable GenerateViewScript(string database, string[] view, string schema)
        {
            string sql = "SELECT pg_catalog.pg_get_viewdef(:name) AS text";
            // The name is joined as schema.view without quoting, and that text is passed to
            // pg_get_viewdef to resolve.
            return connection.GetDataTable(sql, database, (Dictionary<string, object>)Conversion.DictionaryWithObjects(new object[] { ":name", schema + "." + view[0] }));
        }
    }
}
