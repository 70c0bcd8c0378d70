/*
 * Reads schema-wide catalog information from Oracle's ALL_* dictionary views. Each method returns
 * one DataTable through ExecuteQuery.GetDataTable on the shared Connection. Owner and object names
 * go in as bind variables and are compared exactly, so unquoted names, which the dictionary stores
 * in upper case, must be passed that way: "scott" finds no rows where "SCOTT" does. ALL_* views
 * list only objects the logged-in user can see.
 */
using BrideDex.Aura.Instruments;
using System.Data;
using System.Linq;

namespace BrideDex.Wrapper.Oracle
{
	public class Database
	{
		private readonly Connection connection;
		public Database(Connection connection)
		{
			this.connection = connection;
		}


		public DataTable Indexes(string owner)
		{
			string query = @"SELECT INDEX_NAME, INDEX_TYPE, UNIQUENESS,OWNER,TABLESPACE_NAME  from ALL_INDEXES WHERE OWNER = :owner";
			return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":owner", owner));
		}

		public DataTable IndexColumns(string index, string owner)
		{
			string query = @"SELECT COLUMN_NAME,COLUMN_POSITION, DESCEND FROM ALL_IND_COLUMNS WHERE INDEX_OWNER= :owner AND INDEX_NAME = :indexname";
			return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":owner", owner, ":indexname", index));
		}
        public DataTable Types(string owner)
        {
            string query = @"SELECT TYPE_NAME,TYPECODE, ATTRIBUTES,METHODS FROM ALL_TYPES WHERE OWNER= :owner";
            return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":owner", owner));
        }

        /// <summary>
        /// Works from the referenced side and returns the objects that depend on the named object;
        /// for example, a view that selects from table T is listed when oname is T. References
        /// below does the reverse and lists what the named object itself uses.
        /// </summary>
        public DataTable Dependencies(string oname, string owner)
        {
            string query = @"SELECT NAME,OWNER,TYPE,REFERENCED_OWNER, REFERENCED_NAME,  REFERENCED_TYPE FROM ALL_DEPENDENCIES WHERE REFERENCED_NAME= :object AND REFERENCED_OWNER = :owner";
            return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":object", oname, ":owner", owner));
        }

        public DataTable References(string oname, string owner)
        {
            string query = @"SELECT NAME,OWNER,TYPE,REFERENCED_OWNER, REFERENCED_NAME,  REFERENCED_TYPE FROM ALL_DEPENDENCIES WHERE NAME= :object AND OWNER = :owner";
            return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":object", oname, ":owner", owner));
        }
        public DataTable Synonyms(string owner)
        {
            string query = @"SELECT SYNONYM_NAME,TABLE_OWNER,TABLE_NAME FROM  ALL_SYNONYMS WHERE OWNER= :owner";
            return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":owner", owner));
        }
        public DataTable Sequences(string owner)
        {
            string query = @"SELECT SEQUENCE_NAME, MIN_VALUE,MAX_VALUE,INCREMENT_BY,LAST_NUMBER FROM ALL_SEQUENCES WHERE SEQUENCE_OWNER = :owner";
            return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":owner", owner));
        }
        /// <summary>
        /// DBMS_METADATA.GET_DDL takes the object type, name and schema in that order. It returns
        /// the DDL text as a single row from DUAL in a column aliased QUERY, and the placeholders
        /// here follow that order.
        /// </summary>
        public DataTable Script(string name, string schema, string type)
        {
            string query = @"SELECT DBMS_METADATA.GET_DDL(:type,:object, :schema) QUERY FROM DUAL";
            return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":type", type, ":object", name, ":schema", schema));
        }

        public DataTable Triggers(string owner)
        {
            string query = @"SELECT TRIGGER_NAME,OWNER,TRIGGER_TYPE,TRIGGERING_EVENT,STATUS FROM ALL_TRIGGERS WHERE OWNER = :owner";
            return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":owner", owner));
        }
    }
}
