/*
 * Lists a database's schemas as a DataTable from the Owner and Name pairs, returns one schema's
 * script, and describes a schema. The static members resolve the session token to a new wrapper on
 * each call, while GetSchemaProperties forwards to the schema field.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using BrideDex.Wrapper.Sql.DataContract.Database.Security.Schemas;
using System;
using System.Collections.Specialized;
using System.Data;

namespace BrideDex.Bridge.Sql
{
    public class Schema
    {
        Wrapper.Sql.Schema schema;

        public static DataTable GetSecuritySchemas(String token,String database)
        {
            Wrapper.Sql.Schema schemas = Connection.GetSchema(token);
            var schema = schemas.GetSecuritySchema(database);
            OrderedDictionary<string, string> output = new OrderedDictionary<string, string>();

            output.Add("Owner", "Owner");
            output.Add("Name", "Name");

            return schema.ToDataTable(output);
        }

        public SchemaProperties GetSchemaProperties(String database = null,String schemaname = null)
        {
            return schema.GetSchemaProperties(database,schemaname);
        }

        /// <summary>
        /// The schema name and the optional database go unchanged to GetSchemaScript.
        /// </summary>
        public static string GetScript(string token, string schema, string database = null)
        {
            Wrapper.Sql.Schema schemas = Connection.GetSchema(token);
            return schemas.GetSchemaScript(schema, database);
        }
    }
}
