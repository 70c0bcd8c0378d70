/*
 * Lists the views in a schema and the columns of one view for a session token. Each call builds a
 * new wrapper View through Connection.GetView and relabels the wrapper's columns with
 * AssignHeader.
 */
using BrideDex.Aura.Instruments;
using System;
using System.Data;

namespace BrideDex.Bridge.PostgreSql
{
    public class View
    {
        public static DataTable Views(string token, string database, string schema)
        {
            return Connection.GetView(token).Views(database, schema).AssignHeader(
                new string[] 
                {
                    "Name"
                }
            );
        }

        public static DataTable Columns(string token, string database, string vname, string schema)
        {
            return Connection.GetView(token).Columns(database, vname, schema).AssignHeader(
                new string[] 
                {
                    "Name", "Type", "MaxLength", "Precision", "Scale", "IsNullable", "Default"
                }
            );
        }
    }
}
