/*
 * Lists every user visible in ALL_USERS with its creation time, using a query that has no bind
 * parameters.
 */
using System.Data;

namespace BrideDex.Wrapper.Oracle
{
	public class User
	{
		private readonly Connection connection;
		public User(Connection connection)
		{
			this.connection = connection;
		}
		public DataTable AllUsers()
		{
			string query = @"SELECT USERNAME, CREATED FROM ALL_USERS";
			return ExecuteQuery.GetDataTable(connection, query);
		}
	}
}
