/*
 * Lists one owner's views and, for a named view, its columns and triggers. Views share
 * ALL_TAB_COLUMNS and ALL_TRIGGERS with tables, so the same queries used in Table work when given
 * a view name.
 */
using BrideDex.Aura.Instruments;
using System.Data;

namespace BrideDex.Wrapper.Oracle
{
	public class View
	{
		private readonly Connection connection;
		public View(Connection connection)
		{
			this.connection = connection;
		}
		public DataTable Views(string owner)
		{
			string query = @"SELECT VIEW_NAME, OWNER FROM ALL_VIEWS WHERE OWNER = :owner";
			return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":owner", owner));
		}
		public DataTable Columns(string vname, string owner)
		{
			// There is no ORDER BY, so unlike Table.Columns the column order is whatever Oracle
			// returns.
			string query = @"SELECT COLUMN_NAME,DATA_TYPE,DATA_LENGTH,DATA_PRECISION,DATA_SCALE,NULLABLE from ALL_TAB_COLUMNS WHERE TABLE_NAME = :tablename AND OWNER = :owner";
			return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":tablename", vname, ":owner", owner));
		}
		public DataTable Triggers(string vname, string owner)
		{
			string query = @"SELECT TRIGGER_NAME,TABLE_NAME,TRIGGER_TYPE,TRIGGERING_EVENT,STATUS,COLUMN_NAME from ALL_TRIGGERS WHERE TABLE_NAME=:tablename AND TABLE_OWNER= :owner";
			return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":tablename", vname, ":owner", owner));
		}
	}
}
