/*
 * Reads and changes role-related metadata of a SQL Server database through SMO, using the
 * SMOConnection server object. GetSecurablePermitted walks the object permissions granted to a
 * database role and turns each object class into a display type label. The application-role
 * methods read a role's name, default schema and schema ownership, reassign ownership of chosen
 * schemas, and read or set extended properties. GetApplicationProperties and the three-argument
 * GetApplicationSchemas both build on the two-argument GetApplicationSchemas. That overload marks
 * each schema as owned or not by comparing its Owner to the role name. Results are returned as
 * lists, DataTables or data-contract objects.
 */
using Smo = Microsoft.SqlServer.Management.Smo;
using BrideDex.Wrapper.Sql.DataContract;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Permissions;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// to do operations with databases relates to roles
    /// </summary>
    public partial class Role : DatabaseInfo
    {
        /// <summary>
        /// get the roles and securables permited for the roles
        /// </summary>
        public List<Securables_Secuarble> GetSecurablePermitted(string database, string rolename)
        {
            DataTable Rolstbl = new DataTable();
            // Tracks object names already seen, so each name gives one entry even when the role
            // holds several permissions on the same object. The key is the name only, so
            // same-named objects in different schemas collapse to the first one enumerated.
            Dictionary<string, int> dic = new Dictionary<string, int>();
            // Scratch instance that is reused across iterations; its values are copied into a new
            // Securables_Secuarble at each Add, so list entries never share one object.
            Securables_Secuarble secbl = new Securables_Secuarble();
            List<Securables_Secuarble> secbllist = new List<Securables_Secuarble>();
            // The database name is checked before the collection lookup, so an empty name fails
            // with a clear message instead of a failed lookup.
            if (string.IsNullOrEmpty(database))
            {
                throw new ArgumentNullException("Database Name Is Null,Select Any Database Name");
            }
            // The lookup yields null for an unknown name, which sends control to the exception in
            // the else branch below.
            Smo.Database dbt = SMOConnection.Databases[database];
            if (dbt != null)
            {
                if (string.IsNullOrEmpty(rolename))
                {
                    throw new ArgumentNullException("Role Name Is Null,Select any Role Name");
                }
                // Only the database-role collection is searched. A name found only among
                // application roles, or not found at all, returns an empty list without an error.
                if (dbt.Roles[rolename] != null)
                {
                    Smo.Broker.ServiceBroker Queues = dbt.ServiceBroker;        


                    // Enumerates the object-level permissions granted to this grantee across the
                    // database; one object can appear once per permission, which is why the
                    // dictionary above filters repeats.
                    foreach (ObjectPermissionInfo per in dbt.EnumObjectPermissions(rolename))
                    {
                        if (!dic.ContainsKey(per.ObjectName))
                        {
                            dic.Add(per.ObjectName, 0);
                            secbl.Name = per.ObjectName;
                            string secnm = per.ObjectName;
                            secbl.Scheme = per.ObjectSchema;
                            
                            // Objects and columns get their label from GetDatabaseRoleTypeName,
                            // which receives the object name. Every other class is matched by
                            // comparing enum member names as strings, so a branch only fires where
                            // ObjectClass and DatabaseObjectTypes share the same member name.
                            if (per.ObjectClass.Equals(ObjectClass.ObjectOrColumn))
                            {
                                secbl.Type = GetDatabaseRoleTypeName(database, rolename, secnm);
                            }
                            else if (per.ObjectClass.ToString() == DatabaseObjectTypes.DatabaseRole.ToString())
                            {
                                secbl.Type = dbgridDatabaseRole;
                            }
                            else if (per.ObjectClass.ToString() == DatabaseObjectTypes.ApplicationRole.ToString())
                            {
                                secbl.Type = dbgridApplicationRole;
                            }
                            else if (per.ObjectClass.ToString() == DatabaseObjectTypes.SqlAssembly.ToString())
                            {
                                secbl.Type = dbAssembly;
                            }
                            else if (per.ObjectClass.ToString() == DatabaseObjectTypes.AsymmetricKey.ToString())
                            {
                                secbl.Type = dbgridAssymetricKey;
                            }
                            else if (per.ObjectClass.ToString() == DatabaseObjectTypes.FullTextCatalog.ToString())
                            {
                                secbl.Type = dbgridfulltextcatalog;
                            }
                            else if (per.ObjectClass.ToString() == DatabaseObjectTypes.SymmetricKey.ToString())
                            {
                                secbl.Type = dbgridSymmetricKeys;
                            }
                            else if (per.ObjectClass.ToString() == DatabaseObjectTypes.UserDefinedFunction.ToString())
                            {
                                // Looked up by name and schema to tell inline, scalar and
                                // table-valued functions apart, since the permission entry does
                                // not carry that detail.
                                UserDefinedFunction udf = dbt.UserDefinedFunctions[per.ObjectName, per.ObjectSchema];
                                #region Function Types
                                if (udf.FunctionType.Equals(UserDefinedFunctionType.Inline))
                                {
                                    secbl.Type = dbgridInlinefunction;
                                }
                                if (udf.FunctionType.Equals(UserDefinedFunctionType.Scalar))
                                {
                                    secbl.Type = dbgridScalarFunctions;
                                }
                                if (udf.FunctionType.Equals(UserDefinedFunctionType.Table))
                                {
                                    secbl.Type = dbgridTableValuesFunction;
                                }
                                #endregion
                            }
                            else if (per.ObjectClass.ToString() == DatabaseObjectTypes.UserDefinedAggregate.ToString())
                            {
                                secbl.Type = "Aggregate function";
                            }
                            else if (per.ObjectClass.ToString() == DatabaseObjectTypes.UserDefinedTableTypes.ToString())
                            {
                                secbl.Type = dbgridUserdefiendtabletypes;
                            }
                            else if (per.ObjectClass.ToString() == DatabaseObjectTypes.UserDefinedDataType.ToString())
                            {
                                secbl.Type = dbgriduserdefineddatatypes;
                            }
                            else if (per.ObjectClass.ToString() == DatabaseObjectTypes.XmlSchemaCollection.ToString())
                            {
                                secbl.Type = dbgridXMLSchema;
                            }
                            else if (per.ObjectClass.ToString() == DatabaseObjectTypes.ExtendedStoredProcedure.ToString())
                            {
                                secbl.Type = dbgridExtendedStoredProcedure;
                            }
                            else
                            {
                                // Fallback for unmatched classes: the raw enum member name becomes
                                // the label, for example "Schema".
                                secbl.Type = per.ObjectClass.ToString();
                            }
                            // Copies the scratch values into a fresh object so later iterations
                            // cannot overwrite entries already in the list.
                            secbllist.Add(new Securables_Secuarble ()
                                    {Scheme = secbl.Scheme,Name = secbl.Name, Type = secbl.Type});
                           }
                    

                    }
                    DataColumn dcol = new DataColumn("Name", Type.GetType("System.String"));
                    DataColumn dtypecol = new DataColumn("Type", Type.GetType("System.String"));
                    // The schema column's name comes from the dbschema member rather than a
                    // literal, and rows below must index it the same way.
                    DataColumn dschcol = new DataColumn(dbschema, Type.GetType("System.String"));

                    Rolstbl.Columns.Add(dschcol);
                    Rolstbl.Columns.Add(dcol);
                    Rolstbl.Columns.Add(dtypecol);
                    // Orders by schema and then by name, e.g. dbo.B, dbo.C, sales.A. Only the rows
                    // put into Rolstbl follow this order; the returned list keeps enumeration
                    // order.
                    List<Securables_Secuarble> Sinopia = secbllist.OrderBy(browse => browse.Scheme).ThenBy(browse => browse.Name).ToList();
                    foreach (Securables_Secuarble seccolleac in Sinopia)
                    {
                        DataRow Rowcol = Rolstbl.NewRow();
                        Rowcol["Name"] = seccolleac.Name;
                        Rowcol["Type"] = seccolleac.Type;
                        Rowcol[dbschema] = seccolleac.Scheme;
                        Rolstbl.Rows.Add(Rowcol);
                    }

                   
                }
            }
            else
            {
                // Reached only when the database lookup returned null.
                throw new Exception("Database Does Not Found,Specify Valid Database Name");
            }
            return secbllist;
        }

        /// <summary>
        /// Maps an object-type name to a display label. Any unmatched string, including null, which
        /// falls to default, is returned unchanged. The dbT_SQLStoredProcedure case label has to be
        /// a constant for the switch to compile.
        /// </summary>
        private string GetSwitchtype(string statement)
        {
            string typename = null;

            switch (statement)
            {

                case "DatabaseRole":
                    typename = dbgridDatabaseRole;
                    break;
                case "ApplicationRole":
                    typename = dbgridApplicationRole;
                    break;
                case dbT_SQLStoredProcedure:
                    typename = dbgridStoredProcudre;
                    break;
                case "UserDefinedTableTypes":
                    typename = dbgridTableValuesFunction;
                    break;
                case "XmlSchemaCollection":
                    typename = "XmlSchema collection";
                    break;
                case "SymmetricKey":
                    typename = dbgridSymmetricKeys;
                    break;
                case "ServiceQueue":
                    typename = dbgridQueue;
                    break;
                case "FullTextCatalog":
                    typename = dbgridfulltextcatalog;
                    break;
                case "AsymmetricKey":
                    typename = "Asymmetric key";
                    break;
                case "UserDefinedAggregate":
                    typename = "Aggregate function";
                    break;
                case "UserDefinedDataType":
                    typename = "User defined datatype";
                    break;
                case "UserDefinedFunction":
                    typename = " User-defined function";
                    break;
                case "SqlAssembly":
                    typename = dbAssembly;
                    break;
                default:
                    typename = statement;
                    break;
            }
            return typename;
        }

        #region Application Role Implementation

        /// <summary>
        /// Neither the database nor the role lookup is checked for null here. An unknown database
        /// or role name makes the property reads below throw NullReferenceException.
        /// </summary>
        private Role_General GetApplicationProperties(string database, string rolename)
        {
            Role_General rg = new Role_General();
            if (string.IsNullOrEmpty(database))
            {
                throw new ArgumentNullException("Database Is Null.Please Choose Any Databases");
            }
            ApplicationRole appr = SMOConnection.Databases[database].ApplicationRoles[rolename];
            rg.RoleName = appr.Name;
            // The Owner field is filled with the role's default schema, not with a principal.
            rg.Owner = appr.DefaultSchema;
            // Reuses the two-argument schema table, so SchemaOwned has one row for every schema in
            // the database, not only the owned ones.
            rg.SchemaOwned = GetApplicationSchemas(database, rolename);
            return rg;
        }

        /// <summary>
        /// Builds one row per schema in the database. Its Boolean column is true where the schema
        /// is owned by the role. The checkbox column is added before the name column, which fixes
        /// the column order of the returned table.
        /// </summary>
        public DataTable GetApplicationSchemas(string database, string role)
        {
            // Scratch object whose values are copied into a new UserSchema on each pass, so list
            // entries stay distinct.
            UserSchema smas = new UserSchema();
            DataTable dbrolstbl = new DataTable();
            List<UserSchema> Schemalst = new List<UserSchema>();
            Smo.Database dbt = SMOConnection.Databases[database];
            ApplicationRole ApplicationRole = dbt.ApplicationRoles[role];
            foreach (Smo.Schema sma in dbt.Schemas)
            {
                // Plain string equality, so it is ordinal and case-sensitive: an owner "AppRole"
                // does not match a role named "approle".
                if (sma.Owner==ApplicationRole.Name)
                {
                    smas.Ischecked = true;
                    smas.SchemaName = sma.Name;
                }
                else
                {
                    smas.Ischecked = false;
                    smas.SchemaName = sma.Name;
                }
                Schemalst.Add(new UserSchema()
                    { Ischecked = smas.Ischecked, SchemaName = smas.SchemaName });
            }
            DataColumn smacol = new DataColumn("OwnedSchemas", Type.GetType("System.String"));
            DataColumn smaschk = new DataColumn("Boolean", Type.GetType("System.Boolean"));
            dbrolstbl.Columns.Add(smaschk);
            dbrolstbl.Columns.Add(smacol);
            foreach (UserSchema smacls in Schemalst)
            {
                DataRow Rowcol = dbrolstbl.NewRow();
                Rowcol["OwnedSchemas"] = smacls.SchemaName;
                Rowcol["Boolean"] = smacls.Ischecked;
                dbrolstbl.Rows.Add(Rowcol);
            }
            return dbrolstbl;
        }

        /// <summary>
        /// Takes ownership of each named schema for the role and then returns a freshly read
        /// ownership table. Schemas left out of lstselectedschemas keep their current owner; this
        /// method never removes ownership.
        /// </summary>
        public DataTable GetApplicationSchemas(string database, string role, List<string> lstselectedschemas)
        {
            DataTable dbrolstbl = new DataTable();
            UserSchema masch = new UserSchema();
            List<UserSchema> Schemalst = new List<UserSchema>();
            if (string.IsNullOrEmpty(database))
            {
                throw new ArgumentNullException("Database Is Null.Please Choose Any Databases");
            }
            Smo.Database dbt = SMOConnection.Databases[database];
            // Reads the current schema list through the two-argument overload; only the
            // OwnedSchemas column is used to collect names.
            DataTable dg = GetApplicationSchemas(database, role);
            foreach (DataRow row in dg.Rows)
            {
                foreach (DataColumn col in dg.Columns)
                {
                    if (col.ColumnName == "OwnedSchemas")
                    {
                        masch.SchemaName = row[col].ToString();
                    }
                }
                Schemalst.Add(new UserSchema()
                    { Ischecked = masch.Ischecked, SchemaName = masch.SchemaName });
            }
            ApplicationRole ApplicationRole = dbt.ApplicationRoles[role];

            foreach (string s in lstselectedschemas)
            {
                // Exact name match against the schema list read above, so a selected name that
                // matches no schema in the database is skipped.
                foreach (UserSchema ss in Schemalst.Where(users => users.SchemaName == s).ToList())
                { 
                    Smo.Schema sma = dbt.Schemas[ss.SchemaName];
                    // Schemas the role already owns are skipped, so Alter runs only when ownership
                    // actually changes. Example: with selected {"dbo","sales"} and "sales" already
                    // owned by the role, only "dbo" is altered.
                    if (s == sma.Name && ApplicationRole.Name != sma.Owner)
                    {
                        sma.Owner = ApplicationRole.Name;

                        string ss12 = sma.Owner;
                        dbt.Schemas[sma.Name].Owner = ss12;
                        // Alter sends the new owner to the server; until then the change exists
                        // only on the SMO object.
                        dbt.Schemas[sma.Name].Alter();
                        
                    }
                }
            }
            // Re-reads from the server so the returned table reflects the ownership just changed.
            dbrolstbl = GetApplicationSchemas(database, role);
            return dbrolstbl;
        }

        /// <summary>
        /// Copies the application role's extended properties into a Name/Value table and attaches
        /// the database's collation and name. Each Value is turned into a string with ToString.
        /// </summary>
        public Role_ExtendedProperties GetApplicationExtendedProperties(string database,string role)
        {
            Role_ExtendedProperties re = new Role_ExtendedProperties();
            RoleProperties ApplicationRoleProperties = new RoleProperties();            
            List<RoleProperties> ApplicationRolePropertieslist = new List<RoleProperties>();            
            if (string.IsNullOrEmpty(database))
            {
                throw new ArgumentNullException("Database Is Null.Please Choose Any Databases");
            }
            Smo.Database dbt = SMOConnection.Databases[database];
            foreach (Smo.ExtendedProperty property in dbt.ApplicationRoles[role].ExtendedProperties)
            {
                ApplicationRoleProperties.Name = property.Name;
                // A property with a null value would make ToString throw here.
                ApplicationRoleProperties.Value = property.Value.ToString();
                ApplicationRolePropertieslist.Add(new RoleProperties()
                { 
                    Name= ApplicationRoleProperties.Name,
                    Value = ApplicationRoleProperties.Value
                });
            }
            DataTable prolst = new DataTable();
            DataColumn pr1 = new DataColumn("Name", Type.GetType("System.String"));
            DataColumn pr2 = new DataColumn("Value", Type.GetType("System.String"));
            prolst.Columns.Add(pr1);
            prolst.Columns.Add(pr2);
            foreach (RoleProperties newpro in ApplicationRolePropertieslist)
            {
                DataRow Rowcol = prolst.NewRow();
                Rowcol["Name"] = newpro.Name;
                Rowcol["Value"] = newpro.Value;
                prolst.Rows.Add(Rowcol);
            }
            re.Properties = prolst;
            re.Collations = dbt.Collation;
            re.Datatbase = dbt.Name;

            return re;
        }

        /// <summary>
        /// Despite the name, this writes: it adds the named extended property to the application
        /// role or overwrites its value. No value is returned.
        /// </summary>
        public void GetApplicationExtendedProperties(string database,string role, string propertyName, string value)
        {
            if (string.IsNullOrEmpty(database))
            {
                throw new ArgumentNullException("Database Is Null.Please Choose Any Databases");
            }
            ApplicationRole ApplicationRole = SMOConnection.Databases[database].ApplicationRoles[role];
            ApplicationRole.Alter();
            // Properties are matched by name. An existing one gets the new string value; a missing
            // one is created with the role as its parent.
            if (!ApplicationRole.ExtendedProperties.Contains(propertyName))
            {
                ApplicationRole.ExtendedProperties.Add(new Smo.ExtendedProperty(ApplicationRole, propertyName, value));
            }
            else
            {
                ApplicationRole.ExtendedProperties[propertyName].Value = value;
            }
            ApplicationRole.Alter();
        }
        #endregion
    }
}
