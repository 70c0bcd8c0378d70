/*
 * Lists the login role names from pg_catalog.pg_user on the shared connection without switching
 * database, since roles belong to the whole cluster.
 */
using System.Data;

namespace BrideDex.Wrapper.PostgreSql
{
    public class User
    {
        private readonly Connection connection;
        private const string GetAllUsers = "SELECT usename FROM pg_catalog.pg_user";
        public User(Connection connection)
        {
            this.connection = connection;
        }
        
        
        public DataTable AllUsers() {
            DataTable users= ExecuteQuery.GetDataTable(connection, GetAllUsers);
            return users;
        }
    }
}
