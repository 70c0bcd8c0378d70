/*
 * Serves a database's user functions to callers holding a session token. It provides lists by kind
 * (aggregate, scalar-valued, table-valued), parameter tables and creation scripts. The list
 * methods each get a new wrapper through Connection.GetFunction and reshape the result with the
 * Schema and Function pairs. GetParamerters and GetScript choose the wrapper call from a
 * DatabaseObjects value, and only Functions and AggregateFunctions lead to a call. GetScript
 * parses that value from a string, ignoring case.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using BrideDex.Wrapper.Sql.DataContract.Programmability;
using System;
using System.Collections.Generic;
using System.Data;

namespace BrideDex.Bridge.Sql
{
    public class Function
    {
        Wrapper.Sql.Function function;

        /// <summary>
        /// The three list methods share one shape and differ only in the wrapper call; each maps
        /// its result through the same two ordered pairs.
        /// </summary>
        public static DataTable GetAggregateFunctions(String token, String database)
        {
            Wrapper.Sql.Function function = Connection.GetFunction(token);
            var functions = function.GetAggregateFunctions(database);
            var output = new Aura.Instruments.OrderedDictionary<String, String>();

            output.Add("Schema", "Schema");
            output.Add("Function", "Name");

            return functions.ToDataTable(output);
        }

        public static DataTable GetScalarValuedFunctions(String token, String database)
        {
            Wrapper.Sql.Function function = Connection.GetFunction(token);
            var functions = function.GetScalarValuedFunctions(database);
            var output = new Aura.Instruments.OrderedDictionary<String, String>();

            output.Add("Schema", "Schema");
            output.Add("Function", "Name");

            return functions.ToDataTable(output);
        }

        public static DataTable GetTableValuedFunctions(String token, String database)
        {
            Wrapper.Sql.Function function = Connection.GetFunction(token);
            var functions = function.GetTableValuedFunctions(database);
            var output = new Aura.Instruments.OrderedDictionary<String, String>();

            output.Add("Schema", "Schema");
            output.Add("Function", "Name");

            return functions.ToDataTable(output);
        }

        /// <summary>
        /// These public entry points fix the object kind before delegating, so callers never pass a
        /// DatabaseObjects value themselves.
        /// </summary>
        public static DataTable GetFunctionParameters(String token, String function, String schema, String database)
        {
            return GetParamerters(token, BrideDex.Wrapper.Sql.DatabaseObjects.Functions, function, schema, database);
        }

        public static DataTable GetAggregateFunctionParameters(String token, String function, String schema, String database)
        {
            return GetParamerters(token, BrideDex.Wrapper.Sql.DatabaseObjects.AggregateFunctions, function, schema, database);
        }

        public static DataTable GetParamerters(string token, BrideDex.Wrapper.Sql.DatabaseObjects otype, string functionname, string schema, string database)
        {
            // Starts as a new FunctioneProperties. A kind matching neither case leaves this
            // default in place, and its Parameters list is the one read below.
            FunctioneProperties output = new FunctioneProperties();
            switch (otype)
            {
                case BrideDex.Wrapper.Sql.DatabaseObjects.Functions:
                    // Each case resolves the token again, so the parameter lookup builds its own
                    // connection object rather than sharing one with the list calls.
                    output = Connection.GetFunction(token).GetProperties(functionname, schema, database);
                    break;
                case BrideDex.Wrapper.Sql.DatabaseObjects.AggregateFunctions:
                    output = Connection.GetFunction(token).GetAggregateProperties(functionname, schema, database);
                    break;
            }

            List<Parameter> parameters = output.Parameters;

            DataTable dt = new DataTable();
            // Columns added with only a name are of type string.
            dt.Columns.Add("Name");
            dt.Columns.Add("Type");
            dt.Columns.Add("Default");

            // Adds one row per parameter, in list order, holding Name, DataType and DefaultValue.
            // An empty list yields a table with its three columns and no rows.
            parameters.ForEach(p =>
            {
                dt.Rows.Add(p.Name, p.DataType, p.DefaultValue);
            });

            // Marks the added rows as Unchanged, so the returned table reports no pending changes
            // through RowState or GetChanges.
            dt.AcceptChanges();

            return dt;
        }

        public FunctioneProperties GetFunctionProperties(String fnname = null,String database = null)
        {
            return function.GetProperties(fnname, database);
        }

        public static string GetScript(string token,string objecttype, string objectname, string schema = null, string database = null)
        {
            // Enum.Parse with ignoreCase true accepts input such as "functions" or
            // "AGGREGATEFUNCTIONS". A name outside the enum throws ArgumentException before any
            // connection is built.
            var dbobject = (BrideDex.Wrapper.Sql.DatabaseObjects)Enum.Parse(typeof(BrideDex.Wrapper.Sql.DatabaseObjects), objecttype, true);
            var function= Connection.GetFunction(token);
            // Stays empty for any parsed kind other than the two cases, so such a call returns ""
            // instead of failing.
            var script = string.Empty;

            switch (dbobject)
            {
                case BrideDex.Wrapper.Sql.DatabaseObjects.Functions:
                    script = function.GetFunctionScript(objectname, schema, database);
                    break;

                case BrideDex.Wrapper.Sql.DatabaseObjects.AggregateFunctions:
                    script = function.GetAggregateFunctionScript(objectname, schema, database);
                    break;
            }

            return script;
        }
    }
}
