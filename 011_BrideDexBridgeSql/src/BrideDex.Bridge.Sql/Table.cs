/*
 * Exposes SQL table metadata and table design operations as grids, scripts and messages, and hands
 * every database touch to the SMO-based Wrapper.Sql.Table. Static methods take a session token and
 * get a fresh wrapper from Connection.GetTable(token) on each call. Instance methods forward to
 * the private table field instead. Read methods flatten wrapper results into DataTables.
 * CreateTable and AlterTable go the other way, turning an edited grid posted as JSON back into
 * column definitions. The headings GetColumns builds are the same keys those two methods read
 * back, so the grid makes a round trip.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Permissions;
using BrideDex.Aura.Instruments;
using BrideDex.Aura.Response;
using BrideDex.Wrapper.Sql;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrideDex.Bridge.Sql
{
    public class Table
    {
        /// <summary>
        /// Backing wrapper for the instance methods only; the static methods never read it and
        /// resolve their own wrapper from the token.
        /// </summary>
        private Wrapper.Sql.Table table;

        /// <summary>
        /// Returns the wrapper's [schema, name] pairs for system tables; a null or empty database
        /// means the wrapper's default database. Each PrincipalPermission attribute demands a role
        /// of the current principal before the body runs.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "System Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public string[][] GetSystemTables(string database = null)
        {
            return table.GetSystemTables(database);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetUserTables(string token, string database)
        {
            // The wrapper returns one [schema, name] string pair per user table.
            var Resources = Connection.GetTable(token).GetUserTables(database);
            // ToDataTable turns those pairs into a grid; the ordered map keeps the Schema entry
            // ahead of the Table entry rather than leaving their order to hashing.
            return Resources.ToDataTable(new OrderedDictionary<string, string>
            {
                    {"Schema", "Schema"},
                    {"Table", "Name"}
            });
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetColumns(string token, string tablename, string schema, string database)
        {
            // Builds the table designer grid. Its headings are exactly the keys CreateTable and
            // AlterTable read back through GetColumnValue, so renaming one here breaks those
            // methods.
            var dt = new DataTable();
            dt.Columns.Add(new ExtendedDataColumn("Name", 20));
            dt.Columns.Add(new ExtendedDataColumn("Type", 20));
            dt.Columns.Add(new ExtendedDataColumn("Length", typeof(int), 5));
            dt.Columns.Add(new ExtendedDataColumn("Precision", typeof(int), 5));
            dt.Columns.Add(new ExtendedDataColumn("Scale", typeof(int), 5));
            dt.Columns.Add(new ExtendedDataColumn("IsNullable", 3));
            dt.Columns.Add(new ExtendedDataColumn("IsPrimaryKey", 3));
            dt.Columns.Add(new ExtendedDataColumn("IsIdentity", 3));
            dt.Columns.Add(new ExtendedDataColumn("Default", 20));
            // OldName carries the column's name as loaded. The wrapper's AlterTable matches edited
            // rows to existing columns on OldName, so a renamed row still points at its original
            // column, and a row with an empty OldName is treated as a new column.
            dt.Columns.Add(new ExtendedDataColumn("OldName", 20, "S"));
            // With no table name the grid comes back with headings only, ready for designing a new
            // table.
            if (!string.IsNullOrEmpty(tablename))
            {
                var columnprops = Connection.GetTable(token).GetColumProperties(tablename, schema, database);
                // Values are added by position, so their order must follow the column order above;
                // the current name is written twice, into Name and into OldName.
                columnprops.ForEach(a => dt.Rows.Add(a.Name, a.DataType, a.Length, a.NumericPrecison, a.NumericScale,
                    a.AllowNulls.ToSN(), a.PrimaryKey.ToSN(), a.Identity.ToSN(), a.Default, a.Name));
            }

            // AcceptChanges marks the loaded rows Unchanged, so any later row state reflects only
            // edits made after loading.
            dt.AcceptChanges();
            return dt;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetKeys(string token, string tablename, string schema, string database)
        {
            // The wrapper lists primary and unique key index names first, then foreign key names.
            var result = Connection.GetTable(token).GetKeys(tablename, schema, database);
            return result.ToDataTable("Key", "Key");
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetConstraints(string token, string tablename, string schema, string database)
        {
            // Only CHECK constraints are listed.
            var result = Connection.GetTable(token).GetConstraints(tablename, schema, database);
            return result.ToDataTable("Constraint", "Name");
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetTriggers(string token, string tablename, string schema, string database)
        {
            var result = Connection.GetTable(token).GetTriggers(tablename, schema, database);
            return result.ToDataTable("Trigger", "Name");
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetIndexes(string token, string tablename, string schema, string database)
        {
            var result = Connection.GetTable(token).GetIndexes(tablename, schema, database);
            var dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Clustered");
            dt.Columns.Add("Unique");
            // Built by hand because each index brings two flags besides its name; each flag passes
            // through ToSN before going into the grid.
            result.ForEach(a => dt.Rows.Add(a.Name, a.Clustered.ToSN(), a.Unique.ToSN()));
            dt.AcceptChanges();
            return dt;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetStatistics(string token, string tablename, string schema, string database)
        {
            // StatisticsName is taken rather than Name, because the wrapper fills Name with the
            // owning table's name.
            var result = Connection.GetTable(token).GetStatistics(tablename, schema, database)
                .Select(a => a.StatisticsName).ToArray();
            return result.ToDataTable("Statistic", "Name");
        }

        /// <summary>
        /// Carries no role demands. Names are lower-cased and boxed to object. The wrapper's
        /// SetColumn parses a type name ignoring case, so a lower-cased choice still maps back to
        /// its SqlDataType.
        /// </summary>
        public static List<object> GetSqlDataTypes(string token)
        {
            var result = Connection.GetTable(token).GetSqlDataTypes();
            return result.Select(a => (object)a.ToLowerInvariant()).ToList();
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public Wrapper.Sql.DataContract.Table.Properties GetTableNameProperties(
            string database = null, string tablename = null, string schema = null)
        {
            // Parameter order differs from the neighbouring methods: database comes first here,
            // matching the wrapper's GetProperties signature.
            return table.GetProperties(database, tablename, schema);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public List<Wrapper.Sql.DataContract.Table.ColumnProperties> GetTableColumnProperties(string tablename = null,
            string schema = null, string database = null)
        {
            return table.GetColumProperties(tablename, schema, database);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Extend Properties")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public List<Wrapper.Sql.DataContract.DBExtendedProperties> GetTableColumnExtendProperties(
            string tablename = null, string schema = null, string database = null, string columnname = null)
        {
            // Reads the extended properties of one column; for an existing column the wrapper
            // returns exactly one entry holding all of them.
            return table.GetColumnExtendProperties(tablename, schema, database, columnname);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public Wrapper.Sql.DataContract.IndexGeneral GetIndexGeneralProperties(string tablename = null,
            string schema = null, string database = null, string indexname = null)
        {
            return table.GetIndexGeneralProperties(tablename, schema, database, indexname);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public Wrapper.Sql.DataContract.IndexOptions GetIndexOptionsProperties(string tablename = null,
            string schema = null, string database = null, string indexname = null)
        {
            return table.GetIndexOptionsProperties(tablename, schema, database, indexname);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public List<Wrapper.Sql.DataContract.DBExtendedProperties> GetIndexExtendProperties(string tablename = null,
            string schema = null, string database = null)
        {
            // Forwards to the wrapper's GetTableViewExtendProperties, which walks every index of
            // the table; there is no index name to narrow it.
            return table.GetTableViewExtendProperties(tablename, schema, database);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public List<Wrapper.Sql.DataContract.Table.Statistic> GetStatisticsProperties(string tablename = null, string schema = null,
            string database = null)
        {
            // Returns full statistic details, including the table columns each statistic covers.
            return table.GetStatistics(tablename, schema, database);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Scripts")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static string GetScript(string token, string objecttype, string objectname, string tablename = null,
            string schema = null, string database = null)
        {
            // The object type is parsed ignoring case. A name outside the enum throws
            // ArgumentException, and an enum value without a case below yields an empty string.
            var types = (Wrapper.Sql.DatabaseObjects)Enum.Parse(typeof(Wrapper.Sql.DatabaseObjects), objecttype, true);
            var sqlscript = string.Empty;
            var sql = Connection.GetTable(token);
            switch (types)
            {
                case Wrapper.Sql.DatabaseObjects.Table:
                    // A whole-table script needs no object name; every other case passes
                    // objectname to pick the object within the table.
                    sqlscript = sql.GetScript(tablename, schema, database);
                    break;
                case Wrapper.Sql.DatabaseObjects.Constraint:
                    sqlscript = sql.GetConstraintScript(objectname, tablename, schema, database);
                    break;
                case Wrapper.Sql.DatabaseObjects.Index:
                    sqlscript = sql.GetIndexeScript(objectname, tablename, schema, database);
                    break;
                case Wrapper.Sql.DatabaseObjects.Key:
                    sqlscript = sql.GetKeyScript(objectname, tablename, schema, database);
                    break;
                case Wrapper.Sql.DatabaseObjects.Statistic:
                    sqlscript = sql.GetStatisticScript(objectname, tablename, schema, database);
                    break;
                case Wrapper.Sql.DatabaseObjects.Trigger:
                    sqlscript = sql.GetTriggerScript(objectname, tablename, schema, database);
                    break;
            }

            return sqlscript;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Table Designer")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static string CreateTable(string token, string table, string schema, string database,
            JContainer jContainer, string script)
        {
            // The posted grid is turned back into JSON text and deserialized into
            // Aura.Response.Table so that cells can be read by heading.
            var tableDef = JsonConvert.DeserializeObject<Aura.Response.Table>(jContainer.ToString());
            var columns = new List<Wrapper.Sql.DataContract.Table.ColumnProperties>();
            var sql = Connection.GetTable(token);
            // Each grid row becomes one column definition, and the wrapper creates columns in this
            // order.
            foreach (var col in tableDef.Rows)
            {
                var column = new Wrapper.Sql.DataContract.Table.ColumnProperties();
                column.Name = (string)tableDef.GetColumnValue(col, "Name");
                column.DataType = (string)tableDef.GetColumnValue(col, "Type");
                // Convert.ToInt32 turns a null cell into 0, so a blank Length, Precision or Scale
                // arrives as zero.
                column.Length = Convert.ToInt32(tableDef.GetColumnValue(col, "Length"));
                column.NumericPrecison = Convert.ToInt32(tableDef.GetColumnValue(col, "Precision"));
                column.NumericScale = Convert.ToInt32(tableDef.GetColumnValue(col, "Scale"));
                // A flag is true only for the exact string Yes; any other value, null included,
                // reads as false.
                column.AllowNulls = (string)tableDef.GetColumnValue(col, "IsNullable") == "Yes";
                column.Identity = (string)tableDef.GetColumnValue(col, "IsIdentity") == "Yes";
                column.PrimaryKey = (string)tableDef.GetColumnValue(col, "IsPrimaryKey") == "Yes";
                column.OldName = (string)tableDef.GetColumnValue(col, "OldName");
                column.Default = (string)tableDef.GetColumnValue(col, "Default");
                // The grid has no increment column, so an identity column whose increment is still
                // 0 gets 1; the wrapper's SetColumn applies the same floor.
                if (column.Identity && column.IdentityIncrement == 0) column.IdentityIncrement = 1;
                columns.Add(column);
            }

            // A script value of S makes the wrapper capture the generated SQL instead of running
            // it and return that text; any other value runs it and returns a status message.
            return sql.CreateTable(table, columns, script == "S", schema, database);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Scripts")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Table Designer")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static string AlterTable(string token, string table, string schema, string database,
            JContainer jContainer, string script)
        {
            // Same row mapping as CreateTable, but here OldName decides what happens. The wrapper
            // drops existing columns that no row points at through OldName. It renames a column
            // where Name differs from OldName, and adds rows whose OldName is empty.
            var tableDef = JsonConvert.DeserializeObject<Aura.Response.Table>(jContainer.ToString());
            var columns = new List<Wrapper.Sql.DataContract.Table.ColumnProperties>();
            var sql = Connection.GetTable(token);
            foreach (var col in tableDef.Rows)
            {
                var column = new Wrapper.Sql.DataContract.Table.ColumnProperties();
                column.Name = (string)tableDef.GetColumnValue(col, "Name");
                column.DataType = (string)tableDef.GetColumnValue(col, "Type");
                column.Length = Convert.ToInt32(tableDef.GetColumnValue(col, "Length"));
                column.NumericPrecison = Convert.ToInt32(tableDef.GetColumnValue(col, "Precision"));
                column.NumericScale = Convert.ToInt32(tableDef.GetColumnValue(col, "Scale"));
                column.AllowNulls = (string)tableDef.GetColumnValue(col, "IsNullable") == "Yes";
                column.Identity = (string)tableDef.GetColumnValue(col, "IsIdentity") == "Yes";
                column.PrimaryKey = (string)tableDef.GetColumnValue(col, "IsPrimaryKey") == "Yes";
                column.OldName = (string)tableDef.GetColumnValue(col, "OldName");
                column.Default = (string)tableDef.GetColumnValue(col, "Default");
                if (column.Identity && column.IdentityIncrement == 0) column.IdentityIncrement = 1;
                columns.Add(column);
            }

            return sql.AlterTable(table, columns, script == "S", schema, database);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Scripts")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static string DropTable(string token, string table, string schema, string database, string script)
        {
            // With script equal to S the drop statement is returned instead of being executed.
            return Connection.GetTable(token).DropTable(table, script == "S", schema, database);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Tables")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static MatrixDataSet Browse(string token, string table, string schema, string database)
        {
            // Schema and table are bracket-quoted and any closing bracket in them is doubled, so a
            // table named a]b becomes [a]]b] and stays one identifier.
            var message = string.Format("SELECT * FROM [{0}].[{1}]", EscapeIdentifier(schema), EscapeIdentifier(table));
            var data = Script.Execute(token, message, "N", database);
            // The first result table takes the table's name; the count check covers a result with
            // no tables.
            if (data.Result.Tables.Count > 0) data.Result.Tables[0].TableName = table;
            return data;
        }

        /// <summary>
        /// Returns null for null; otherwise doubles each ] for use inside [ ] quoting.
        /// </summary>
        private static string EscapeIdentifier(string name)
        {
            return name == null ? null : name.Replace("]", "]]");
        }
    }
}
