/*
 * Lists, scripts and describes the stored procedures of a database through SMO. The two list
 * methods share GetStoredProcedure, which splits procedures on IsSystemObject and returns {schema,
 * name} pairs. GetScript returns the procedure's Script output through Conversion.ToString.
 * GetProperties fills a StoredProcedureProperties with flags, one extended-property group,
 * parameters with output flags, and permissions mapped by Prmission.GetPermission. A null or empty
 * database name resolves to the inherited Database; any other name is looked up in
 * SMOConnection.Databases.
 */
using Smo = Microsoft.SqlServer.Management.Smo;
using BrideDex.Aura.Instruments;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using BrideDex.Wrapper.Sql.DataContract.Programmability;
using BrideDex.Wrapper.Sql.Utilities;
using System.Linq;
using BrideDex.Wrapper.Sql.DataContract;

namespace BrideDex.Wrapper.Sql
{
    public class StoredProcedure : DatabaseInfo
    {
        public StoredProcedure(SqlConnection connection, string database = null) : base(connection, database)
        {

        }
        /// <summary>
        /// Passes true, so only procedures SMO marks as system objects are returned.
        /// </summary>
        public string[][] GetSystemStoredProcedures(string database = null)
        {
            return GetStoredProcedure(database, true);
        }
        /// <summary>
        /// Relies on the false default, so only user procedures are returned.
        /// </summary>
        public string[][] GetUserStoredProcedures(string database = null)
        {
            return GetStoredProcedure(database);
        }

        /// <summary>
        /// Get Stored Procedure Script.
        /// </summary>
        /// <param name="spname">sql StoredProcedure Name.</param>
        /// <param name="schema">sql Schema Name. (By Default "dbo" schema is selected) </param>
        /// <param name="database">sql Database Name. (By Dafult "master" Database) </param>
        /// <returns></returns>
        public string GetScript(string spname, string schema = null, string database = null)
        {
            Smo.Database db = (String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database]);
            Microsoft.SqlServer.Management.Smo.StoredProcedure sp;
            // Without a schema the name-only indexer is used; with one, the lookup is by name and
            // schema.
            if (String.IsNullOrEmpty(schema))
            {
                sp = db.StoredProcedures[spname];
            }
            else
            {
                sp = db.StoredProcedures[spname, schema];
            }
            return Conversion.ToString(sp.Script());
        }
        /// <summary>
        /// Get Full SQL Procedure property. Select Function Name and Database.
        /// </summary>
        /// <param name="spName">Stored Procedure name.</param>
        /// <param name="schema">Schema Name. (By default "dbo" schema is selected.)</param>
        /// <param name="database">Database name. (By default "master" database is selected.)</param>
        /// <returns></returns>
        public StoredProcedureProperties GetProperties(string spName, string schema = null, string database = null)
        {
            List<DBExtendedProperties.ExtPropertiesCls> extPropertiesClses = new List<DBExtendedProperties.ExtPropertiesCls>();
            DBExtendedProperties properties = new DBExtendedProperties();
            // Loads every StoredProcedure property with the collection, since GetProperties reads
            // many of them.
            SMOConnection.SetDefaultInitFields(typeof(Microsoft.SqlServer.Management.Smo.StoredProcedure), true);
            Smo.Database db = (String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database]);

            Microsoft.SqlServer.Management.Smo.StoredProcedure sp = (String.IsNullOrEmpty(schema)) ? db.StoredProcedures[spName] : db.StoredProcedures[spName, schema];

            StoredProcedureProperties THF = new StoredProcedureProperties();
            THF.ExtendedProperties = new List<DBExtendedProperties>();
            THF.Parameters = new List<DataContract.Programmability.Parameter>();
            THF.Database = db.Name;
            THF.Server = SMOConnection.Name;
            THF.User = db.Owner;
            // None of these reads is wrapped in try/catch, unlike the function version, so any
            // exception from reading a property propagates out of this method.
            THF.ANSINulls = sp.AnsiNullsStatus;
            THF.Name = sp.Name;
            THF.CreateDate = sp.CreateDate;
            THF.Encrypted = sp.IsEncrypted;
            // ExecutionContext is an enum and is stored as its name text.
            THF.ExecuteAs = sp.ExecutionContext.ToString();
            THF.IsSystemObject = sp.IsSystemObject;
            THF.QuotedIdentifiers = sp.QuotedIdentifierStatus;
            THF.Recompile = sp.Recompile;
            THF.Replicated = sp.ForReplication;
            THF.Schema = sp.Schema;
            // One shared properties object collects every extended property pair; the Contains
            // check adds that object to the result only once.
            foreach (Smo.ExtendedProperty item in sp.ExtendedProperties)
            {
                properties.DatabaseName = db.Name;
                properties.Collation = db.Collation;
                extPropertiesClses.Add(new DBExtendedProperties.ExtPropertiesCls()
                {
                    Name = item.Name,
                    Value = item.Value.ToString()
                });
                properties.ExtProperties = extPropertiesClses;
                if (!THF.ExtendedProperties.Contains(properties))
                    THF.ExtendedProperties.Add(properties);
            }

            // With no extended properties, the group is still added with an empty list, so the
            // result always carries one group with the database name and collation.
            if (sp.ExtendedProperties.Count == 0)
            {
                properties.DatabaseName = db.Name;
                properties.Collation = db.Collation;
                properties.ExtProperties = extPropertiesClses;
                THF.ExtendedProperties.Add(properties);
            }

            foreach (StoredProcedureParameter parameter in sp.Parameters)
            {
                DataContract.Programmability.Parameter param = new DataContract.Programmability.Parameter();
                param.Name = parameter.Name;
                param.DataType = parameter.DataType.Name;
                param.DefaultValue = parameter.DefaultValue;
                // Records whether the parameter is declared OUTPUT, which the function and
                // aggregate parameter lists do not capture.
                param.OutputParameter = parameter.IsOutputParameter;
                THF.Parameters.Add(param);
            }


            THF.Permissions = sp.EnumObjectPermissions().Select(f => Prmission.GetPermission(f)).ToList();

            return THF;
        }


        string[][] GetStoredProcedure(string database, bool isSystemObject = false)
        {
            return GetStoredProcedure((String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database]), isSystemObject);
        }

        string[][] GetStoredProcedure(Smo.Database database, bool isSystemObject = false)
        {

            List<string[]> strings = new List<string[]>();
            // Prefetches only the three fields the filter loop reads.
            SMOConnection.SetDefaultInitFields(typeof(Microsoft.SqlServer.Management.Smo.StoredProcedure), new string[] { "IsSystemObject", "Schema", "Name" });
            foreach (Microsoft.SqlServer.Management.Smo.StoredProcedure sp in database.StoredProcedures)
            {
                // For example, GetSystemStoredProcedures passes true, so a procedure with
                // IsSystemObject false is skipped and one with true is added as {schema, name}.
                if (sp.IsSystemObject == isSystemObject)
                {
                    strings.Add(new string[] { sp.Schema, sp.Name });
                }
            }
            return strings.ToArray();

        }
    }
}
