/*
 * Lists table-level DB2 catalog data for a session token and lets callers browse a table's rows.
 * Catalog methods resolve the token through Connection.GetTable and label the wrapper's result
 * with AssignHeader. Tables, Aliases and NickNames share one Tables query and differ only by the
 * kind code "T", "A" or "N". Browse builds its own SELECT and runs it through Script.Execute, so
 * its errors come back in Message rather than as exceptions.
 */
using System.Data;
using BrideDex.Aura.Instruments;
using BrideDex.Aura.Response;
using System;

namespace BrideDex.Bridge.DB2
{
    public class Table
    {
        public static DataTable Tables(string token, string schema)
        {
            // Kind code "T"; uses the same headers as Aliases and NickNames.
            return Connection.GetTable(token).Tables(schema, "T").
                AssignHeader("Name", "TableSpace", "Remarks", "IndexTableSpace", "LongTableSpace", "Card");
        }

        public static DataTable Aliases(string token, string schema)
        {
            return Connection.GetTable(token).Tables(schema, "A").
                AssignHeader("Name", "TableSpace", "Remarks", "IndexTableSpace", "LongTableSpace", "Card");
        }

        public static DataTable NickNames(string token, string schema)
        {
            return Connection.GetTable(token).Tables(schema, "N").
                AssignHeader("Name", "TableSpace", "Remarks", "IndexTableSpace", "LongTableSpace", "Card");
        }

        public static DataTable Indexes(string token, string tname, string schema)
        {
            return Connection.GetTable(token).Indexes(tname, schema).
                AssignHeader("Name", "Schema", "Unique", "Type", "Remarks");
        }

        public static DataTable IndexColumns(string token, string index, string schema)
        {
            return Connection.GetTable(token).IndexColumns(index, schema).
                AssignHeader("Name", "ColumnSequence", "Order");
        }

        public static DataTable Constraints(string token, string tname, string schema)
        {
            return Connection.GetTable(token).Constraints(tname, schema).
                AssignHeader("Name", "Type", "CreateTime");
        }

        public static DataTable ConstraintColumns(string token, string constraint, string tname, string schema)
        {
            return Connection.GetTable(token).ConstraintColumns(constraint, tname, schema).
                AssignHeader("Name", "Usage");
        }

        public static DataTable Columns(string token, string tname, string schema)
        {
            return Connection.GetTable(token).Columns(tname, schema).
                AssignHeader("Name", "Type", "Length", "Scale", "Default", "Nulls", "Identity", "KeySequence");
        }

        public static DataTable Triggers(string token, string tname, string schema)
        {
            return Connection.GetTable(token).Triggers(tname, schema).
                AssignHeader("Name", "Schema", "TriggerEvent");
        }

        public static MatrixDataSet Browse(string token, string tname, string schema)
        {
            // Both names become delimited identifiers, so they must match case exactly. Embedded
            // double quotes are doubled and null becomes empty; for example, schema APP and table
            // ORDERS give SELECT * FROM "APP"."ORDERS".
            string qry = string.Format("SELECT * FROM \"{0}\".\"{1}\"",
                (schema ?? string.Empty).Replace("\"", "\"\""), (tname ?? string.Empty).Replace("\"", "\"\""));
            MatrixDataSet data = Script.Execute(token, qry, "N", schema);
            // On failure Result is an empty DataSet, so the first table is renamed to tname only
            // when the query returned one.
            if (data.Result.Tables.Count > 0)
            {
                data.Result.Tables[0].TableName = tname;
            }
            return data;
        }
    }
}
