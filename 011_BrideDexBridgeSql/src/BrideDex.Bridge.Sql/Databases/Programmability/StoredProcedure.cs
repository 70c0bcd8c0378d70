/*
 * Exposes a database's stored procedures to callers holding a session token: the user procedure
 * list, one procedure's script, and its parameters as a DataTable. The static members build a new
 * wrapper through Connection.GetStoredProcedure on each call, while the instance members forward
 * to the storedproc field.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using BrideDex.Wrapper.Sql.DataContract.Programmability;
using System;
using System.Data;

namespace BrideDex.Bridge.Sql
{
    public class StoredProcedure
    {
        Wrapper.Sql.StoredProcedure storedproc;

        public String[][] GetSystemProcedure(String database = null)
        {
            return storedproc.GetSystemStoredProcedures(database);
        }

        public static string GetScript(string token, string spname, string schema, string database = null)
        {
            var procs = Connection.GetStoredProcedure(token);
            return procs.GetScript(spname, schema, database);
        }

        public static DataTable GetUserStoredProcedure(string token, string database)
        {
            var procs = Connection.GetStoredProcedure(token);
            var sps = procs.GetUserStoredProcedures(database);
            var output = new Aura.Instruments.OrderedDictionary<String, String>();

            // The list is reshaped with the Schema and StoredProcedure pairs, in that order.
            output.Add("Schema", "Schema");
            output.Add("StoredProcedure", "Name");

            return sps.ToDataTable(output);
        }

        public static DataTable GetParameters(string token,string procedurename,string schema,string database)
        {
            var storedProcedure = Connection.GetStoredProcedure(token);
            var prop = storedProcedure.GetProperties(procedurename,schema, database);
            var parameters = prop.Parameters;

            // Adds one row per parameter, in list order, across four string columns. Output holds
            // p.OutputParameter after it passes through Conversion.ToSN.
            DataTable dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Type");
            dt.Columns.Add("Output");
            dt.Columns.Add("Default");

            parameters.ForEach(p =>
            {
                dt.Rows.Add(p.Name, p.DataType, Conversion.ToSN(p.OutputParameter), p.DefaultValue);
            });

            // AcceptChanges is not called here, unlike in Function.GetParamerters, so the rows are
            // returned in the Added state.
            return dt;
        }

        public StoredProcedureProperties GetStoredproceduresProperties(String spname, String schema = null, String database = null)
        {
           return storedproc.GetProperties(spname, schema, database);
        }
    }
}
