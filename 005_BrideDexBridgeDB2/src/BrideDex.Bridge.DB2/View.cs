/*
 * Lists DB2 views with their columns and triggers for a session token. Each method gets a new View
 * wrapper from Connection.GetView, which throws for an unknown or expired token, and names the
 * result columns with AssignHeader. The column headers here use IsNullable where Table.Columns
 * uses Nulls, and they have no KeySequence.
 */
using System;
using System.Data;
using BrideDex.Aura.Cache;
using BrideDex.Aura.Instruments;
using BackOffice.Service;
using EvviVio.Resources;

namespace BrideDex.Bridge.DB2
{
    public class View
    {
        public static DataTable Views(string token, string schema)
        {
            return Connection.GetView(token).Views(schema).
                AssignHeader("Name", "Schema", "ViewCheck", "ReadOnly");
        }

        public static DataTable Columns(string token, string vname, string schema)
        {
            return Connection.GetView(token).Columns(vname, schema).
                AssignHeader("Name", "Type", "Length", "Scale", "Default", "IsNullable", "Identity");
        }

        public static DataTable Triggers(string token, string vname, string schema)
        {
            return Connection.GetView(token).Triggers(vname, schema).
                AssignHeader("Name", "Schema", "TriggerEvent", "Remarks");
        }
    }
}
