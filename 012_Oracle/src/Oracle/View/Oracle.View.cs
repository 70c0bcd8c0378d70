/*
 * Lists views for an owner plus the columns and triggers of one view, each through
 * Connection.GetView with AssignHeader labels.
 */
using BrideDex.Aura.Instruments;
using System.Data;

namespace BrideDex.Bridge.Oracle
{
    public class View
    {
        public static System.Data.DataTable Views(string token, string owner)
        {
            return Connection.GetView(token: token).Views(owner: owner).AssignHeader(fieldNames:
                new[]
                {
                    "Name",
                    "Owner"
                });
        }

        /// <summary>
        /// View columns get six labels. Unlike Table.Columns, there is no default, primary-key or
        /// OldName column.
        /// </summary>
        public static System.Data.DataTable Columns(string token, string vname, string owner)
        {
            return Connection.GetView(token: token).Columns(vname: vname, owner: owner).AssignHeader(fieldNames:
                new[]
                {
                    "Name",
                    "Type",
                    "Length",
                    "Precision",
                    "Scale",
                    "IsNullable"
                });
        }

        /// <summary>
        /// Uses the same six trigger labels as Table.Triggers, with vname in place of the table
        /// name.
        /// </summary>
        public static System.Data.DataTable Triggers(string token, string vname, string owner)
        {
            return Connection.GetView(token: token).Triggers(vname: vname, owner: owner).AssignHeader(fieldNames:
                new[]
                {
                    "Name",
                    "Table",
                    "Type",
                    "TriggeringEvent",
                    "Status",
                    "Column"
                });
        }
    }
}
