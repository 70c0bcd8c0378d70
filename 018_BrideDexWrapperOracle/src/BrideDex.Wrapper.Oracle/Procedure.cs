/*
 * Lists one owner's stand-alone procedures and the arguments of a named procedure, in the same
 * shape as Function.
 */
using BrideDex.Aura.Instruments;
using System.Data;

namespace BrideDex.Wrapper.Oracle
{
	public class Procedure
	{
		private readonly Connection connection;
		public Procedure(Connection connection)
		{
			this.connection = connection;
		}
		public DataTable Procedures(string owner)
		{
			string query = @"SELECT OBJECT_NAME, OWNER, CREATED FROM ALL_OBJECTS WHERE OWNER = :owner AND OBJECT_TYPE='PROCEDURE'";
			return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":owner", owner));
		}
		public DataTable Arguments(string pname, string owner)
		{
			// Rows come back in POSITION order, and NVL fills a missing ARGUMENT_NAME with the
			// IN_OUT value so that the column is never null.
			string query = @"SELECT NVL(ARGUMENT_NAME,IN_OUT) ARGUMENT_NAME, POSITION, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE,DEFAULT_VALUE FROM ALL_ARGUMENTS WHERE OBJECT_NAME= :procedurename AND OWNER = :owner ORDER BY POSITION";
			return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":procedurename", pname, ":owner", owner));
		}
	}
}
