/*
 * Lists the functions in a database schema and the arguments of one function for a session token.
 * Each call builds a new wrapper through Connection.GetFunction and relabels the columns with
 * AssignHeader, and a token that does not resolve throws before the query runs.
 */
using BrideDex.Aura.Instruments;
using System;
using System.Data;

namespace BrideDex.Bridge.PostgreSql
{
    public class Function
    {
        public static DataTable Functions(string token, string database, string schema)
        {
            return Connection.GetFunction(token).Functions(database, schema).AssignHeader(
                new string[] 
                {
                    "Name", "RoutineName", "Created"
                }
            );
        }

        public static DataTable Arguments(string token, string database, string fname, string schema)
        {
            return Connection.GetFunction(token).Arguments(database, fname, schema).AssignHeader(
                new string[] 
                {
                    "Name", "Mode", "Position", "Type", "MaxLength", "Precision", "Scale"
                }
            );
        }
    }
}
