/*
 * Lists user databases for a session token as a DataTable, calling ToDataTable with "Database" as
 * both arguments.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using System;
using System.Data;

namespace BrideDex.Bridge.Sql
{
    public class Database
    {
        Wrapper.Sql.Database database;

        public static DataTable GetUserDatabase(String token)
        {
            Wrapper.Sql.Database database = Connection.GetDatabase(token);
            var databases = database.GetUserDatabase();

            return databases.ToDataTable("Database", "Database");
        }
    }
}
