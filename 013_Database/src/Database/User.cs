/*
 * Lists user names from pg_catalog.pg_user. That view reads a shared catalog, so the result is the
 * same whichever database the connection is in.
 */
using BrideDex.Aura.Instruments;
using System.Data;

namespace BrideDex.Wrapper.PostgreSql
{
    public class User
    {
        private const string GetAllUsers = "SELECT usename FROM pg_catalog.pg_user";

        private readonly Connection connection;

        public User(Connection connection)
        {
            this.connection = connection;
        }

        public DataTable AllUsers()
        {
            return connection.GetDataTable(GetAllUsers);
        }
    }
}
