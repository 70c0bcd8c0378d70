/*
 * Reads per-table catalog data (columns, constraints, indexes and triggers) from Oracle's ALL_*
 * views and passes table scripting on to TableScripter. Each query method returns one DataTable
 * from ExecuteQuery.GetDataTable, which opens and closes the shared Connection on every call.
 * CreateTable and AlterTable return script text rather than running anything themselves.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Oracle.Model;
using BrideDex.Wrapper.Oracle.Utilities;
using System.Collections.Generic;
using System.Data;

namespace BrideDex.Wrapper.Oracle
{
	public class Table
	{
		private readonly Connection connection;
		public Table(Connection connection)
		{
			this.connection = connection;
		}
       
		public DataTable Constraints(string tname, string owner)
		{
			string query = @"SELECT CONSTRAINT_NAME,OWNER,CONSTRAINT_TYPE,TABLE_NAME, R_OWNER, R_CONSTRAINT_NAME FROM ALL_CONSTRAINTS WHERE TABLE_NAME=:tablename AND OWNER = :owner";
			return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":tablename", tname, ":owner", owner));
		}
		public DataTable ConstraintColumns(string tname, string constraint)
		{
			// The join pairs each constraint column with its constraint row to add
			// R_CONSTRAINT_NAME, the constraint a foreign key refers to. POSITION gives the
			// column's place in a multi-column key.
			string query = @"SELECT A.COLUMN_NAME, A.POSITION, A.TABLE_NAME, C.R_CONSTRAINT_NAME FROM ALL_CONS_COLUMNS A JOIN ALL_CONSTRAINTS C  ON A.CONSTRAINT_NAME = C.CONSTRAINT_NAME AND A.OWNER = C.OWNER AND A.TABLE_NAME = C.TABLE_NAME WHERE C.TABLE_NAME = :tablename AND C.CONSTRAINT_NAME= :constraintname";
			return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":tablename", tname, ":constraintname", constraint));
		}
		public DataTable Indexes(string tname, string owner)
		{
			string query = @"SELECT INDEX_NAME, INDEX_TYPE, UNIQUENESS,OWNER,TABLESPACE_NAME  from ALL_INDEXES where TABLE_NAME = :tablename AND TABLE_OWNER = :owner";
			return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":tablename", tname, ":owner", owner));
		}
		public DataTable IndexColumns(string index, string owner)
		{
			string query = @"SELECT COLUMN_NAME,COLUMN_POSITION, DESCEND FROM ALL_IND_COLUMNS WHERE INDEX_OWNER= :owner AND INDEX_NAME = :indexname";
			return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":owner", owner, ":indexname", index));
		}
		public DataTable Triggers(string tname, string owner)
		{
			string query = @"SELECT TRIGGER_NAME,TABLE_NAME,TRIGGER_TYPE,TRIGGERING_EVENT,STATUS,COLUMN_NAME from ALL_TRIGGERS WHERE TABLE_NAME=:tablename AND TABLE_OWNER= :owner";
			return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":tablename", tname, ":owner", owner));
		}
		public DataTable Columns(string tname, string owner)
		{
			// The first LEFT JOIN finds the table's primary key constraint ('P') and the second
			// keeps only that key's columns, so IsPrimaryKey is 'Y' for key columns and 'N' for
			// the rest. For example, with a key on ID, the columns ID and NAME give Y and N, and a
			// table with no key gives N everywhere. A table has at most one primary key, so each
			// column yields exactly one row, in COLUMN_ID order.
			string query = @"SELECT  A.COLUMN_NAME,A.DATA_TYPE,A.DATA_LENGTH,A.DATA_PRECISION,A.DATA_SCALE,A.NULLABLE,A.DATA_DEFAULT, CASE WHEN CC.COLUMN_NAME IS NULL THEN 'N' ELSE 'Y' END AS IsPrimaryKey from ALL_TAB_COLUMNS A LEFT JOIN ALL_CONSTRAINTS C ON C.TABLE_NAME= A.TABLE_NAME AND C.OWNER = A.OWNER AND C.CONSTRAINT_TYPE='P' LEFT JOIN ALL_CONS_COLUMNS CC ON CC.CONSTRAINT_NAME = C.CONSTRAINT_NAME AND CC.OWNER = C.OWNER AND CC.COLUMN_NAME=A.COLUMN_NAME WHERE A.TABLE_NAME = :tablename AND A.OWNER = :owner ORDER BY A.COLUMN_ID";
			return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":tablename", tname, ":owner", owner));
		}
        public DataTable Tables(string owner)
        {
            string query = @"SELECT TABLE_NAME,TABLESPACE_NAME, NUM_ROWS, STATUS FROM ALL_TABLES WHERE OWNER = :owner";
            return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":owner", owner));
        }

		/// <summary>
		/// Returns a fixed list of Oracle type names as objects, built anew on each call so that
		/// callers can change their own copy.
		/// </summary>
		public List<object> DataTypes()
		{
			return new List<object> { "CHAR", "NCHAR",  "VARCHAR2",  "NVARCHAR2",  "LONG ", "LONG RAW", "RAW",  "NUMBER",  "NUMERIC",  "FLOAT",  "DEC",  "DECIMAL", "INT",  "INTEGER",  "SMALLINT",  "REAL",  "DOUBLE PRECISION",  "DATE",  "TIMESTAMP",  "BFILE",  "BLOB",  "CLOB",  "NCLOB",  "BINARY_DOUBLE",  "BINARY_FLOAT",  "CHAR VARYING",  "CHARACTER",  "CHARACTER VARYING",  "ROWID",  "UROWID" };
		}

        public string CreateTable(string tname, string schema, List<Column> columns)
        {
            // TableScripter is given no connection, so this only builds script text and runs
            // nothing.
            return TableScripter.Create(tname, schema, columns);
        }

        /// <summary>
        /// Returns the primary key constraint name for the specified table. Return null if the primary key constraint does not exist.
        /// </summary>
        /// <param name="table"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public string GetPrimaryKeyConstraintName(string table, string schema)
        {
            string result = null;

            // Uses the same query as Constraints, narrowed to CONSTRAINT_TYPE 'P'. Oracle allows
            // one primary key per table, so at most one row comes back, and the first row is
            // taken.
            DataTable dt = ExecuteQuery.GetDataTable(connection, @"SELECT CONSTRAINT_NAME,OWNER,CONSTRAINT_TYPE,TABLE_NAME, R_OWNER, R_CONSTRAINT_NAME FROM ALL_CONSTRAINTS WHERE TABLE_NAME=:tablename AND OWNER = :owner AND CONSTRAINT_TYPE='P'", Conversion.DictionaryWithObjects(":tablename", table, ":owner", schema));

            if (dt.Rows.Count > 0)
            {
                result = (string)dt.Rows[0]["CONSTRAINT_NAME"];
            }

            return result;
        }

        /// <summary>
        /// Allows table to be altered. Supports: changed primary key, data type changes, new columns
        /// </summary>
        /// <param name="tname"></param>
        /// <param name="schema"></param>
        /// <param name="existColumns"></param>
        /// <param name="newColumns"></param>
        /// <returns></returns>
        public string AlterTable(string tname, string schema, List<Column> oldColumns, List<Column> newColumns)
        {
            // Passes this Table along so that TableScripter can read from the same connection
            // while it builds the script.
            return TableScripter.Alter(tname, schema, oldColumns, newColumns, this);
        }
	}
}
