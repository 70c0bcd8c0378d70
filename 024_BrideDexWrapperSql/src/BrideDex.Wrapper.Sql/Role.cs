/*
 * Reads and changes SQL Server database roles and application roles through SMO, returning grids
 * as string arrays or DataTables and property bundles for a role editor. Most entry points resolve
 * a database by name, either from the server's database collection or from this.Database supplied
 * by DatabaseInfo, and then look the role up by name in that database's Roles or ApplicationRoles.
 * Writes follow a read, edit, apply order. Membership is read with GetRoleMemberhip, extended by
 * GetAddRoleOk in memory only, and sent to the server by GetDatabaseRoleOk. Schema ownership is
 * shown by the two-argument GetRoleSchemas and applied by its three-argument overload, which then
 * re-reads it. SetDefaultInitFields calls change the shared SMOConnection, so their prefetch
 * settings stay in force for later loads of the same object types.
 */
using Smo = Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql.DataContract;
using BrideDex.Wrapper.Sql.DataContract.Database.Security.Roles;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// <para>
    /// root ==> To get all the  Roles Grid database
    /// To get the selected  Role information
    /// To get the Role  generalpreoperties information
    /// To get the Role owsed schema based on memberhip checkedlist in database
    /// To get the addmemberbership in role properties 
    /// To get the Role Extended properties
    /// To get the Securables properties
    /// To get the script value of database role
    /// To get secured by permissions properties
    /// To get Explicit permission properties
    /// </para>
    /// </summary>
    public partial class Role : DatabaseInfo
    {
        /// <summary>
        /// Role constructor Establish connection string to the application object
        /// </summary>
        /// <param name="connection">connection string Establish the connection between the application object</param>
        /// <param name="database">Database Name</param>
        public Role(SqlConnection connection, string database = null): base(connection, database) {
        }
        /// <summary>
        /// Public entry for the database-role grid. It forwards to GetDatabaseRole, which chooses
        /// the database, and that calls the private Smo.Database overload that builds the rows.
        /// Each row is the owner followed by the role name.
        /// </summary>
        public string[][] GetDatabaseRoles(string database = null)
        {
            return GetDatabaseRole(database);
        }
        /// <summary>
        /// Same chain for application roles. Each row here is the default schema followed by the
        /// role name, so column 0 holds different data from the database-role grid.
        /// </summary>
        public string[][] GetApplicationRoles(string database = null)
        {
            return GetApplicationRole(database);
        }
        /// <summary>
        /// Get Database Role Properties
        /// </summary>
        /// <param name="database">Databse Name</param>
        /// <param name="rolename">Role Name</param>
        /// <exception cref="ArgumentNullException">Relative Exception Handling</exception>
        /// <exception cref="Exception">Relative Exception Handling</exception>
        public DataBaseRoleProperties GetDatabaseRolePropreties(string database = null, string rolename = null)
        {
            // Created before any validation. It is returned only when every check passes;
            // otherwise one of the throws below ends the call.
            DataBaseRoleProperties roleProperties = new DataBaseRoleProperties();
            // Unlike the grid and script methods, a null or empty database name is rejected here
            // rather than falling back to this.Database.
            if (string.IsNullOrEmpty(database) == true)
            {
                throw new System.ArgumentNullException("Database Is Null Select any Database Name");
            }
            // SMO collection indexers return null for an unknown name, and the else branch turns
            // that into an Exception. The role name is validated only once the database is found,
            // so a missing database is reported before an empty role name.
            var database1 = SMOConnection.Databases[database];
            if (database1 != null)
            {
                if (string.IsNullOrEmpty(rolename) == true)
                {
                    throw new System.ArgumentNullException("Role Name Is Null Select Any Role");
                }
                var roles = database1.Roles[rolename];
                if (roles != null)
                {
                    roleProperties.General = GetProperties(database1.Name, roles.Name);
                    roleProperties.ExtendProperty = GetRoleExtendedProperties(database1.Name, roles.Name);
                    // Securables are collected only for roles that are not fixed roles. For fixed
                    // roles that section keeps whatever value a new DataBaseRoleProperties gives
                    // it.
                    if (roles.IsFixedRole != true)
                    {
                        roleProperties.Securables = GetSecurableProperty(database1.Name, roles.Name);
                    }
                }
                else
                {
                    throw new System.Exception("Database Role Name Is Not Found Select Valid Role Name");
                }
            }
            else
            {
                throw new System.Exception("Database Is Not Found Select Valid Databasa Name");
            }
            return roleProperties;
        }
        /// <summary>
        /// Get Database Application Role Properties
        /// </summary>
        /// <param name="database">Database Name</param>
        /// <param name="rolename">Role Name</param>
        /// <exception cref="ArgumentNullException">Relative Exception Handling</exception>
        /// <exception cref="Exception">Relative Exception Handling</exception>
        public ApplicationRoleProperties GetApplicationRoleProperties(string database = null, string rolename = null)
        {
            ApplicationRoleProperties roleProperties=new ApplicationRoleProperties();
            if (string.IsNullOrEmpty(database) == true)
            {
                throw new System.ArgumentNullException("Database Is Null Select any Database Name");
            }
            var database1 = SMOConnection.Databases[database];
            if (database1 != null)
            {
                if (string.IsNullOrEmpty(rolename) == true)
                {
                    throw new System.ArgumentNullException("Role Name Is Null Select Any Role");
                }
                // Looks in ApplicationRoles, not Roles, so passing the name of an ordinary
                // database role ends in the not-found Exception.
                var roles = database1.ApplicationRoles[rolename];
                if (roles!=null)
                {
                    roleProperties.General = GetApplicationProperties(database1.Name, roles.Name);
                    roleProperties.ExtendProperty= GetApplicationExtendedProperties(database1.Name, roles.Name);
                   // Application roles always get their Securables filled; there is no fixed-role
                   // exclusion like the one on the database-role path.
                   roleProperties.Securables= GetApplicationSecurableProperties(database1.Name, roles.Name);
                }
                else
                {
                    throw new System.Exception("Database Role Name Is Not Found Select Valid Role Name");
                }
            }
            else
            {
                throw new System.Exception("Database Is Not Found Select Valid Databasa Name");
            }
            return roleProperties;
        }
        /// <summary>
        /// get the database roles grid 
        /// </summary>
        /// <param name="database">database Name region</param>
        private string[][] GetDatabaseRole(string database)
        {
            // A null or empty name falls back to this.Database. Otherwise the name is looked up in
            // the server's database collection, and the result goes straight to the overload that
            // enumerates roles.
            return GetDatabaseRoles(string.IsNullOrEmpty(database) ? this.Database : SMOConnection.Databases[database]);
        }
        /// <summary>
        /// get the database role script
        /// </summary>
        /// <param name="rolename">database role name region</param>
        /// <param name="database">data base name region</param>
        public string GetDatabaseRoleScript(string rolename, string database = null)
        {
            // Script() produces the role's T-SQL definition as a StringCollection, which
            // Conversion.ToString turns into a single string. The database is chosen with the same
            // fallback as GetDatabaseRole, and the role is found by name.
            return Conversion.ToString(
                (string.IsNullOrEmpty(database) ? this.Database : SMOConnection.Databases[database]).Roles[rolename
                    ].Script());
        }
        /// <summary>
        /// get the application role script
        /// </summary>
        /// <param name="rolename">application role name region</param>
        /// <param name="database">database name region</param>
        public string GetApplicationRoleScript(string rolename, string database = null)
        {
            // Same as GetDatabaseRoleScript, except the role is taken from ApplicationRoles.
            return Conversion.ToString((string.IsNullOrEmpty(database) ? this.Database : SMOConnection.Databases[database]).ApplicationRoles[rolename].Script());
        }
        /// <summary>
        /// get the application roles grid
        /// </summary>
        /// <param name="database">database name region</param>
        private string[][] GetApplicationRole(string database)
        {
            // Resolves the database like GetDatabaseRole. The Smo.Database overload with the same
            // name is the one called, because the argument is typed as a database.
            return GetApplicationRole(string.IsNullOrEmpty(database) ? this.Database : SMOConnection.Databases[database]);
        }
        /// <summary>
        /// Gets Database Roles
        /// </summary>
        /// <param name="database">Database Name</param>
        private string[][] GetDatabaseRoles(Smo.Database database)
        {
            // An empty role collection yields an empty array, not null.
            List<string[]> list = new List<string[]>();
            // Tells SMO to load Owner and Name together when it fills DatabaseRole objects, so
            // reading item.Owner in the loop needs no extra query per role. The setting stays on
            // SMOConnection for later role loads as well.
            SMOConnection.SetDefaultInitFields(typeof(DatabaseRole), "Owner", "Name");
            foreach (DatabaseRole item in database.Roles)
            {
                list.Add(new string[] { item.Owner, item.Name });
            }
            return list.ToArray();
        }
        /// <summary>
        /// Gets Application Roles
        /// </summary>
        /// <param name="database">Database Name</param>
        private string[][] GetApplicationRole(Smo.Database database)
        {
            List<string[]> list = new List<string[]>();
            // Same prefetch idea for ApplicationRole, with DefaultSchema loaded alongside Name for
            // the grid rows.
            SMOConnection.SetDefaultInitFields(typeof(ApplicationRole), "DefaultSchema", "Name");
            foreach (ApplicationRole item in database.ApplicationRoles)
            {
                list.Add(new string[] { item.DefaultSchema, item.Name });
            }
            return list.ToArray();
        }
        /// <summary>
        /// Retrive Role General properties
        /// </summary>
        /// <param name="database">Database Name</param>
        /// <param name="rolename">Role Name</param>
        private Role_General GetProperties(string database, string rolename)
        {
            Role_General properties = new Role_General();
            SMOConnection.SetDefaultInitFields(typeof(Smo.User), "IsSystemObject");
            // No null check is made here. The only caller shown, GetDatabaseRolePropreties, has
            // already confirmed that both the database and the role exist.
            var roles = SMOConnection.Databases[database].Roles[rolename];
            properties.RoleName = roles.Name;
            properties.Owner = roles.Owner;
            // SchemaOwned and RoleMembership are the DataTables produced by the public readers
            // below. The general section therefore shows exactly what those methods return when
            // called on their own.
            properties.SchemaOwned = GetRoleSchemas(database, rolename);
            properties.RoleMembership = GetRoleMemberhip(database, rolename);
            return properties;
        }
        /// <summary>
        /// Get Schemas based on role Name value
        /// </summary>
        /// <param name="database">Database Name</param>
        /// <param name="role">Role Name</param>
        public DataTable GetRoleSchemas(string database, string role)
        {
            // userSchema is a scratch object overwritten on every pass. A fresh UserSchema is
            // copied into the list each time so that the list entries do not all share one
            // reference.
            UserSchema userSchema = new UserSchema();
            DataTable newdataschema=new System.Data.DataTable();
            List<UserSchema> lstSchema = new List<UserSchema>();
            var newdatabase = SMOConnection.Databases[database];
            var roles = newdatabase.Roles[role];
            foreach (Smo.Schema schema in newdatabase.Schemas)
            {
                // Ownership is a plain case-sensitive string comparison between the schema owner
                // and the role name. Example: schemas dbo (owner dbo) and sales (owner db_sales),
                // read for role db_sales, give the rows (dbo, False) and (sales, True).
                if (schema.Owner == roles.Name)
                {
                    userSchema.Ischecked = true;
                    userSchema.SchemaName = schema.Name;
                }
                else
                {
                    userSchema.Ischecked = false;
                    userSchema.SchemaName = schema.Name;
                }
                lstSchema.Add(new UserSchema() { Ischecked = userSchema.Ischecked, SchemaName = userSchema.SchemaName });
            }
            // Both columns are string-typed, so the bool Ischecked stored below becomes the text
            // "True" or "False". The three-argument overload parses that text back with
            // Convert.ToBoolean.
            var dataColumn1=new System.Data.DataColumn("OwnedSchemas", System.Type.GetType("System.String"));
            var dataColumn2= new System.Data.DataColumn("Checked", System.Type.GetType("System.String"));
            newdataschema.Columns.Add(dataColumn1);
            newdataschema.Columns.Add(dataColumn2);
            foreach (var getschemas in lstSchema)
            {
                var dataRow = newdataschema.NewRow();
                dataRow["Checked"] = getschemas.Ischecked;
                dataRow["OwnedSchemas"] = getschemas.SchemaName;
                newdataschema.Rows.Add(dataRow);
            }
            return newdataschema;
        }
        /// <summary>
        /// get schema based on selected schema on the checkedlist membehip
        /// </summary>
        /// <param name="database">Database Name</param>
        /// <param name="role">Role Name</param>
        /// <param name="lstselectedschemas">list of selected schema</param>
        public DataTable GetRoleSchemas(string database, string role, List<string> lstselectedschemas)
        {
            // Only the database name is validated; role and lstselectedschemas are used as given.
            DataTable dataTable = new DataTable();
            UserSchema userSchema = new UserSchema();
            List<UserSchema> lstSchema = new List<UserSchema>();
            if (string.IsNullOrEmpty(database) == true)
            {
                throw new ArgumentNullException("Database Is Null.Please Choose Any Databases");  
            }
            Smo.Database databases = SMOConnection.Databases[database];
            // Current ownership is read through GetApplicationSchemas. Each row is turned back
            // into a UserSchema by matching column names, so the column order of that table does
            // not matter.
            DataTable dataTable1 = GetApplicationSchemas(database, role);
            foreach (DataRow row in dataTable1.Rows)
            {
                foreach (DataColumn column in dataTable1.Columns)
                {
                    if (column.ColumnName == "Checked")
                    {
                        userSchema.Ischecked = Convert.ToBoolean(row[column].ToString());
                    }
                    if (column.ColumnName == "OwnedSchemas")
                    {
                        userSchema.SchemaName = row[column].ToString();
                    }
                }
                lstSchema.Add(new UserSchema() { Ischecked = userSchema.Ischecked, SchemaName = userSchema.SchemaName });
            }
            var role1 = databases.Roles[role];
            // Each selected name is matched against the schema list, and names not in that list
            // match nothing and are skipped. Schemas that are not selected are left as they are,
            // so this method can give ownership to the role but never takes it away.
            foreach (string lstschema in lstselectedschemas)
            {
                foreach (UserSchema schemalist in lstSchema.Where(users => users.SchemaName == lstschema))
                {
                    Smo.Schema schemas = databases.Schemas[schemalist.SchemaName];
                    // Only schemas whose owner differs from the role are changed, so reselecting a
                    // schema the role already owns issues no Alter. The new owner is set on the
                    // collection entry, and Alter writes it to the server.
                    if (lstschema == schemas.Name && role1.Name != schemas.Owner)
                    {
                        schemas.Owner = role1.Name;
                        string owner = schemas.Owner;
                        databases.Schemas[schemas.Name].Owner = owner;
                        databases.Schemas[schemas.Name].Alter();
                    }
                }
            }
            // The result is re-read through the two-argument overload after all changes. It
            // therefore shows the ownership stored on the server, not the selection that was
            // passed in.
            dataTable = GetRoleSchemas(database, role);

            return dataTable;
        }
        /// <summary>
        /// getRoleMemberships
        /// </summary>
        /// <param name="database">database name</param>
        ///<param name="role">role name</param>
        public DataTable GetRoleMemberhip(string database, string role)
        {
            // Scratch object reused on each pass. A new RoleRoleMembers is copied into the list
            // for every member name.
            RoleRoleMembers roleRoleMembers = new RoleRoleMembers();
            List<RoleRoleMembers> membershipList = new List<RoleRoleMembers>();
            if (string.IsNullOrEmpty(database) == true)
            {
                throw new ArgumentNullException( "Database Is Null Enter the Database");
            }
            // EnumMembers returns the names of the role's current members. The role is looked up
            // by name in the given database.
            foreach (string listrole in SMOConnection.Databases[database].Roles[role].EnumMembers())
            {
                roleRoleMembers.RoleMembers = listrole;
                membershipList.Add(new RoleRoleMembers() { RoleMembers = roleRoleMembers.RoleMembers });
            }
            var dataTable = new System.Data.DataTable();
            var dataColumn = new System.Data.DataColumn("RoleMembers", System.Type.GetType("System.String"));
            dataTable.Columns.Add(dataColumn);
            foreach (RoleRoleMembers getmembers in membershipList)
            {
                var dataRow = dataTable.NewRow();
                dataRow["RoleMembers"] = getmembers.RoleMembers;
                dataTable.Rows.Add(dataRow);
            }
            // DataView.ToTable builds a new table sorted by member name ascending. A role with no
            // members gives an empty table that still has the RoleMembers column.
            dataTable = new DataView(dataTable) { Sort = "RoleMembers ASC" }.ToTable();
            return dataTable;
        }
        /// <summary>
        /// Add Role Member tothe selected role popup from the left popup based on multiple selected users 
        /// </summary>
        /// <param name="database">database name</param>
        /// <param name="role">role name</param>
        /// <param name="selectedobjects">selected list of objects</param>
        public DataTable GetAddRoleOk(string database, string role, StringBuilder selectedobjects)
        {
            DataTable dataTable = new DataTable();
            if (string.IsNullOrEmpty(database) == true)
            {
                throw new ArgumentNullException( "Database Is Null Enter the Database");
            }
            // Looked up by name alongside the membership read; the rows returned come only from
            // GetRoleMemberhip and the selection string.
            var roles = SMOConnection.Databases[database].Roles[role];
            dataTable = GetRoleMemberhip(database, role);
            DataRow newRow;
            // The input is a ';'-separated list, and square brackets are stripped from each entry,
            // so "[alice];[bob]" becomes alice and bob. Split always returns at least one element,
            // and an empty segment, such as the one after a trailing ';', becomes an empty member
            // row.
            string[] objList = selectedobjects.ToString().Split(';');
            foreach (string listobjects in objList)
            {
                string member = listobjects.Replace("[", "").Replace("]", "");
                // dtrow and listcount are recomputed on every pass, and listcount exceeds dtrow by
                // the number of segments, so the check passes for each segment. Example: 2
                // existing members and "[a];[b]" give dtrow 2 and listcount 4, both names are
                // appended, and 4 rows come back.
                int dtrow = dataTable.Rows.Count;
                int listcount = objList.Count() + dtrow;
                if (dtrow < listcount)
                {
                    newRow = dataTable.NewRow();
                    newRow["RoleMembers"] = member;
                    dataTable.Rows.Add(newRow);
                    dtrow = dtrow + 1;
                }
            }
            // Only the returned table changes; nothing is written to the server, and no sorting or
            // de-duplication is done. GetDatabaseRoleOk is the method that sends such a table's
            // names to the role.
            return dataTable;

        }
        /// <summary>
        /// get role ok popup 
        /// </summary>
        /// <param name="database">database name</param>
        /// <param name="role">role name</param>
        /// <param name="RoleMembership">selected rolemembership object</param>
        public void GetDatabaseRoleOk(string database, string role, DataTable RoleMembership)
        {
            // strdictionary serves only as a set of names already seen. removedkeys keeps the
            // first occurrence of each name in table order, and that list drives the AddMember
            // loop.
            Dictionary<string, int> strdictionary = new Dictionary<string, int>();
            List<string> removedkeys = new List<string>();
            StringCollection rolemembers = new StringCollection();
            if (string.IsNullOrEmpty(database) == true)
            {
                throw new ArgumentNullException("Database Is Null Please choose Database");
            }
            var roles = SMOConnection.Databases[database].Roles[role];
            // Member names are read from column 0 of each row. That column is RoleMembers in the
            // tables built by GetRoleMemberhip and GetAddRoleOk.
            for (int i = 0; i < RoleMembership.Rows.Count; i++)
            {
                rolemembers.Add(RoleMembership.Rows[i][0].ToString());
            }
            // Duplicates collapse to one entry. For example, a table listing alice, bob, alice
            // leads to two AddMember calls, for alice and then bob.
            foreach (string strrolemembers in rolemembers)
            {
                if (!strdictionary.ContainsKey(strrolemembers))
                {
                    strdictionary.Add(strrolemembers, 0);
                    removedkeys.Add(strrolemembers);
                }
            }
            // Every distinct name is passed to AddMember, including names already in the role.
            // Names missing from the table are never removed from the role, so this method can
            // only grow membership.
            foreach (string strremovedkeys in removedkeys)
            {
                try
                {
                    // A name is added when neither it nor the role is "public", or when both are;
                    // mixed pairs are skipped without error. The & operator on bools evaluates
                    // both sides but gives the same result as &&.
                    if (strremovedkeys != "public" & role != "public")
                    {
                        roles.AddMember(strremovedkeys);
                    }
                    else if (strremovedkeys == "public" & role == "public")
                    {
                        roles.AddMember(strremovedkeys);
                    }
                }
                catch
                {
                    // Any failure ends the loop and is rethrown as FailedOperationException, whose
                    // message names the role rather than the member that failed.
                    throw new FailedOperationException("Add Members Failed For: " + roles.Name);
                }
            }
        }
        /// <summary>
        /// get extended properties
        /// </summary>
        /// <param name="database">data base name</param>
        /// <param name="role">role name</param>
        public Role_ExtendedProperties GetRoleExtendedProperties(string database, string role)
        {
            // Scratch object reused on each pass. A copy goes into rolePropertyList for every
            // extended property.
            Role_ExtendedProperties extendedProperties = new Role_ExtendedProperties();
            RoleProperties roleProperties = new RoleProperties();
            List<RoleProperties> rolePropertyList = new List<RoleProperties>();
            if (string.IsNullOrEmpty(database) == true)
            {
                throw new ArgumentNullException("Database Is Null.Please Choose Any Databases");
            }
            var database1 = SMOConnection.Databases[database];
            // Each extended property of the role becomes a Name/Value pair, with Value converted
            // to text by ToString.
            foreach (Smo.ExtendedProperty extprp in database1.Roles[role].ExtendedProperties)
            {
                roleProperties.Name = extprp.Name;
                roleProperties.Value = extprp.Value.ToString();
                rolePropertyList.Add(new RoleProperties() { Name = roleProperties.Name, Value = roleProperties.Value });
            }
            var datatable = new System.Data.DataTable();
            var dataColumn1=new System.Data.DataColumn("Name", System.Type.GetType("System.String"));
            var dataColumn2 = new System.Data.DataColumn("Value", System.Type.GetType("System.String"));
            datatable.Columns.Add(dataColumn1);
            datatable.Columns.Add(dataColumn2);
            foreach (RoleProperties getextprp in rolePropertyList)
            {
                var dataRow = datatable.NewRow();
                dataRow["Name"] = getextprp.Name;
                dataRow["Value"] = getextprp.Value;
                datatable.Rows.Add(dataRow);
            }
            extendedProperties.Properties = datatable;
            // The database's collation and name are returned alongside the property table.
            extendedProperties.Collations = database1.Collation;
            extendedProperties.Datatbase = database1.Name;
            return extendedProperties;
        }
        /// <summary>
        /// set the extended properties
        /// </summary>
        /// <param name="database">database name</param>
        /// <param name="role">role name</param>
        /// <param name="propertyName">property name</param>
        /// <param name="value">property value</param>
        public void GetRoleExtendedProperties(string database, string role, string propertyName, string value)
        {
            // Despite its name, this overload writes: it creates or updates one extended property
            // on a database role.
            if (string.IsNullOrEmpty(database) == true)
            {
                throw new ArgumentNullException("Database Is Null.Please Choose Any Databases");
            }
            var roles = SMOConnection.Databases[database].Roles[role];
            // Fixed roles are refused with ApplicationException before any Alter or property
            // change is made.
            if (roles.IsFixedRole.Equals(true))
            {
                throw new ApplicationException("Alter Failed For DatabaseRole" + roles.Name);
            }
            // Alter is called once before and once after the property change.
            roles.Alter();
            // If a property with this name already exists, only its value is replaced, so two
            // calls with the same name leave the last value. A new name adds a new
            // ExtendedProperty bound to the role.
            if (!roles.ExtendedProperties.Contains(propertyName))
            {
                roles.ExtendedProperties.Add(new Smo.ExtendedProperty(
                    roles, propertyName, value
                ));
            }
            else
            {
                roles.ExtendedProperties[propertyName].Value = value;
            }
            roles.Alter();
        }
        /// <summary>
        /// get the Securables properties
        /// </summary>
        /// <param name="database">database name</param>
        /// <param name="rolename">role name</param>
        private Securables GetSecurableProperty(string database, string rolename)
        {
            // Scratch object reused on each pass. Each entry added to listexplicit is a new
            // Permission_Explicit.
            Permission_Explicit dbroleexplicit = new Permission_Explicit();
            List<Permission_Explicit> listexplicit = new List<Permission_Explicit>();
            Securables secaurables = new Securables();
            secaurables.Name = rolename;
            // The securables are fetched once. The loop below visits them sorted by schema and
            // then by name, while Securable keeps its fetched order, so ExplicitPermission can be
            // in a different order from Securable.
            secaurables.Securable = (GetSecurablePermitted(database, rolename));
            foreach (Securables_Secuarble securses in secaurables.Securable.OrderBy(sec => sec.Scheme).ThenBy(sec => sec.Name))
            {
                // One explicit-permission lookup is made per securable, using its schema, name and
                // type. ToList gives each list entry its own copy of the permissions.
                dbroleexplicit.Permission = GetPermissionsExplicit(database, rolename, securses.Scheme, securses.Name, securses.Type);
                listexplicit.Add(new Permission_Explicit() { Permission = dbroleexplicit.Permission.ToList(), PermissionName = securses.Name, Schema = securses.Scheme });
                
            }
            secaurables.ExplicitPermission = listexplicit;
            return secaurables;
        }
        /// <summary>
        /// Maps an object name to a grid type label for a database role. The first match wins,
        /// checked in this order: queue, view, table, extended stored procedure, stored procedure,
        /// user-defined function, synonym. The result is null when nothing matches.
        /// </summary>
        private string GetDatabaseRoleTypeName(string database, string rolename, string objectname)
        {
            string type = null;
            if (string.IsNullOrEmpty(database) == true)
            {
                throw new ArgumentNullException( "Database Name Is Null,Select Any Database Name");
            }
            var database1 = SMOConnection.Databases[database];
            if (database1 != null)
            {
                if (string.IsNullOrEmpty(rolename) == true)
                {
                    throw new ArgumentNullException( "Role Name Is Null,Select any Role Name");
                }
                // The queue check runs before the role is looked up, so a queue name gets its
                // label even when the role does not exist.
                if (database1.ServiceBroker.Queues[objectname] != null)
                {
                    type = dbgridQueue;
                    return type;
                }
                if (database1.Roles[rolename] != null)
                {
                    // Views, procedures, functions and synonyms are matched by Name across whole
                    // collections, so an object of that name in any schema matches. Tables use the
                    // collection indexer with the name alone.
                    foreach (Smo.View view in database1.Views)
                    {
                        if (view.Name == objectname)
                        {
                            type = dbView;
                            return type;
                        }
                    }
                    if (database1.Tables[objectname] != null)
                    {
                        type = dbTable;
                        return type;
                    }
                    foreach (ExtendedStoredProcedure exstdproc in database1.ExtendedStoredProcedures)
                    {
                        if (exstdproc.Name == objectname)
                        {
                            type = dbgridExtendedStoredProcedure;
                            return type;
                        }
                    }
                    foreach (Smo.StoredProcedure stdproc in database1.StoredProcedures)
                    {
                        if (stdproc.Name == objectname)
                        {
                            type = dbgridStoredProcudre;
                            return type;
                        }
                    }
                    foreach (UserDefinedFunction usrdefinedfunction in database1.UserDefinedFunctions)
                    {
                        if (usrdefinedfunction.Name == objectname)
                        {
                            // A function whose FunctionType is none of the three listed returns
                            // nothing here, and the search moves on to later functions and then
                            // synonyms.
                            if (usrdefinedfunction.FunctionType.Equals(UserDefinedFunctionType.Inline))
                            {
                                type = dbgridInlinefunction;
                                return type;
                            }
                            if (usrdefinedfunction.FunctionType.Equals(UserDefinedFunctionType.Scalar))
                            {
                                type = dbgridScalarFunctions;
                                return type;
                            }
                            if (usrdefinedfunction.FunctionType.Equals(UserDefinedFunctionType.Table))
                            {
                                type = dbgridTableValuesFunction;
                                return type;
                            }
                        }
                    }
                    foreach (Smo.Synonym synonym in database1.Synonyms)
                    {
                        if (synonym.Name == objectname)
                        {
                            type = dbSynonym;
                            return type;
                        }
                    }
                }
            }
            // Null when the database or role is missing, or when no collection holds an object
            // with this name.
            return type;
        }
        /// <summary>
        /// Same lookup order and labels as GetDatabaseRoleTypeName, but the role must exist in
        /// ApplicationRoles instead of Roles.
        /// </summary>
        private string GetApplicationTypeName(string database, string rolename, string objectname)
        {
            string type = null;
            if (string.IsNullOrEmpty(database) == true)
            {
                throw new ArgumentNullException("Database Name Is Null,Select Any Database Name");
            }
            var database1 = SMOConnection.Databases[database];
            if (database1 != null)
            {
                if (string.IsNullOrEmpty(rolename) == true)
                {
                    throw new ArgumentNullException("Role Name Is Null,Select any Role Name");
                }
                if (database1.ServiceBroker.Queues[objectname] != null)
                {
                    type = dbgridQueue;
                    return type;
                }
                if (database1.ApplicationRoles[rolename] != null)
                {
                    foreach (Smo.View view in database1.Views)
                    {
                        if (view.Name == objectname)
                        {
                            type = dbView;
                            return type;
                        }
                    }
                    if (database1.Tables[objectname] != null)
                    {
                        type = dbTable;
                        return type;
                    }
                    foreach (ExtendedStoredProcedure exstdproc in database1.ExtendedStoredProcedures)
                    {
                        if (exstdproc.Name == objectname)
                        {
                            type = dbgridExtendedStoredProcedure;
                            return type;
                        }
                    }
                    foreach (Smo.StoredProcedure stdproc in database1.StoredProcedures)
                    {
                        if (stdproc.Name == objectname)
                        {
                            type = dbgridStoredProcudre;
                            return type;
                        }
                    }
                    foreach (UserDefinedFunction usrdefinedfunction in database1.UserDefinedFunctions)
                    {
                        if (usrdefinedfunction.Name == objectname)
                        {
                            if (usrdefinedfunction.FunctionType.Equals(UserDefinedFunctionType.Inline))
                            {
                                type = dbgridInlinefunction;
                                return type;
                            }
                            if (usrdefinedfunction.FunctionType.Equals(UserDefinedFunctionType.Scalar))
                            {
                                type = dbgridScalarFunctions;
                                return type;
                            }
                            if (usrdefinedfunction.FunctionType.Equals(UserDefinedFunctionType.Table))
                            {
                                type = dbgridTableValuesFunction;
                                return type;
                            }
                        }
                    }
                    foreach (Smo.Synonym synonym in database1.Synonyms)
                    {
                        if (synonym.Name == objectname)
                        {
                            type = dbSynonym;
                            return type;
                        }
                    }
                }
            }
            return type;
        }
        /// <summary>
        /// Display labels. The type-name lookups above return some of these, and they are public so
        /// callers can compare results against them. dbgridAggregatefunctions and
        /// dbAggregateFunction hold the same text.
        /// </summary>
        public const string dbDatabase = "Database";
        public const string dbView = "View";
        public const string dbschema = "Schema";
        public const string dbgridStoredProcudre = "Stored procedure";
        public const string dbTable = "Table";
        public const string dbgridApplicationRole = "Application role";
        public const string dbgridDatabaseRole = "Database role";
        public const string dbgridTableValuesFunction = "Table-valued function";
        public const string dbgridAssymetricKey = "Assymetric key";
        public const string dbgridQueue = "Queue";
        public const string dbAssembly = "Assembly";
        public const string dbSynonym = "Synonym";
        public const string dbgridInlinefunction = "Inline function";
        public const string dbgridScalarFunctions = "Scalar function";
        public const string dbgridExtendedStoredProcedure = "Extended stored procedure";
        public const string dbgridAggregatefunctions = "Aggregate function";
        public const string dbgridfulltextcatalog = "Full-text catalog";
        public const string dbgridSymmetricKeys = "Symmetric key";
        public const string dbgriduserdefineddatatypes = "User-defined data type";
        public const string dbgridXMLSchema = "XML-schema collection";
        public const string dbgridUserdefiendtabletypes = "User-defined table types";
        public const string dbAggregateFunction = "Aggregate function";
        public const string dbT_SQLobject = "object";
        public const string dbt_SQLDatabaseRole = "Role";
        public const string dbT_SQLStoredProcedure = "StoredProcedure";
        public const string columnWithGrant = "With Grant";
        public const string columsGrant = "Grant";
        public const string dbUserDefinedFunction = "User-defined function";
        public const string dbMaster = "master";
        public const string dbDbo = "dbo";
        public const string dbPublic = "public";
    }
}
