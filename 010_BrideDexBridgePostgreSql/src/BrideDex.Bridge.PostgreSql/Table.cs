/*
 * Serves table metadata (names, indexes, constraints, columns, triggers, rules) and row browsing
 * for a session token. The metadata methods build a new wrapper Table through Connection.GetTable,
 * run the matching query and relabel its columns with AssignHeader. Browse instead composes a
 * SELECT from quoted identifiers and hands it to Script.Execute, so its errors arrive in the
 * returned message rather than as exceptions.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Aura.Response;
using BrideDex.Wrapper.PostgreSql;
using System;
using System.Data;

namespace BrideDex.Bridge.PostgreSql
{
    public class Table
    {
        public static DataTable Tables(string token, string database, string schema)
        {
            return Connection.GetTable(token).Tables(database, schema).AssignHeader(
                new string[] 
                {
                    "Name"
                }
            );
        }

        public static DataTable Indexes(string token, string database, string tname, string schema)
        {
            return Connection.GetTable(token).Indexes(database, tname, schema).AssignHeader(
                new string[] 
                {
                    "Name"
                }
            );
        }

        public static DataTable IndexColumns(string token, string database, string index, string tname)
        {
            return Connection.GetTable(token).IndexColumns(database, index, tname).AssignHeader(
                new string[] 
                {
                    "Column"
                }
            );
        }

        /// <summary>
        /// Constraint rows are labelled Name and Type. ConstraintColumns then takes one of those
        /// names plus the table name to list its columns and referenced targets.
        /// </summary>
        public static DataTable Constraints(string token, string database, string tname, string schema)
        {
            return Connection.GetTable(token).Constraints(database, tname, schema).AssignHeader(
                new string[] 
                {
                    "Name", "Type"
                }
            );
        }

        public static DataTable ConstraintColumns(string token, string database, string constraint, string tname)
        {
            return Connection.GetTable(token).ConstraintColumns(database, constraint, tname).AssignHeader(
                new string[] 
                {
                    "Name", "ReferencedTable", "ReferencedField"
                }
            );
        }

        public static DataTable Columns(string token, string database, string tname, string schema)
        {
            return Connection.GetTable(token).Columns(database, tname, schema).AssignHeader(
                new string[] 
                {
                    "Name", "Type", "MaxLenght", "Precision", "Scale", "IsNullable", "Default", "IsIdentity"
                }
            );
        }

        public static DataTable Triggers(string token, string database, string tname, string schema)
        {
            return Connection.GetTable(token).Triggers(database, tname, schema).AssignHeader(
                new string[] 
                {
                    "Name", "EventManipulation"
                }
            );
        }

        public static DataTable Rules(string token, string database, string tname, string schema)
        {
            return Connection.GetTable(token).Rules(database, tname, schema).AssignHeader(
                new string[] 
                {
                    "Name"
                }
            );
        }

        /// <summary>
        /// Passes database as the last argument of Script.Execute, which hands it to ChangeDatabase
        /// when it is non-empty, and "N" makes Execute fill a DataSet. If execution failed, the
        /// DataSet has no tables, so the rename is skipped and only the message carries the error.
        /// </summary>
        public static MatrixDataSet Browse(string token, string database, string tname, string schema)
        {
            string qry = string.Format("SELECT * FROM {0}.{1}", QuoteIdentifier(schema), QuoteIdentifier(tname));
            MatrixDataSet result = Script.Execute(token, qry, "N", database);

            if (result.Result.Tables.Count > 0)
            {
                result.Result.Tables[0].TableName = tname;
            }

            return result;
        }

        /// <summary>
        /// Wraps a name in double quotes and doubles every inner quote, so my"tab becomes "my""tab"
        /// and stays one identifier. A null name becomes an empty quoted name.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "\"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }
    }
}
