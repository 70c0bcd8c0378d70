/*
 * Table-level operations for the token's MySQL server: each public method resolves the cached
 * connection through Connection.GetTable and delegates to the wrapper Table, adding only local
 * shaping. Columns appends an OldName column that mirrors COLUMN_NAME, and the two ConvertColumns
 * overloads map either a deserialized request table or such a DataTable into wrapper Column
 * models. CreateTable converts the requested columns and hands them to the wrapper, while
 * AlterTable also reads the current columns so the wrapper gets both the live and the requested
 * definitions. Browse builds a SELECT over the table and runs it through Script.Execute.
 */
using BrideDex.Aura.Response;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data;
using BrideDex.Wrapper.MySql;
using System;
using EvviVio.Resources;
using BrideDex.Aura.Instruments;

namespace BrideDex.Bridge.MySql
{
    /// <summary>
    ///Table
    /// </summary>
    public class Table
    {
        #region Public members


        /// <summary>
        /// Lists the tables of the given schema; a token without cached entries makes
        /// Connection.GetTable throw before any query runs.
        /// </summary>
        public static System.Data.DataTable Tables(string token, string schema)
        {
            BrideDex.Wrapper.MySql.Table table = Connection.GetTable(token);
            return table.Tables(schema);
        }

        /// <summary>
        /// method for getting the list of indexes
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tname"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public static System.Data.DataTable Indexes(string token, string tname, string schema)
        {
            BrideDex.Wrapper.MySql.Table table = Connection.GetTable(token);
            System.Data.DataTable indexTable = table.Indexes(tname, schema);
            return indexTable;
        }

        /// <summary>
        /// method for getting the list of indexed columns
        /// </summary>
        /// <param name="token"></param>
        /// <param name="index"></param>
        /// <param name="tname"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public static System.Data.DataTable IndexColumns(string token, string index, string tname, string schema)
        {
            BrideDex.Wrapper.MySql.Table table = Connection.GetTable(token);
            System.Data.DataTable indexColumns = table.IndexColumns(index, tname, schema);
            return indexColumns;
        }

        /// <summary>
        /// method for gettingh the list of constraints
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tname"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public static System.Data.DataTable Constraints(string token, string tname, string schema)
        {
            BrideDex.Wrapper.MySql.Table table = Connection.GetTable(token);
            System.Data.DataTable constraintTable = table.Constraints(tname, schema);
            return constraintTable;
        }

        /// <summary>
        /// method for getting the list of constraint columns
        /// </summary>
        /// <param name="token"></param>
        /// <param name="constraint"></param>
        /// <param name="tname"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public static System.Data.DataTable ConstraintColumns(string token, string constraint, string tname, string schema)
        {
            BrideDex.Wrapper.MySql.Table table = Connection.GetTable(token);
            System.Data.DataTable constraintColumns = table.ConstraintColumns(constraint, tname, schema);
            return constraintColumns;
        }

        /// <summary>
        /// method for getting the columns which are in the table
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tname"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public static System.Data.DataTable Columns(string token, string tname, string schema)
        {
            BrideDex.Wrapper.MySql.Table table = Connection.GetTable(token);
            System.Data.DataTable columns = table.Columns(tname, schema);
            // OldName starts equal to COLUMN_NAME in every row, so a client that edits COLUMN_NAME
            // still sends back the original name, which ConvertColumns copies into Column.OldName
            // for the wrapper.
            columns.Columns.AddExtendedColumn("OldName", "S");
            foreach (System.Data.DataRow row in columns.Rows)
            {
                row["OldName"] = row["COLUMN_NAME"];
            }

            return columns;
        }

        /// <summary>
        /// method to create the sql query for creating the table alongwith its columns, datatype, length
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tname"></param>
        /// <param name="schema"></param>
        /// <param name="jContainer"></param>
        /// <returns></returns>
        public static string CreateTable(string token, string tname, string schema, Newtonsoft.Json.Linq.JContainer jContainer)
        {
            // The JSON is round-tripped through its string form into the response Table model, and
            // values are then read by column name, so the payload must carry the names Columns
            // returns (COLUMN_NAME, DATA_TYPE, IS_NULLABLE, EXTRA, IS_PRIMARYKEY, OldName and the
            // rest).
            BrideDex.Aura.Response.Table table = JsonConvert.DeserializeObject<BrideDex.Aura.Response.Table>(jContainer.ToString());
            List<BrideDex.Wrapper.MySql.Model.Column> columns = ConvertColumns(table);
            BrideDex.Wrapper.MySql.Table dbTable = Connection.GetTable(token);
            return dbTable.CreateTable(tname, schema, columns);
        }

        /// <summary>
        /// method for creating query for alter the table alongwith its columns 
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tname"></param>
        /// <param name="schema"></param>
        /// <param name="jContainer"></param>
        /// <returns></returns>
        public static string AlterTable(string token, string tname, string schema, Newtonsoft.Json.Linq.JContainer jContainer)
        {
            // The request is converted before any database access, so malformed input fails
            // without contacting the server.
            BrideDex.Aura.Response.Table table = JsonConvert.DeserializeObject<BrideDex.Aura.Response.Table>(jContainer.ToString());
            List<BrideDex.Wrapper.MySql.Model.Column> wcolumns = ConvertColumns(table);
            // Reads the live definition through Columns, so each current column's OldName equals
            // its present name, giving the wrapper two lists with comparable OldName values. This
            // resolves the token a second time, apart from the connection obtained below.
            List<BrideDex.Wrapper.MySql.Model.Column> dbcolumns = ConvertColumns(Table.Columns(token, tname, schema));
            BrideDex.Wrapper.MySql.Table dbTable = Connection.GetTable(token);
            return dbTable.AlterTable(tname, schema, dbcolumns, wcolumns);
        }

        /// <summary>
        /// method for getting the list of triggers
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tname"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public static System.Data.DataTable Triggers(string token, string tname, string schema)
        {
            BrideDex.Wrapper.MySql.Table table = Connection.GetTable(token);
            System.Data.DataTable constraints = table.Triggers(tname, schema);
            return constraints;
        }


        /// <summary>
        /// method for getting the list of datatypes
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<object> DataTypes(string token)
        {
            BrideDex.Wrapper.MySql.Table table = Connection.GetTable(token);
            return table.DataTypes();
        }

        /// <summary>
        /// method for converting the column to model columns
        /// </summary>
        /// <param name="requestTable"></param>
        /// <returns></returns>
        private static List<BrideDex.Wrapper.MySql.Model.Column> ConvertColumns(BrideDex.Aura.Response.Table requestTable)
        {
            List<BrideDex.Wrapper.MySql.Model.Column> columns = new List<BrideDex.Wrapper.MySql.Model.Column>();
            // One Column is made per request row, in order, with no de-duplication, so repeated
            // names reach the wrapper as separate columns.
            foreach (Row row in requestTable.Rows)
            {
                BrideDex.Wrapper.MySql.Model.Column column = new Wrapper.MySql.Model.Column();
                column.Name = (string)requestTable.GetColumnValue(row, "COLUMN_NAME");
                column.Type = (string)requestTable.GetColumnValue(row, "DATA_TYPE");

                // Length, precision and scale are optional: a null value leaves the model property
                // at its default. A present value goes through Convert, so the string "255"
                // becomes 255, while a precision or scale outside the Int32 range throws
                // OverflowException.
                var lengthValue = requestTable.GetColumnValue(row, "CHARACTER_MAXIMUM_LENGTH");
                if (lengthValue != null)
                {
                    column.MaxLength = System.Convert.ToInt64(lengthValue);
                }
                var precision = requestTable.GetColumnValue(row, "NUMERIC_PRECISION");
                if (precision != null)
                {
                    column.Precision = System.Convert.ToInt32(precision);
                }
                var scale = requestTable.GetColumnValue(row, "NUMERIC_SCALE");
                if (scale != null)
                {
                    column.Scale = System.Convert.ToInt32(scale);
                }
                // These three casts need non-null strings, so a null IS_NULLABLE, EXTRA or
                // IS_PRIMARYKEY throws NullReferenceException. Matching ignores case, so "yes"
                // counts as nullable, but EXTRA must equal auto_increment in full, so any extra
                // text yields false.
                column.IsNullable = ((string)requestTable.GetColumnValue(row, "IS_NULLABLE")).Equals("YES", StringComparison.OrdinalIgnoreCase);
                column.AutoIncrement = ((string)requestTable.GetColumnValue(row, "EXTRA")).Equals("auto_increment", StringComparison.OrdinalIgnoreCase);
                column.IsPrimaryKey = ((string)requestTable.GetColumnValue(row, "IS_PRIMARYKEY")).Equals("YES", StringComparison.OrdinalIgnoreCase);
                // OldName and COLUMN_DEFAULT are cast without null checks, so a null default
                // simply leaves Default null.
                column.OldName = (string)requestTable.GetColumnValue(row, "OldName");
                column.Default = (string)requestTable.GetColumnValue(row, "COLUMN_DEFAULT");
                columns.Add(column);
            }
            return columns;
        }

        /// <summary>
        /// method for converting the column to model columns
        /// </summary>
        /// <param name="dataTable"></param>
        /// <returns></returns>
        private static List<BrideDex.Wrapper.MySql.Model.Column> ConvertColumns(DataTable dataTable)
        {
            List<BrideDex.Wrapper.MySql.Model.Column> columns = new List<BrideDex.Wrapper.MySql.Model.Column>();
            // Expects rows produced by Columns, because it reads the OldName column that method
            // adds; a DataTable lacking that column makes the row indexer throw ArgumentException.
            foreach (DataRow row in dataTable.Rows)
            {
                BrideDex.Wrapper.MySql.Model.Column column = new Wrapper.MySql.Model.Column();
                column.Name = (string)row["COLUMN_NAME"];
                column.Type = (string)row["DATA_TYPE"];

                var lengthValue = row["CHARACTER_MAXIMUM_LENGTH"];
                // Database NULLs arrive as DBNull.Value rather than null, hence both checks.
                // Convert accepts any numeric type, so the provider's exact integer type does not
                // matter, whereas a direct unboxing cast would need an exact match.
                if (!Convert.IsDBNull(lengthValue) && lengthValue != null)
                {
                    column.MaxLength = System.Convert.ToInt64(lengthValue);
                }

                var precision = row["NUMERIC_PRECISION"];
                if (!Convert.IsDBNull(precision) && precision != null)
                {
                    column.Precision = System.Convert.ToInt32(precision);
                }

                var scale = row["NUMERIC_SCALE"];
                if (!Convert.IsDBNull(scale) && scale != null)
                {
                    column.Scale = System.Convert.ToInt32(scale);
                }

                // Unlike the numeric and default values, these text columns are cast directly, so
                // a DBNull in IS_NULLABLE, EXTRA or IS_PRIMARYKEY throws InvalidCastException.
                column.IsNullable = ((string)row["IS_NULLABLE"]).Equals("YES", StringComparison.OrdinalIgnoreCase);
                column.AutoIncrement = ((string)row["EXTRA"]).Equals("auto_increment", StringComparison.OrdinalIgnoreCase);
                column.IsPrimaryKey = ((string)row["IS_PRIMARYKEY"]).Equals("YES", StringComparison.OrdinalIgnoreCase);
                column.OldName = (string)row["OldName"];
                // COLUMN_DEFAULT is DBNull for columns without a default, which leaves Default
                // unset instead of failing the string cast.
                var defaultValue = row["COLUMN_DEFAULT"];
                if (!Convert.IsDBNull(defaultValue) && defaultValue != null)
                {
                    column.Default = (string)defaultValue;
                }
                columns.Add(column);
            }
            return columns;
        }

        /// <summary>
        /// method for browsing the table
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tname"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public static BrideDex.Aura.Response.MatrixDataSet Browse(string token, string tname, string schema)
        {
            // Backticks inside the name are doubled so it stays one quoted identifier: my`tbl
            // becomes SELECT * FROM `my``tbl`. The name is not schema-qualified, because
            // Script.Execute switches to schema first when it is non-empty. A null tname formats
            // as an empty identifier.
            string qry = String.Format("SELECT * FROM `{0}`", tname == null ? null : tname.Replace("`", "``"));
            BrideDex.Aura.Response.MatrixDataSet table = Script.Execute(token, qry, "N", schema);
            // A failed query leaves the DataSet without tables and the error in Message, so the
            // rename is skipped instead of indexing an empty collection.
            if (table.Result.Tables.Count > 0)
            {
                table.Result.Tables[0].TableName = tname;
            }
            return table;
        }

        #endregion
    }
}
