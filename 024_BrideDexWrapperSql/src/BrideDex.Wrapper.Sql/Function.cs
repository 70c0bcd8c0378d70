/*
 * Lists, scripts and describes the user-defined functions and user-defined aggregates of a
 * database through SMO. The list methods return {schema, name} pairs, and the script methods pass
 * the SMO Script output through Conversion.ToString. The property methods build a
 * FunctioneProperties holding server, database, owner, flags, one extended-property group,
 * parameters and permissions mapped by Prmission.GetPermission. Every method resolves its database
 * the same way: a null or empty name means the inherited Database, and any other name is looked up
 * in SMOConnection.Databases. A null or empty schema makes the object lookup use the name alone;
 * otherwise the lookup uses name and schema.
 */
using Smo = Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql.DataContract;
using BrideDex.Wrapper.Sql.DataContract.Programmability;
using BrideDex.Wrapper.Sql.Utilities;

namespace BrideDex.Wrapper.Sql
{
    public class Function : DatabaseInfo
    {
        public Function(SqlConnection connection, string database = null) : base(connection, database)
        {

        }
        /// <summary>
        /// The table-valued list includes both multi-statement table functions and inline
        /// functions, as GetFunction decides.
        /// </summary>
        public string[][] GetTableValuedFunctions(string database = null)
        {
            return GetFunction(database, UserDefinedFunctionType.Table);
        }
        /// <summary>
        /// Returns only non-system functions whose FunctionType is exactly Scalar.
        /// </summary>
        public string[][] GetScalarValuedFunctions(string database = null)
        {
            return GetFunction(database, UserDefinedFunctionType.Scalar);
        }

        /// <summary>
        /// Get sql Function Script. Select Function name and schema.
        /// </summary>
        /// <param name="funname">select sql Function Name.</param>
        /// <param name="schema">sql Function sql Schema Name. </param>
        /// <param name="database">Database Name. (By Default "master" sql Database is selected) </param>
        /// <returns></returns>
        public string GetAggregateFunctionScript(string funname, string schema = null, string database = null)
        {
            Smo.Database db;
            if (String.IsNullOrEmpty(database))
            {
                db = Database;
            }
            else
            {
                db = SMOConnection.Databases[database];
            }


            // Script() yields a StringCollection of script batches, which Conversion.ToString
            // turns into the returned string.
            return Conversion.ToString((String.IsNullOrEmpty(schema)) ? db.UserDefinedAggregates[funname].Script() : db.UserDefinedAggregates[funname, schema].Script());
        }


        /// <summary>
        /// Get sql Aggregate Functions available in selected database.
        /// </summary>
        /// <param name="database">sql Database Name. By Default "master" sql database is selected.</param>
        /// <returns></returns>
        public string[][] GetAggregateFunctions(string database = null)
        {
            List<string[]> strings = new List<string[]>();
            Smo.Database db;
            if (String.IsNullOrEmpty(database))
            {
                db = Database;
            }
            else
            {
                db = SMOConnection.Databases[database];
            }

            // Only Schema and Name are prefetched for aggregates, the two fields the loop reads.
            SMOConnection.SetDefaultInitFields(typeof(UserDefinedAggregate), new string[] { "Schema", "Name" });
            foreach (UserDefinedAggregate udf in db.UserDefinedAggregates)
            {
                strings.Add(new string[] { udf.Schema, udf.Name });
            }
            return strings.ToArray();
        }




        /// <summary>
        /// Get Full SQL Aggregate Function properties. Function properties of Database. Select Function Name.
        /// </summary>
        /// <param name="fnName">Function name.</param>
        /// <param name="schema">Schema Name. (By default "dbo" schema is selected.)</param>
        /// <param name="database">Database name. (By default "master" database is selected.)</param>
        /// <returns></returns>
        public FunctioneProperties GetAggregateProperties(string fnName, string schema = null, string database = null)
        {
            // properties and extPropertiesClses are single instances shared by every loop
            // iteration below: each extended property appends a name/value pair to the same list,
            // which hangs off the same properties object.
            DBExtendedProperties properties = new DBExtendedProperties();
            List<DBExtendedProperties.ExtPropertiesCls> extPropertiesClses = new List<DBExtendedProperties.ExtPropertiesCls>();
            // Loads every UserDefinedAggregate property with the collection, so the reads below
            // are served from the prefetched data.
            SMOConnection.SetDefaultInitFields(typeof(UserDefinedAggregate), true);
            Smo.Database db = (String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database]);

            UserDefinedAggregate userDefinedAggregate = (String.IsNullOrEmpty(schema)) ? db.UserDefinedAggregates[fnName] : db.UserDefinedAggregates[fnName, schema];

            FunctioneProperties THF = new FunctioneProperties();
            THF.ExtendedProperties = new List<DBExtendedProperties>();
            THF.Parameters = new List<DataContract.Programmability.Parameter>();
            THF.Database = db.Name;
            THF.Server = SMOConnection.Name;
            THF.User = db.Owner;
            THF.CreateDate = userDefinedAggregate.CreateDate;
            THF.Schema = userDefinedAggregate.Schema;

            // For example, two extended properties give one DBExtendedProperties entry whose
            // ExtProperties holds both pairs; the Contains check keeps the second iteration from
            // adding that same object again.
            foreach (Smo.ExtendedProperty item in userDefinedAggregate.ExtendedProperties)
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
            // With no extended properties the loop never runs, so this adds the group with an
            // empty list; either way the result holds a single group carrying the database name
            // and collation.
            if (userDefinedAggregate.ExtendedProperties.Count == 0)
            {
                properties.DatabaseName = db.Name;
                properties.Collation = db.Collation;
                properties.ExtProperties = extPropertiesClses;
                THF.ExtendedProperties.Add(properties);
            }

            // Aggregate parameters carry only the name and data type name; no default value is
            // read for them.
            foreach (UserDefinedAggregateParameter parameter in userDefinedAggregate.Parameters)
            {
                DataContract.Programmability.Parameter param = new DataContract.Programmability.Parameter();
                param.Name = parameter.Name;
                param.DataType = parameter.DataType.Name;
                THF.Parameters.Add(param);
            }


            // Enumerates the object-level permissions granted on the aggregate and maps each
            // through Prmission.GetPermission into the result list.
            THF.Permissions = userDefinedAggregate.EnumObjectPermissions().Select(f => Prmission.GetPermission(f)).ToList();


            return THF;

        }


        /// <summary>
        /// Get a Full SQL Function properties. Function properties of Database. Select Function Name.
        /// </summary>
        /// <param name="database">Database name. (By default "master" database is selected.)</param>
        /// <param name="fnName">Function name.</param>
        /// <param name="schema">Schema Name. (By default "dbo" schema is selected.)</param>
        /// <returns></returns>
        public FunctioneProperties GetProperties(string fnName, string schema = null, string database = null)
        {
            DBExtendedProperties properties = new DBExtendedProperties();
            List<DBExtendedProperties.ExtPropertiesCls> extendedProperties = new List<DBExtendedProperties.ExtPropertiesCls>();
            // Passing true loads every UserDefinedFunction property with the collection, which the
            // many property reads below rely on.
            SMOConnection.SetDefaultInitFields(typeof(UserDefinedFunction), true);
            Smo.Database db = (String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database]);

            UserDefinedFunction userDefinedFunction = (String.IsNullOrEmpty(schema)) ? db.UserDefinedFunctions[fnName] : db.UserDefinedFunctions[fnName, schema];

            FunctioneProperties THF = new FunctioneProperties();
            THF.ExtendedProperties = new List<DBExtendedProperties>();
            THF.Parameters = new List<DataContract.Programmability.Parameter>();
            THF.Database = db.Name;
            THF.Server = SMOConnection.Name;
            THF.User = db.Owner;
            // Any exception while reading this is discarded, ANSINulls keeps its default value,
            // and the method carries on.
            try
            {
                THF.ANSINulls = userDefinedFunction.AnsiNullsStatus;
            }
            catch
            {
            }
            THF.CreateDate = userDefinedFunction.CreateDate;
            THF.Encrypted = userDefinedFunction.IsEncrypted;
            // These three reads share one catch, so if IsSchemaBound throws, ExecuteAs and
            // QuotedIdentifiers are left at their defaults as well, even when they could have been
            // read.
            try
            {
                THF.SchemaBound = userDefinedFunction.IsSchemaBound;
                THF.ExecuteAs = userDefinedFunction.ExecutionContextPrincipal;
                THF.QuotedIdentifiers = userDefinedFunction.QuotedIdentifierStatus;
            }
            catch
            {
            }

            THF.IsSystemObject = userDefinedFunction.IsSystemObject;
            // The FunctionType enum is stored as its name, such as Scalar, Table or Inline.
            THF.FunctionType = userDefinedFunction.FunctionType.ToString();
            THF.Schema = userDefinedFunction.Schema;

            // The same shared-group pattern as for aggregates applies: one DBExtendedProperties
            // object collects every name/value pair and is added once.
            foreach (Smo.ExtendedProperty item in userDefinedFunction.ExtendedProperties)
            {
                properties.DatabaseName = db.Name;
                properties.Collation = db.Collation;
                extendedProperties.Add(new DBExtendedProperties.ExtPropertiesCls()
                {
                    Name = item.Name,
                    Value = item.Value.ToString()
                });
                properties.ExtProperties = extendedProperties;
                if (!THF.ExtendedProperties.Contains(properties))
                    THF.ExtendedProperties.Add(properties);
            }
            if (userDefinedFunction.ExtendedProperties.Count == 0)
            {
                properties.DatabaseName = db.Name;
                properties.Collation = db.Collation;
                
                properties.ExtProperties = extendedProperties;
                THF.ExtendedProperties.Add(properties);
            }
            
            foreach (UserDefinedFunctionParameter parameter in userDefinedFunction.Parameters)
            {
                DataContract.Programmability.Parameter param = new DataContract.Programmability.Parameter();
                param.Name = parameter.Name;
                param.DataType = parameter.DataType.Name;
                // Unlike aggregate parameters, function parameters also carry their DefaultValue.
                param.DefaultValue = parameter.DefaultValue;
                THF.Parameters.Add(param);
            }


            THF.Permissions = userDefinedFunction.EnumObjectPermissions().Select(f => Prmission.GetPermission(f)).ToList();


            return THF;

        }

        /// <summary>
        /// Get sql Function Script. Select Function name and schema.
        /// </summary>
        /// <param name="funname">select sql Function Name.</param>
        /// <param name="schema">sql Function sql Schema Name. </param>
        /// <param name="database">Database Name. (By Default "master" sql Database is selected) </param>
        /// <returns></returns>
        public string GetFunctionScript(string funname, string schema = null, string database = null)
        {
            Smo.Database db;
            if (String.IsNullOrEmpty(database))
            {
                db = Database;
            }
            else
            {
                db = SMOConnection.Databases[database];
            }


            return Conversion.ToString((String.IsNullOrEmpty(schema)) ? db.UserDefinedFunctions[funname].Script() : db.UserDefinedFunctions[funname, schema].Script());
        }


        /// <summary>
        /// Get sql Scalar and Tabled Fucntions available in selected database.
        /// </summary>
        /// <param name="database">sql Database Name. By Default "master" sql database is selected.</param>
        /// <param name="functionType">sql Function Type.</param>
        /// <returns></returns>
        string[][] GetFunction(string database, UserDefinedFunctionType functionType)
        {



            SMOConnection.SetDefaultInitFields(typeof(UserDefinedFunction), new string[] { "IsSystemObject", "FunctionType" });
            List<string[]> function = new List<string[]>();
            Smo.Database db;
            if (String.IsNullOrEmpty(database))
            {
                db = Database;
            }
            else
            {
                db = SMOConnection.Databases[database];
            }


            // Prefetches exactly the four fields read in the loop, so SMO fills them in the
            // collection query instead of querying once per function.
            SMOConnection.SetDefaultInitFields(typeof(UserDefinedFunction), new string[] { "IsSystemObject", "Schema", "Name", "FunctionType" });
            foreach (UserDefinedFunction udf in db.UserDefinedFunctions)
            {
                // System functions are skipped whatever type was requested.
                if (!udf.IsSystemObject)
                {
                    // A Table request also accepts Inline functions: an inline dbo.fnA and a
                    // multi-statement dbo.fnB both appear under GetTableValuedFunctions. Any other
                    // request matches its own type only, so Scalar returns scalar functions alone.
                    if (functionType == UserDefinedFunctionType.Table)
                    {
                        if (udf.FunctionType == UserDefinedFunctionType.Table || udf.FunctionType == UserDefinedFunctionType.Inline)
                        {
                            function.Add(new string[] { udf.Schema, udf.Name });
                        }
                    }
                    else if (udf.FunctionType == functionType)
                    {
                        function.Add(new string[] { udf.Schema, udf.Name });
                    }
                }

            }

            return function.ToArray();

        }
    }
}
