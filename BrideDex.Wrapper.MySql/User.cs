/*
 * Lists every user and host pair in mysql.user; a user allowed from several hosts appears once per
 * host.
 */
using System.Data;

namespace BrideDex.Wrapper.MySql
{
    public class User
    {
        private const string GetAllUsers = "SELECT User, Host FROM mysql.user ORDER BY User, Host";

        private readonly Connection connection;

        public User(Connection connection)
        {
            this.connection = connection;
        }

        public DataTable AllUsers()
        {
            return ExecuteQuery.GetDataTable(connection, GetAllUsers);
        }
    }
}
