/*
 * Exposes table-level Oracle metadata, table creation and alteration, and a row browser, all keyed
 * by a connection token. The metadata methods resolve the token with Connection.GetTable and label
 * the wrapper result with AssignHeader. CreateTable and AlterTable turn column definitions into
 * wrapper Column models through two ConvertColumns overloads: one reads a JSON request table, and
 * the other reads the live table returned by Columns. Browse builds a SELECT from the owner and
 * table names after SanitizeIdentifier and runs it through Script.Execute.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BrideDex.Aura.Instruments;
using BrideDex.Aura.Enumeration;
using BrideDex.Aura.Response;
using BrideDex.Wrapper.Oracle.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrideDex.Bridge.Oracle
{
    public class Table
    {
        /// <summary>
        /// Besides carrying the eight labels, the rows must keep the columns COLUMN_NAME,
        /// DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, NULLABLE, ISPRIMARYKEY and
        /// DATA_DEFAULT, because the DataTable overload of ConvertColumns reads them by those
        /// names.
        /// </summary>
        public static System.Data.DataTable Columns(string token, string tname, string owner)
        {
            System.Data.DataTable dt = Connection.GetTable(token: token).Columns(tname: tname, owner: owner).AssignHeader(fieldNames:
                           new[]
                           {
                               "Name",
                               "Type",
                               "Length",
                               "Precision",
                               "Scale",
                               "IsNullable",
                               "Default",
                               "IsPrimaryKey"
                           });

            // OldName starts as a copy of COLUMN_NAME on every row. ConvertColumns later reads it
            // into Column.OldName, so a row whose COLUMN_NAME a client edits still carries the
            // name it had in the database.
            dt.Columns.AddExtendedColumn(columnName: "OldName", columnType: "S");
            foreach (DataRow row in dt.Rows)
            {
                row["OldName"] = row["COLUMN_NAME"];
            }

            return dt;
        }

        /// <summary>
        /// The constraint is looked up by table name and constraint name only; no owner is passed.
        /// </summary>
        public static System.Data.DataTable ConstraintColumns(string token, string tname, string constraint)
        {
            return Connection.GetTable(token: token).ConstraintColumns(tname: tname, constraint: constraint).AssignHeader(fieldNames:
                           new[]
                           {
                               "Name",
                               "Position",
                               "Table",
                               "Ref.Constraint"
                           });
        }

        public static System.Data.DataTable Constraints(string token, string tname, string owner)
        {
            return Connection.GetTable(token: token).Constraints(tname: tname, owner: owner).AssignHeader(fieldNames:
                           new[]
                           {
                               "Name",
                               "Owner",
                               "Type",
                               "Table",
                               "Ref.Owner",
                               "Ref.Constraint"
                           });
        }

        /// <summary>
        /// Returns the wrapper's list as is, with no header step.
        /// </summary>
        public static System.Collections.Generic.List<object> DataTypes(string token)
        {
            return Connection.GetTable(token: token).DataTypes();
        }

        /// <summary>
        /// Same query shape and labels as Database.IndexColumns.
        /// </summary>
        public static System.Data.DataTable IndexColumns(string token, string index, string owner)
        {
            return Connection.GetTable(token: token).IndexColumns(index: index, owner: owner).AssignHeader(fieldNames:
                          new[]
                          {
                              "Name",
                              "Position",
                              "Descend"
                          });
        }

        public static System.Data.DataTable Indexes(string token, string tname, string owner)
        {
            return Connection.GetTable(token: token).Indexes(tname: tname, owner: owner).AssignHeader(fieldNames:
                          new[]
                          {
                              "Name",
                              "Type",
                              "Unique",
                              "Owner",
                              "Table Space"
                          });
        }

        public static System.Data.DataTable Tables(string token, string owner)
        {
            return Connection.GetTable(token: token).Tables(owner: owner).AssignHeader(fieldNames:
                          new[]
                          {
                              "Name",
                              "Table Space",
                              "Rows",
                              "Status"
                          });
        }

        public static System.Data.DataTable Triggers(string token, string tname, string owner)
        {
            return Connection.GetTable(token: token).Triggers(tname: tname, owner: owner).AssignHeader(fieldNames:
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

        /// <summary>
        /// columnContainer is turned back into JSON text and deserialised as an
        /// Aura.Response.Table, whose rows use the same column names as the output of Columns. The
        /// wrapper's result string is returned unchanged.
        /// </summary>
        public static string CreateTable(string token, string tname, string schema, JContainer columnContainer)
        {
            List<BrideDex.Wrapper.Oracle.Model.Column> columns = ConvertColumns(requestTable: JsonConvert.DeserializeObject<Aura.Response.Table>(value: columnContainer.ToString()));
            return Connection.GetTable(token: token).CreateTable(tname: tname, schema: schema, columns: columns);
        }

        /// <summary>
        /// The old definition is re-read from the database at call time through Columns, with
        /// schema used as the owner. Each old column's OldName therefore equals its current name.
        /// Both lists are then passed to the wrapper.
        /// </summary>
        public static string AlterTable(string token, string tname, string schema, JContainer columnContainer)
        {
            List<BrideDex.Wrapper.Oracle.Model.Column> new_columns = ConvertColumns(requestTable: JsonConvert.DeserializeObject<Aura.Response.Table>(value: columnContainer.ToString()));
            List<BrideDex.Wrapper.Oracle.Model.Column> old_columns = ConvertColumns(dataTable: Columns(token: token, tname: tname, owner: schema));
            return Connection.GetTable(token: token).AlterTable(tname: tname, schema: schema, oldColumns: old_columns, newColumns: new_columns);
        }

        /// <summary>
        /// Length, precision and scale are set only when the request value is not null. Convert
        /// accepts numbers or numeric strings, so "20" becomes 20, while a non-numeric string
        /// throws.
        /// </summary>
        private static List<BrideDex.Wrapper.Oracle.Model.Column> ConvertColumns(BrideDex.Aura.Response.Table requestTable)
        {
            List<BrideDex.Wrapper.Oracle.Model.Column> response = new List<BrideDex.Wrapper.Oracle.Model.Column>();
            foreach (Row row in requestTable.Rows)
            {
                BrideDex.Wrapper.Oracle.Model.Column column = new BrideDex.Wrapper.Oracle.Model.Column();
                column.Name = (string)requestTable.GetColumnValue(row: row, columnName: "COLUMN_NAME");
                column.Type = (string)requestTable.GetColumnValue(row: row, columnName: "DATA_TYPE");

                object max_length = requestTable.GetColumnValue(row: row, columnName: "DATA_LENGTH");
                if (max_length != null)
                {
                    column.MaxLength = Convert.ToInt64(max_length);
                }

                object precision = requestTable.GetColumnValue(row: row, columnName: "DATA_PRECISION");
                if (precision != null)
                {
                    column.Precision = Convert.ToInt32(precision);
                }

                object scale = requestTable.GetColumnValue(row: row, columnName: "DATA_SCALE");
                if (scale != null)
                {
                    column.Scale = Convert.ToInt32(scale);
                }

                // NULLABLE and ISPRIMARYKEY count as true only for "Y" in any letter case, so "y"
                // is true and "N" or "" is false. Both values must be present as strings, because
                // the cast and the Equals call need a non-null value.
                column.IsNullable = ((string)requestTable.GetColumnValue(row: row, columnName: "NULLABLE")).Equals(value: "Y", comparisonType: StringComparison.OrdinalIgnoreCase);
                column.IsPrimaryKey = ((string)requestTable.GetColumnValue(row: row, columnName: "ISPRIMARYKEY")).Equals(value: "Y", comparisonType: StringComparison.OrdinalIgnoreCase);
                column.OldName = (string)requestTable.GetColumnValue(row: row, columnName: "OldName");
                column.Default = (string)requestTable.GetColumnValue(row: row, columnName: "DATA_DEFAULT");
                response.Add(item: column);
            }

            return response;
        }

        /// <summary>
        /// Reads rows produced by Columns. The numeric fields and DATA_DEFAULT are skipped when
        /// they are DBNull or null, which leaves those properties unset.
        /// </summary>
        private static List<BrideDex.Wrapper.Oracle.Model.Column> ConvertColumns(System.Data.DataTable dataTable)
        {
            List<BrideDex.Wrapper.Oracle.Model.Column> response = new List<BrideDex.Wrapper.Oracle.Model.Column>();
            foreach (DataRow row in dataTable.Rows)
            {
                BrideDex.Wrapper.Oracle.Model.Column column = new BrideDex.Wrapper.Oracle.Model.Column();
                column.Name = (string)row["COLUMN_NAME"];
                column.Type = (string)row["DATA_TYPE"];

                object max_length = row["DATA_LENGTH"];
                if (!Convert.IsDBNull(value: max_length) && max_length != null)
                {
                    column.MaxLength = Convert.ToInt64(value: max_length);
                }

                object precision = row["DATA_PRECISION"];
                if (!Convert.IsDBNull(value: precision) && precision != null)
                {
                    column.Precision = Convert.ToInt32(value: precision);
                }

                object scale = row["DATA_SCALE"];
                if (!Convert.IsDBNull(value: scale) && scale != null)
                {
                    column.Scale = Convert.ToInt32(value: scale);
                }

                // Unlike the numeric fields, these values are cast directly, so a DBNull in
                // NULLABLE, ISPRIMARYKEY or OldName throws.
                column.IsNullable = ((string)row["NULLABLE"]).Equals(value: "Y", comparisonType: StringComparison.OrdinalIgnoreCase);
                column.IsPrimaryKey = ((string)row["ISPRIMARYKEY"]).Equals(value: "Y", comparisonType: StringComparison.OrdinalIgnoreCase);
                column.OldName = (string)row["OldName"];

                object column_default = row["DATA_DEFAULT"];
                if (!Convert.IsDBNull(column_default) && column_default != null)
                {
                    column.Default = (string)column_default;
                }

                response.Add(item: column);
            }

            return response;
        }

        /// <summary>
        /// For owner HR and tname EMP the query is SELECT * FROM "HR"."EMP". The quotes make Oracle
        /// match the names exactly, including case. Errors come back in the MatrixDataSet Message,
        /// and the first result table, if there is one, is renamed to tname.
        /// </summary>
        public static MatrixDataSet Browse(string token, string tname, string owner)
        {
            string query = String.Format("SELECT * FROM \"{0}\".\"{1}\"", SanitizeIdentifier(owner), SanitizeIdentifier(tname));
            BrideDex.Aura.Response.MatrixDataSet matrixDataSet = Script.Execute(token: token, qry: query, nonquery: "N", schema: owner);
            if (matrixDataSet.Result.Tables.Count > 0)
            {
                matrixDataSet.Result.Tables[0].TableName = tname;
            }

            return matrixDataSet;
        }

        /// <summary>
        /// Drops every double quote and semicolon and turns null into an empty string, so a"b;c
        /// becomes abc. Without the quote removal, a name could close the quoted identifier in
        /// Browse early.
        /// </summary>
        private static string SanitizeIdentifier(string name)
        {
            return (name ?? string.Empty).Replace("\"", string.Empty).Replace(";", string.Empty);
        }
    }
}
