/*
 * Serves view data for browsing: system and user view lists, grids of view columns, triggers,
 * indexes and statistics, view properties, and scripts. Static methods obtain a view wrapper from
 * the caller's token on every call. The instance methods forward to the private views field. Grids
 * are built here with plain string columns, except Precision and Scale, which are int, and boolean
 * flags are converted with ToSN.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Permissions;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using BrideDex.Wrapper.Sql.DataContract;
using BrideDex.Wrapper.Sql.DataContract.Database.View;

namespace BrideDex.Bridge.Sql
{
    public class Views
    {
        private View views;

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "System Views")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public string[][] GetSystemViews(string database = null)
        {
            // Returns a jagged array whose row layout is set by the wrapper.
            return views.GetSystemViews(database);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Views")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetUserViews(string token, string database)
        {
            var Resources = Connection.GetView(token).GetUserViews(database);

            // The ordered pairs put Schema first and then View, filled from each entry's Name.
            return Resources.ToDataTable(new OrderedDictionary<string, string>
            {
                {"Schema", "Schema"},
                {"View", "Name"}
            });
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Views")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetColumns(string token, string viewname, string schema, string database)
        {
            // Unlike the table column grid, there is no empty-name shortcut: the wrapper is always
            // queried, and there are no Length, Default or OldName columns.
            var columns = Connection.GetView(token).GetColumProperties(viewname, schema, database);
            var dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Type");
            // Precision and Scale are int columns, so the values added there must convert to int.
            dt.Columns.Add("Precision", typeof(int));
            dt.Columns.Add("Scale", typeof(int));
            dt.Columns.Add("IsNullable");
            dt.Columns.Add("IsPrimaryKey");
            // Rows.Add is positional: the six values must match the six columns above in order.
            columns.ForEach(
                a =>
                    dt.Rows.Add(a.Name, a.DataType, a.NumericPrecison, a.NumericScale, a.AllowNulls.ToSN(),
                        a.PrimaryKey.ToSN()));
            // AcceptChanges leaves all loaded rows Unchanged, so only later edits register as
            // changes.
            dt.AcceptChanges();
            return dt;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Views")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetTriggers(string token, string viewname, string schema, string database)
        {
            return Connection.GetView(token).GetTriggers(viewname, schema, database).ToDataTable("Trigger", "Name");
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Views")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetIndexes(string token, string viewname, string schema, string database)
        {
            var result = Connection.GetView(token).GetIndexes(viewname, schema, database);
            var dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Clustered");
            dt.Columns.Add("Unique");
            // Each index keeps its name plus its clustered and unique flags, which are converted
            // with ToSN into string columns.
            result.ForEach(a => dt.Rows.Add(a.Name, a.Clustered.ToSN(), a.Unique.ToSN()));
            dt.AcceptChanges();
            return dt;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Views")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetStatistics(string token, string viewname, string schema, string database)
        {
            // Only each statistic's Name is kept before shaping into a one-column Statistic table.
            var result = Connection.GetView(token).GetStatistics(viewname, schema, database).Select(a => a.Name)
                .ToArray();
            return result.ToDataTable("Statistic", "Name");
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Views")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public Properties GetViewProperties(string view = null, string schema = null, string database = null)
        {
            return views.GetViewProperties(view, schema, database);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Views")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public List<ColumnProperties> GetViewColumGeneralProperties(string view = null, string schema = null,
            string database = null)
        {
            return views.GetColumProperties(view, schema, database);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Views")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Extend Properties")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public List<DBExtendedProperties> GetViewColumnExtendProperties(string view = null, string schema = null,
            string database = null, string columnname = null)
        {
            // A null columnname is forwarded unchanged to narrow or widen the extended-property
            // lookup in the wrapper.
            return views.GetColumnExtendProperties(view, schema, database, columnname);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Scripts")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Views")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static string GetScript(string token, string objecttype, string objectname, string viewname = null,
            string schema = null, string database = null)
        {
            // The object type string is parsed case-insensitively against DatabaseObjects. A name
            // with no matching member throws ArgumentException.
            var dbojects = (DatabaseObjects)Enum.Parse(typeof(DatabaseObjects), objecttype, true);
            var sql = Connection.GetView(token);
            var sqlscript = string.Empty;
            // View scripting ignores objectname and scripts the whole view. Index and trigger
            // scripting use objectname within that view.
            switch (dbojects)
            {
                case DatabaseObjects.View:
                    sqlscript = sql.GetScript(viewname, schema, database);
                    break;
                case DatabaseObjects.Index:
                    sqlscript = sql.GetIndexeScript(objectname, viewname, schema, database);
                    break;
                case DatabaseObjects.Trigger:
                    sqlscript = sql.GetTriggerScript(objectname, viewname, schema, database);
                    break;
            }

            // Any DatabaseObjects value other than View, Index or Trigger returns the empty
            // string.
            return sqlscript;
        }
    }
}
