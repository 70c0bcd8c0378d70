/*
 * Reads and edits database-principal details on a SQL Server instance through SMO, plus one
 * catalogue query sent over its own ADO.NET connection. GetUserPropreties is the main entry point.
 * It fills the general page (login kind, default schema, owned schemas, role memberships) for
 * every user. For non-system users it also fills the securables with their explicit permissions
 * and the extended properties. Securables come from the database's object-permission enumeration;
 * each object's kind is found by name lookups across SMO collections. Each securable's permission
 * list merges the server's built-in permission catalogue with the grants and denies recorded for
 * the user; several methods also build a DataTable that stays local.
 */
using Smo = Microsoft.SqlServer.Management.Smo;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql.DataContract;
using Microsoft.SqlServer.Management.Sdk.Sfc;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// Works against the server and database handed to the base constructor; SMOConnection,
    /// Database and Connection used below are inherited members, not declared here.
    /// </summary>
    public class User : DatabaseInfo
    {
        /// <summary>
        /// Text labels for object kinds, column headings and well-known principal names.
        /// GetTypeName returns some of them, and GetPermissionsExplicit and
        /// GetEffectivePermissionTable compare type strings against them, so editing the text
        /// changes which branch a type takes. Two pairs share the same value: the two
        /// aggregate-function labels and the two queue labels.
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
        public const string dbuserdefineddatatypes = "User-defined data type";
        public const string dbgridXMLSchema = "XML-schema collection";
        public const string dbgridUserdefiendtabletypes = "User-defined table types";
        public const string dbAggregateFunction = "Aggregate function";
        /// <summary>
        /// dbT_SQLobject, dbt_SQLDatabaseRole and dbAssembly are sent as the permission class
        /// description to fn_builtin_permissions and fn_my_permissions, so their text must match
        /// the class names those functions accept.
        /// </summary>
        public const string dbT_SQLobject = "object";
        public const string dbt_SQLDatabaseRole = "Role";
        public const string dbT_SQLStoredProcedure = "StoredProcedure";
        /// <summary>
        /// Column headings for the grant flags in the permission DataTable built by
        /// GetPermissionsExplicit.
        /// </summary>
        public const string columnWithGrant = "With Grant";
        public const string columsGrant = "Grant";
        public const string dbUserDefinedFunction = "User-defined function";
        public const string dbQueue = "Queue";
        public const string dbMaster = "master";
        /// <summary>
        /// dbDbo is the fallback grantor and one of the schema-name prefixes GetUserSchema filters
        /// out; dbPublic is dropped by exact name from the role list.
        /// </summary>
        public const string dbDbo = "dbo";
        public const string dbPublic = "public";
        /// <summary>
        /// Only forwards the connection and optional database name to the base class; no state of
        /// its own is set here.
        /// </summary>
        public User(SqlConnection connection, string database = null) : base(connection, database)
        {

        }
        /// <summary>
        /// Method to Get database user Name
        /// </summary>
        public string[][] GetDatabaseUsers(string database = null)
        {
            // Yields one two-element array per user, [default schema, name], in the order SMO
            // enumerates the Users collection; a null or empty database name falls back to the
            // base Database.
            return GetDatabaseUser(database);

        }

        #region User_Propreties
        /// <summary>
        /// To get the users properties
        /// </summary>
        public UsersProperties GetUserPropreties(string database = null, string users = null)
        {

            var userproperties = new UsersProperties();

            // Both names must be non-empty; ArgumentNullException's single-string constructor
            // stores the given text as ParamName, not as the message.
            if (string.IsNullOrEmpty(database))
                throw new ArgumentNullException("Database Is Null Select The Databsae Name");

            // Looked up by name through the SMO server's Databases indexer.
            var databaseobject = SMOConnection.Databases[database];

            if (string.IsNullOrEmpty(users))
                throw new ArgumentNullException("User Name Is Null Select User Name");

            var user = databaseobject.Users[users];

            // The general page is filled for every user, system users included.
            userproperties.General = GetUserProperty(databaseobject.Name, user.Name);

            // Securables and extended properties are collected only for non-system users; for
            // system users those two members keep whatever the UsersProperties constructor gives
            // them.
            if (!user.IsSystemObject)
            {
                userproperties.Securables = GetDatabseUserSecurableProperty(databaseobject.Name, user.Name);

                userproperties.ExtendProperties = GetUsersExtendedProperty(databaseobject.Name, user.Name);
            }

            return userproperties;
        }

        //To get the database user
        private string[][] GetDatabaseUser(string database)
        {
            // Null or empty falls back to the base Database; otherwise the database is fetched by
            // name and passed to the overload that reads the users.
            return GetDatabaseUser(string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database]);
        }

        public string GetUserScript(string username, string database = null)
        {
            // SMO's Script() returns the user's creation statements as a collection, which
            // Conversion.ToString turns into the single string returned.
            return Conversion.ToString((string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database]).Users[username].Script());
        }
        //To get the database user
        private string[][] GetDatabaseUser(Smo.Database database)
        {
            var DatabaseUser = new List<string[]>();
            // SetDefaultInitFields makes SMO load DefaultSchema and Name for each User object when
            // the collection is first filled, instead of fetching the properties one user at a
            // time inside the loop.
            SMOConnection.SetDefaultInitFields(typeof(Microsoft.SqlServer.Management.Smo.User), "DefaultSchema", "Name");
            foreach (Microsoft.SqlServer.Management.Smo.User user in database.Users)
            {

                // Index 0 is the default schema and index 1 the name; GetUserSchema reads index 1,
                // so this order must stay.
                DatabaseUser.Add(new string[] { user.DefaultSchema, user.Name });
            }

            return DatabaseUser.ToArray();
        }
        //To get the user name,logname and without login
        private Users_General GetUserProperty(string database, string user)
        {


            // At most one of the four flag/name pairs is set per user. UserType values other than
            // SqlLogin, AsymmetricKey, Certificate and NoLogin leave all four pairs unset.
            var userproperty = new Users_General();

            // Asks SMO to prefetch IsSystemObject whenever User objects are loaded from here on.
            SMOConnection.SetDefaultInitFields(typeof(Microsoft.SqlServer.Management.Smo.User), "IsSystemObject");
            // Walks every database and every user and compares names with == (ordinal,
            // case-sensitive) rather than using the indexers; if no name matches, an empty
            // Users_General is returned.
            foreach (Smo.Database databse in SMOConnection.Databases)
            {

                if (database == databse.Name)
                {
                    foreach (Microsoft.SqlServer.Management.Smo.User user_with_login in databse.Users)
                    {

                        if (user == user_with_login.Name)
                        {
                            userproperty.UserName = user_with_login.Name;

                            // Each branch copies User.Login into the name field that belongs to
                            // that user kind.
                            if (user_with_login.UserType == UserType.SqlLogin)
                            {
                                userproperty.LogName = true;
                                userproperty.LoginName = user_with_login.Login;
                            }
                            else if (user_with_login.UserType == UserType.AsymmetricKey)
                            {
                                userproperty.Key = true;
                                userproperty.KeyName = user_with_login.Login;
                            }
                            else if (user_with_login.UserType == UserType.Certificate)
                            {
                                userproperty.Certificate = true;
                                userproperty.CertificateName = user_with_login.Login;
                            }
                            else if (user_with_login.UserType == UserType.NoLogin)
                            {
                                userproperty.Without = true;
                                userproperty.WitoutLogin = user_with_login.Login;
                            }

                            userproperty.Defaultschema = user_with_login.DefaultSchema;

                            // Both helpers look the database and user up again by name, so they
                            // can also be called on their own.
                            userproperty.OwnedSchemas = GetUserSchema(database, user);

                            userproperty.RoleMembers = GetUserRoles(database, user);

                        }

                    }
                }
            }
            return userproperty;
        }

        /// <summary>
        /// To get the User Schema
        /// </summary>
        private List<UserSchema> GetUserSchema(string database, string user)
        {

            var datatable = new DataTable();

            var schemas = new List<UserSchema>();

            var schemaresult = new List<UserSchema>();

            // One scratch UserSchema is reused for every schema; each kept entry is copied into a
            // new instance, so changes to the scratch object never reach items already in a list.
            var ownedSchema = new UserSchema();

            if (string.IsNullOrEmpty(database))
                throw new ArgumentNullException("Database Is Null.Please Choose Any Databases");
            var databasename = SMOConnection.Databases[database];

            var user_ = databasename.Users[user];
            foreach (Smo.Schema schema in databasename.Schemas)
            {
                // Keeps only schemas whose names do not start with "INFO", "dbo" or "sys", using
                // the culture-sensitive StartsWith; the non-short-circuit & still evaluates all
                // three tests, which has no side effects.
                if ((!schema.Name.StartsWith("INFO") & !schema.Name.StartsWith(dbDbo) & !schema.Name.StartsWith("sys")))
                {
                    // A schema is ticked when its Owner text equals the user's name.
                    if (schema.Owner == user_.Name)
                    {
                        ownedSchema.Ischecked = true;
                    }
                    else
                    {
                        ownedSchema.Ischecked = false;
                    }
                    ownedSchema.SchemaName = schema.Name;
                    schemaresult.Add(new UserSchema { Ischecked = ownedSchema.Ischecked, SchemaName = ownedSchema.SchemaName });
                }

            }

            // Only the user names (index 1 of each pair) are taken, in the Users collection's
            // enumeration order.
            var userlist = GetDatabaseUsers(database);

            var userNamelist = new List<string>();

            foreach (var user1 in userlist)
            {
                userNamelist.Add(user1[1]);
            }

            var lstUserCount = userNamelist.Count;

            // i is a cursor into the user-name list and is walked in step with the filtered
            // schemas, so both lists are expected to come back in the same order.
            var i = 0;
            // Example: users [alice, bob, carol], filtered schemas [alice, sales], requested user
            // bob. "alice" equals userNamelist[0] and is not bob, so it is dropped and i becomes
            // 1. "sales" differs from userNamelist[1] (bob), so it is kept. The result is [sales].
            foreach (UserSchema userschema in schemaresult)
            {
                // Once i reaches the number of users, no further schema is added to schemas.
                if (i < lstUserCount)
                {
                    // A schema is kept when it does not line up with the user name at the cursor,
                    // or when it is named after the requested user.
                    if (userNamelist[i] != userschema.SchemaName || userschema.SchemaName == user)
                    {
                        ownedSchema.Ischecked = userschema.Ischecked;
                        ownedSchema.SchemaName = userschema.SchemaName;
                        schemas.Add(new UserSchema { Id = ownedSchema.Id, Ischecked = ownedSchema.Ischecked, SchemaName = ownedSchema.SchemaName });

                        // A kept schema named after the requested user also moves the cursor past
                        // that user.
                        if (userschema.SchemaName == user)
                            i++;
                    }
                    else
                    {
                        // A schema that matches the cursor's user name, and is not the requested
                        // user, is left out and moves the cursor on.
                        i++;
                    }

                }
            }
            schemaresult.Clear();

            // Renumbers Ids from 0 in output order; for example, two kept schemas get Id 0 and Id
            // 1.
            var j = 0;
            foreach (UserSchema userschema in schemas)
            {
                ownedSchema.Id = j;
                ownedSchema.Ischecked = userschema.Ischecked;
                ownedSchema.SchemaName = userschema.SchemaName;
                schemaresult.Add(new UserSchema { Id = ownedSchema.Id, Ischecked = ownedSchema.Ischecked, SchemaName = ownedSchema.SchemaName });
                j++;


            }


            // The DataTable built from the renumbered list stays local; only schemaresult is
            // returned.
            var Value = new DataColumn("bool", System.Type.GetType("System.Boolean"));
            var OwnedSchemas = new DataColumn("OwnedSchemas", System.Type.GetType("System.String"));
            datatable.Columns.Add(Value);
            datatable.Columns.Add(OwnedSchemas);
            foreach (UserSchema userschema in schemaresult)
            {
                var datarow = datatable.NewRow();
                datarow["bool"] = userschema.Ischecked;
                datarow["OwnedSchemas"] = userschema.SchemaName;
                datatable.Rows.Add(datarow);
            }

            return schemaresult;
        }

        /// <summary>
        /// To get the User Roles
        /// </summary>
        public List<UserRole> GetUserRoles(string database, string user)
        {


            var datatable = new DataTable();

            var roles = new UserRole();

            var rolemembers = new List<UserRole>();

            var alllist = new List<UserRole>();



            // Checks run in order: database name non-empty, database exists, user name non-empty,
            // user exists. The last two failures throw a plain Exception.
            if (string.IsNullOrEmpty(database))
                throw new ArgumentNullException("Database Is Null.Please Choose Any Databases");

            var usersDatabase = SMOConnection.Databases[database];

            if (usersDatabase != null)
            {
                if (string.IsNullOrEmpty(user))
                    throw new ArgumentNullException("User Name Is Null  Select User Name");

                var userName = usersDatabase.Users[user];
                if (userName != null)
                {
                    // EnumRoles gives the names of the roles the user belongs to. They are copied
                    // to an array and sorted so they can be walked alongside the database's roles.
                    var stringCollection1 = userName.EnumRoles();

                    var array1 = new string[stringCollection1.Count];

                    for (var count = 0; count < stringCollection1.Count; ++count)
                    {
                        array1[count] = stringCollection1[count];
                    }

                    // Sorted with the default string comparer, which is culture-sensitive.
                    Array.Sort(array1);
                    var j = 0;

                    // Merge walk: j points to the next unmatched membership, and a role is ticked
                    // only if its name equals array1[j]. This depends on Roles enumerating in the
                    // same order as the sorted array. Example: memberships [db_datareader,
                    // db_owner], roles [db_datareader, db_datawriter, db_owner, public] give true,
                    // false, true, false.
                    foreach (DatabaseRole role in usersDatabase.Roles)
                    {
                        var lstCount = array1.Length;
                        if (j < lstCount)
                        {
                            if (array1[j] == role.Name)
                            {
                                j++;
                                roles.Ischecked = true;
                            }
                            else
                            {
                                roles.Ischecked = false;
                            }

                        }
                        else
                        {
                            roles.Ischecked = false;
                        }
                        roles.RoleName = role.Name;
                        alllist.Add(new UserRole { Ischecked = roles.Ischecked, RoleName = roles.RoleName });
                    }
                    // Drops the role named exactly "public". The query is deferred, so it is
                    // evaluated once by ToList and again by the DataTable loop.
                    var publicRole = alllist.Where(x => x.RoleName != dbPublic);

                    rolemembers = publicRole.ToList();


                    var Value = new DataColumn("bool", System.Type.GetType("System.Boolean"));
                    var RoleMembers = new DataColumn("RoleMembers", System.Type.GetType("System.String"));
                    datatable.Columns.Add(Value);
                    datatable.Columns.Add(RoleMembers);
                    foreach (UserRole role in publicRole)
                    {
                        var datarow = datatable.NewRow();
                        datarow["bool"] = role.Ischecked;
                        datarow["RoleMembers"] = role.RoleName;
                        datatable.Rows.Add(datarow);
                    }
                }
                else
                {
                    throw new Exception("User Name Is Not Found");
                }
            }
            else
            {
                throw new Exception("Database Name not Found");
            }




            return rolemembers;
        }

        /// <summary>
        /// To get the User database  Securable Property
        /// </summary>
        private UserSecurable GetDatabseUserSecurableProperty(string database, string user)
        {

            var userproperty = new UserSecurable();
            var permission_Explicit = new Permission_Explicit();
            var listofpermission = new List<Permission_Explicit>();
            userproperty.Name = user;
            // Each securable triggers a call to GetPermissionsExplicit, which opens its own
            // connection and runs a query, so the cost grows with the number of securables.
            userproperty.Securable = GetSecurablePermitted(database, user);
            foreach (Securables_Secuarble securable in userproperty.Securable)
            {
                // permission_Explicit is a reused scratch object; ToList copies its list into the
                // new Permission_Explicit, keyed by securable name and schema.
                permission_Explicit.Permission = GetPermissionsExplicit(database, user, securable.Scheme, securable.Name, securable.Type);
                listofpermission.Add(new Permission_Explicit { Permission = permission_Explicit.Permission.ToList(), PermissionName = securable.Name, Schema = securable.Scheme });
            }
            userproperty.ExplicitPermission = listofpermission;
            return userproperty;
        }

        /// <summary>
        /// To get the Securable Permitted
        /// </summary>
        public List<Securables_Secuarble> GetSecurablePermitted(string database, string user)
        {

            var table = new DataTable();
            var dictionary = new Dictionary<string, int>();
            var values = new Securables_Secuarble();
            var lst = new List<Securables_Secuarble>();
            if (string.IsNullOrEmpty(database))
                throw new ArgumentNullException("Database Name Is Null,Select Any Database Name");

            var databasename = SMOConnection.Databases[database];

            if (databasename != null)
            {
                if (string.IsNullOrEmpty(user))
                    throw new ArgumentNullException("Role Name Is Null,Select any Role Name");

                if (databasename.Users[user] != null)
                {
                    // EnumObjectPermissions returns one row per permission recorded for the
                    // grantee, so the same object can appear several times.
                    var objectPermsion = databasename.EnumObjectPermissions(user).ToList();

                    foreach (ObjectPermissionInfo buser in objectPermsion)
                    {
                        // Deduplicates by object name alone. Two objects with the same name in
                        // different schemas collapse into the first one seen.
                        if (!dictionary.ContainsKey(buser.ObjectName))
                        {
                            dictionary.Add(buser.ObjectName, 0);
                            values.Name = buser.ObjectName;
                            var objectName = buser.ObjectName;
                            values.Scheme = buser.ObjectSchema;
                            // Objects and columns get a label from GetTypeName. Other classes use
                            // the ObjectClass enum name, for example "DatabaseRole", which
                            // GetPermissionsExplicit later compares against ObjectClass names.
                            if (buser.ObjectClass.Equals(ObjectClass.ObjectOrColumn))
                            {
                                values.Type = GetTypeName(database, user, objectName);
                            }
                            else
                            {
                                values.Type = buser.ObjectClass.ToString();
                            }
                            lst.Add(new Securables_Secuarble { Scheme = values.Scheme, Name = values.Name, Type = values.Type });

                        }
                    }
                    // The DataTable is filled in schema-then-name order, but the returned lst
                    // keeps enumeration order.
                    var Name = new DataColumn("Name", System.Type.GetType("System.String"));
                    var type = new DataColumn("Type", System.Type.GetType("System.String"));
                    var Schema = new DataColumn(dbschema, System.Type.GetType("System.String"));

                    table.Columns.Add(Schema);
                    table.Columns.Add(Name);
                    table.Columns.Add(type);

                    foreach (Securables_Secuarble lsts in lst.OrderBy(browse => browse.Scheme).ThenBy(browse => browse.Name))
                    {
                        var dataRow = table.NewRow();
                        dataRow["Name"] = lsts.Name;
                        dataRow["Type"] = lsts.Type;
                        dataRow[dbschema] = lsts.Scheme;
                        table.Rows.Add(dataRow);

                    }




                }


            }
            else
            {
                throw new Exception("Database Does Not Found,Specify Valid Database Name");
            }



            return lst;
        }

        /// <summary>
        /// Labels an object by name only, ignoring schema; the first hit wins. It returns null when
        /// the database or user is not found, or when no collection contains the name.
        /// </summary>
        private string GetTypeName(string database, string user, string objectname)
        {
            string type = null;
            if (string.IsNullOrEmpty(database))
                throw new ArgumentNullException("Database Name Is Null,Select Any Database Name");

            var databasename = SMOConnection.Databases[database];

            if (databasename != null)
            {
                if (string.IsNullOrEmpty(user))
                    throw new ArgumentNullException("User Name Is Null,Select any Role Name");

                // Service Broker queues are checked before any other object kind.
                if (databasename.ServiceBroker.Queues[objectname] != null)
                {
                    type = dbQueue;
                    return type;
                }

                else if (databasename.Users[user] != null)
                {

                    foreach (Smo.View view in databasename.Views)
                    {
                        if (view.Name == objectname)
                        {
                            type = dbView;
                            return type;
                        }

                    }


                    foreach (Microsoft.SqlServer.Management.Smo.User users in databasename.Users)
                    {
                        if (users.Name == objectname)
                        {
                            type = dbView;
                            return type;
                        }
                    }


                    if ((databasename.Tables[objectname] != null))
                    {
                        type = dbTable;
                        return type;
                    }

                    else
                    {

                        foreach (ExtendedStoredProcedure extendedstoredprocedure in databasename.ExtendedStoredProcedures)
                        {
                            if (extendedstoredprocedure.Name == objectname)
                            {
                                type = dbgridExtendedStoredProcedure;
                                return type;
                            }

                        }

                        foreach (Smo.StoredProcedure storedprocedure in databasename.StoredProcedures)
                        {
                            if (storedprocedure.Name == objectname)
                            {
                                type = dbgridStoredProcudre;
                                return type;
                            }

                        }

                        // A matching function is labelled by its FunctionType (inline, scalar or
                        // table-valued); any other function type leaves the search running.
                        foreach (UserDefinedFunction UserDefinedFunction in databasename.UserDefinedFunctions)
                        {
                            if (UserDefinedFunction.Name == objectname)
                            {
                                if (UserDefinedFunction.FunctionType.Equals(UserDefinedFunctionType.Inline))
                                {
                                    type = dbgridInlinefunction;
                                    return type;
                                }
                                else if (UserDefinedFunction.FunctionType.Equals(UserDefinedFunctionType.Scalar))
                                {
                                    type = dbgridScalarFunctions;
                                    return type;
                                }
                                else if (UserDefinedFunction.FunctionType.Equals(UserDefinedFunctionType.Table))
                                {
                                    type = dbgridTableValuesFunction;
                                    return type;
                                }
                            }

                        }
                    }

                }

            }


            return type;
        }

        /// <summary>
        /// To get the Permission type
        /// </summary>
        public List<Explicit> GetPermissionsExplicit(string database, string user, string schema, string name, string type)
        {


            // Builds the permission rows for one securable in three stages. First it reads every
            // built-in permission for the securable's class from fn_builtin_permissions. Next it
            // reads the user's recorded grants and denies on objects with that name. Finally it
            // merges the two sorted lists, so that each built-in permission carries the user's
            // flags where one exists.
            var permission = new List<Explicit>();
            var dataTable = new DataTable();
            // A separate ADO.NET connection built from the base connection string is used for the
            // catalogue query; it is opened just before ExecuteReader and disposed right after the
            // read loop.
            var sqlConnection = new SqlConnection(Connection.ConnectionString);
            var explicitinformation = new List<Explicit>();
            var explicitPermission = new List<Explicit>();
            var writable = new List<Explicit>();
            string typeDescription = null;
            var Type1 = type;

            // Maps the securable label to a permission class description. Table and View are
            // compared against DatabaseObjectTypes enum names, which have the same text as dbTable
            // and dbView.
            if (Type1 == DatabaseObjectTypes.Table.ToString() | Type1 == DatabaseObjectTypes.View.ToString() | type == dbgridStoredProcudre | type == dbQueue | type == dbgridInlinefunction)
            {
                typeDescription = dbT_SQLobject;
            }
            else if (Type1 == ObjectClass.DatabaseRole.ToString())
            {
                typeDescription = dbt_SQLDatabaseRole;
            }
            else if (Type1 == ObjectClass.SqlAssembly.ToString())
            {
                typeDescription = dbAssembly;
            }
            else if (Type1 == ObjectClass.ApplicationRole.ToString())
            {
                typeDescription = "Application Role";
            }
            else if (Type1 == ObjectClass.UserDefinedType.ToString())
            {
                typeDescription = "Type";
            }
            else
            {
                // Any other label, such as "Schema" from ObjectClass, is passed through unchanged.
                typeDescription = type;
            }
            if (typeDescription != string.Empty)
            {

                // fn_builtin_permissions returns the permissions defined for the class, ordered
                // here by permission_name; a null class description is sent as an empty string.
                String strExecute = " SELECT * FROM fn_builtin_permissions(@typeDescription)ORDER BY permission_name";
                var varpermission = new Explicit();
                var sqlCommand = new SqlCommand(strExecute, sqlConnection);
                sqlCommand.Parameters.AddWithValue("@typeDescription", typeDescription ?? string.Empty);
                sqlConnection.Open();
                var reader = sqlCommand.ExecuteReader();

                while (reader.Read())
                {
                    // The grantor is the schema argument, and only an exact empty string falls
                    // back to dbo; a null schema leaves the grantor null.
                    if (reader["permission_name"].ToString() != null)
                    {
                        //Get the permisions
                        varpermission.Permission = reader["permission_name"].ToString();

                        //For Short Out To Check Schema Empty and Assign DBO
                        if (schema != string.Empty)
                        {
                            varpermission.Grantor = schema;
                        }
                        else
                        {
                            varpermission.Grantor = dbDbo;
                        }
                        varpermission.PermissionName = name.ToString();
                        // Capitalises only the first letter, for example "ALTER" becomes "alter"
                        // and then "Alter"; the first character is indexed directly, so each
                        // permission name must be non-empty.
                        var permissionName = varpermission.Permission.ToLower();
                        var rename = permissionName.Remove(0, 1);
                        rename = rename.Insert(0, Convert.ToString(permissionName[0]).ToUpper());
                        varpermission.Type = type.ToString();
                        permission.Add(new Explicit { Permission = rename, Grantor = varpermission.Grantor, PermissionName = varpermission.PermissionName, Type = varpermission.Type });

                    }
                }

                reader.Dispose();
                sqlConnection.Dispose();

                //For Short Out Type Of The Database Type
                if (typeDescription == dbT_SQLobject)
                {
                    // Removes entries by fixed position from the name-ordered list for tables,
                    // views, queues, stored procedures and inline functions. The positions depend
                    // on the exact rows and order fn_builtin_permissions returns for the object
                    // class, and each RemoveAt shifts the later indexes down by one.
                    if (type == dbTable | type == dbView)
                    { permission.RemoveAt(3); permission.RemoveAt(4); }
                    else if (type == dbQueue)
                    {
                        permission.RemoveAt(2); permission.RemoveAt(2); permission.RemoveAt(2); permission.RemoveAt(6); permission.RemoveAt(6);
                    }
                    else if (type == dbgridStoredProcudre)
                    { permission.RemoveAt(2); permission.RemoveRange(3, 4); permission.RemoveRange(4, 2); }
                    else if (type == dbgridInlinefunction)
                    { permission.RemoveRange(3, 3); permission.RemoveRange(6, 2); }

                }

                // For the user-defined type class, the second built-in entry is removed.
                if (typeDescription == "Type")
                {
                    permission.RemoveAt(1);
                }
                var database_ = SMOConnection.Databases[database];

                var explicitInformation = new Explicit();

                var user_ = database_.Users[user];
                // Enumerates the user's object permissions again and keeps only rows whose object
                // name equals name, whatever the schema.
                foreach (ObjectPermissionInfo dpermission in database_.EnumObjectPermissions(user_.Name))
                {
                    if (dpermission.ObjectName == name.ToString())
                    {

                        explicitInformation.PermissionName = dpermission.ObjectName;
                        var objectName = dpermission.ObjectName;
                        var permission__ = dpermission.PermissionType.ToString().ToLower();
                        permission__ = permission__.Replace(Convert.ToString(permission__[0]), Convert.ToString(permission__[0]).ToUpper());
                        // Grant sets Grant; GrantWithGrant sets Grant and WithGrant; Deny sets
                        // Deny; any other state leaves all three false.
                        if (dpermission.PermissionState.Equals(PermissionState.Grant))
                        { explicitInformation.Grant = true; }
                        else if (dpermission.PermissionState.Equals(PermissionState.GrantWithGrant))
                        {
                            explicitInformation.Grant = true;
                            explicitInformation.WithGrant = true;
                        }
                        else if (dpermission.PermissionState.Equals(PermissionState.Deny))
                        { explicitInformation.Deny = true; }
                        explicitInformation.Grantor = dpermission.Grantor;
                        if (dpermission.ObjectClass.Equals(ObjectClass.ObjectOrColumn))
                        {
                            explicitInformation.Type = GetTypeName(database, user, objectName);
                        }
                        else
                        {
                            explicitInformation.Type = dpermission.ObjectClass.ToString();
                        }
                        // When the recorded permission has no schema, a matching row with grantor
                        // dbo is also appended to the built-in list, so the merge below can pair
                        // with it.
                        if (dpermission.ObjectSchema == null)
                        {
                            permission.Add(new Explicit { Permission = permission__, Grantor = dbDbo, PermissionName = explicitInformation.PermissionName, Type = explicitInformation.Type });
                        }
                        explicitinformation.Add(new Explicit
                        {
                            Grantor = explicitInformation.Grantor,
                            PermissionName = explicitInformation.PermissionName,
                            Permission = dpermission.PermissionType.ToString(),
                            Grant = explicitInformation.Grant,
                            WithGrant = explicitInformation.WithGrant,
                            Deny = explicitInformation.Deny,
                            Type = explicitInformation.Type
                        });
                        // The scratch object is reused, so its flags are cleared before the next
                        // matching row.
                        explicitInformation.Grant = false;
                        explicitInformation.WithGrant = false;
                        explicitInformation.Deny = false;
                    }

                }
            }

            //Short Out The List For We Get All Type From sys.fn to Explicit Perission

            var lengh = permission.Count;

            // Two cursors walk the lists: j over the recorded permissions and counting over the
            // built-in ones. Example: built-in [Alter, Control, Select], recorded [SELECT
            // granted]. Alter and Control do not match, so each is emitted with default flags and
            // counting advances. Select matches, so it is emitted with Grant true and both cursors
            // advance, giving three rows.
            var counting = 0;

            // Sorted by permission text so the recorded list runs in the same order as the
            // name-ordered built-in list.
            explicitinformation.Sort((e1, e2) => e1.Permission.CompareTo(e2.Permission));

            for (var j = 0; j < lengh;)
            {
                if (j < explicitinformation.Count)
                {
                    var explicit_ = explicitinformation[j];
                    if (counting < lengh)
                    {
                        var explicit_permission = permission[counting];

                        // The built-in name is upper-cased and compared with the recorded
                        // permission text as SMO gives it. The loop runs while j is below the
                        // built-in count, so recorded entries past that count are never visited.
                        if (explicit_permission.Permission.ToUpper() == explicit_.Permission)
                        {
                            // Both branches emit a matched row with grantor dbo, taking Grant,
                            // WithGrant, Deny and Type from the recorded permission.
                            if (explicit_.Grantor != dbDbo)
                            {
                                explicitPermission.Add(new Explicit
                                {
                                    PermissionName = explicit_permission.PermissionName,
                                    Permission = explicit_permission.Permission,
                                    Grantor = dbDbo,
                                    Grant = explicit_.Grant,
                                    WithGrant = explicit_.WithGrant,
                                    Deny = explicit_.Deny,
                                    Type = explicit_.Type
                                });
                            }
                            else
                            {
                                explicitPermission.Add(new Explicit
                                {
                                    PermissionName = explicit_permission.PermissionName,
                                    Permission = explicit_permission.Permission,
                                    Grantor = explicit_.Grantor,
                                    Grant = explicit_.Grant,
                                    WithGrant = explicit_.WithGrant,
                                    Deny = explicit_.Deny,
                                    Type = explicit_.Type
                                });
                            }
                            j++;
                            counting++;
                        }
                        else
                        {
                            // An unmatched built-in row is emitted with its own default flags, and
                            // only counting advances, so the same recorded entry is compared with
                            // the next built-in name.
                            if (explicit_.Grantor != dbDbo)
                            {
                                explicitPermission.Add(new Explicit
                                {
                                    PermissionName = explicit_permission.PermissionName,
                                    Permission = explicit_permission.Permission,
                                    Grantor = dbDbo,
                                    Grant = explicit_permission.Grant,
                                    WithGrant = explicit_permission.WithGrant,
                                    Deny = explicit_permission.Deny,
                                    Type = explicit_permission.Type
                                });
                            }
                            else
                            {
                                explicitPermission.Add(new Explicit
                                {
                                    PermissionName = explicit_.PermissionName,
                                    Permission = explicit_permission.Permission,
                                    Grantor = explicit_permission.Grantor,
                                    Grant = explicit_permission.Grant,
                                    WithGrant = explicit_permission.WithGrant,
                                    Deny = explicit_permission.Deny,
                                    Type = explicit_permission.Type
                                });
                            }
                            counting++;
                        }



                    }
                    else
                    {
                        // When the built-in list is used up, any remaining recorded entries are
                        // skipped without output.
                        j++;
                    }
                }
                else if (counting < lengh)
                {
                    // When the recorded list is used up, each remaining built-in row is copied
                    // through unchanged.
                    var pecinPrinc_ = permission[counting];
                    explicitPermission.Add(new Explicit
                    {
                        PermissionName = pecinPrinc_.PermissionName,
                        Permission = pecinPrinc_.Permission,
                        Grantor = pecinPrinc_.Grantor,
                        Grant = pecinPrinc_.Grant,
                        WithGrant = pecinPrinc_.WithGrant,
                        Deny = pecinPrinc_.Deny,
                        Type = pecinPrinc_.Type
                    });
                    j++;
                    counting++;
                }
                else
                {
                    j++;
                }
            }

            var PermissionField = new DataColumn("Permission", System.Type.GetType("System.String"));
            var GrantorField = new DataColumn("Grantor", System.Type.GetType("System.String"));
            var Grant = new DataColumn(columsGrant, System.Type.GetType("System.Boolean"));
            var WithGrant = new DataColumn(columnWithGrant, System.Type.GetType("System.Boolean"));
            var Deny = new DataColumn("Deny", System.Type.GetType("System.Boolean"));
            var PermissonName = new DataColumn("PermissionName", System.Type.GetType("System.String"));
            var Type = new DataColumn("Type", System.Type.GetType("System.String"));
            dataTable.Columns.Add(PermissionField);
            dataTable.Columns.Add(GrantorField);
            dataTable.Columns.Add(Grant);
            dataTable.Columns.Add(WithGrant);
            dataTable.Columns.Add(Deny);
            dataTable.Columns.Add(PermissonName);
            dataTable.Columns.Add(Type);

            //To Clear The List


            permission.Clear();
            // For database roles, rows are deduplicated by permission text and the first
            // occurrence wins; other types keep every row. In both cases the returned copies leave
            // Type unset.
            if (Type1 == ObjectClass.DatabaseRole.ToString())
            {
                var dictionary = new Dictionary<string, int>();
                foreach (Explicit explicit_ in explicitPermission)
                {
                    if (!dictionary.ContainsKey(explicit_.Permission))
                    {
                        permission.Add(new Explicit { Permission = explicit_.Permission, Grantor = explicit_.Grantor, Grant = explicit_.Grant, WithGrant = explicit_.WithGrant, Deny = explicit_.Deny, PermissionName = explicit_.PermissionName });
                        dictionary.Add(explicit_.Permission, 0);

                        var dataRow = dataTable.NewRow();
                        dataRow["Permission"] = explicit_.Permission;
                        dataRow["Grantor"] = explicit_.Grantor;
                        dataRow[columsGrant] = explicit_.Grant;
                        dataRow[columnWithGrant] = explicit_.WithGrant;
                        dataRow["Deny"] = explicit_.Deny;
                        dataRow["PermissionName"] = explicit_.PermissionName;
                        dataRow["Type"] = explicit_.Type;
                        dataTable.Rows.Add(dataRow);
                    }





                }

            }
            else
            {
                foreach (Explicit explicit_ in explicitPermission)
                {

                    permission.Add(new Explicit { Permission = explicit_.Permission, Grantor = explicit_.Grantor, Grant = explicit_.Grant, WithGrant = explicit_.WithGrant, Deny = explicit_.Deny, PermissionName = explicit_.PermissionName });

                    var dataRow = dataTable.NewRow();
                    dataRow["Permission"] = explicit_.Permission;
                    dataRow["Grantor"] = explicit_.Grantor;
                    dataRow[columsGrant] = explicit_.Grant;
                    dataRow[columnWithGrant] = explicit_.WithGrant;
                    dataRow["Deny"] = explicit_.Deny;
                    dataRow["PermissionName"] = explicit_.PermissionName;
                    dataRow["Type"] = explicit_.Type;
                    dataTable.Rows.Add(dataRow);
                }
            }





            // The sort by Permission and Grantor, and hiding column 5 (PermissionName, by the
            // order columns were added), apply only to the local table; the returned list keeps
            // merge order.
            dataTable = new DataView(dataTable, null, "Permission ASC,Grantor ASC ", DataViewRowState.CurrentRows).ToTable();
            dataTable.Columns[5].ColumnMapping = MappingType.Hidden;
            return permission;
        }

        public List<Effective> GetEffectivePermissionTable(string database, string user, string schema, string name, string type)
        {

            var effective = new List<Effective>();
            var datatable = new DataTable();
            var stringTable = new DataTable();
            string typeDescription = null;
            // Uses the same label-to-class mapping as GetPermissionsExplicit, without the
            // user-defined type branch.
            if (type == DatabaseObjectTypes.Table.ToString() | type == DatabaseObjectTypes.View.ToString() | type == dbgridStoredProcudre | type == dbQueue | type == dbgridInlinefunction)
            {
                typeDescription = dbT_SQLobject;
            }
            else if (type == ObjectClass.DatabaseRole.ToString())
            {
                typeDescription = dbt_SQLDatabaseRole;
            }
            else if (type == ObjectClass.SqlAssembly.ToString())
            {
                typeDescription = dbAssembly;
            }
            else if (type == ObjectClass.ApplicationRole.ToString())
            {
                typeDescription = "Application Role";
            }
            else
            {
                typeDescription = type.ToString();
            }
            if (typeDescription != string.Empty)
            {
                // The fn_my_permissions call is built as literal SQL; single quotes in the name
                // and class are doubled so they stay inside the string literals. The query runs on
                // the SMO server's connection context, and fn_my_permissions reports permissions
                // of the connected login.
                datatable = new ExecuteSql(SMOConnection.ConnectionContext).ExecuteWithResults(" SELECT * FROM fn_my_permissions('" + (name ?? string.Empty).Replace("'", "''") + "', '" + typeDescription.Replace("'", "''") + " ') ORDER BY subentity_name, permission_name ");
            }

            // The copy drops the entity_name column from the result set.
            var copyData = datatable.Copy();
            copyData.Columns.Remove("entity_name");
            return effective;
        }

        /// <summary>
        /// Method to Get The Properties For Role
        /// </summary>
        public Role_ExtendedProperties GetRoleExtendedProperties(string database, string role)
        {
            var roleextendedproperties = new Role_ExtendedProperties();
            var dbproperties = new RoleProperties();
            var roleExtended = new List<RoleProperties>();
            if (string.IsNullOrEmpty(database))
                throw new ArgumentNullException("Database Is Null.Please Choose Any Databases");

            var databasename = SMOConnection.Databases[database];

            // Reads the named role's extended properties; each value is turned into text with
            // ToString and copied out of the reused scratch object.
            foreach (Smo.ExtendedProperty extendedproperties in databasename.Roles[role].ExtendedProperties)
            {

                dbproperties.Name = extendedproperties.Name;
                dbproperties.Value = extendedproperties.Value.ToString();
                roleExtended.Add(new RoleProperties { Name = dbproperties.Name, Value = dbproperties.Value });
            }
            var dataTable = new DataTable();
            var Name = new DataColumn("Name", System.Type.GetType("System.String"));
            var value = new DataColumn("Value", System.Type.GetType("System.String"));
            dataTable.Columns.Add(Name);
            dataTable.Columns.Add(value);

            foreach (RoleProperties extended in roleExtended)
            {
                var dataRow = dataTable.NewRow();
                dataRow["Name"] = extended.Name;
                dataRow["Value"] = extended.Value;
                dataTable.Rows.Add(dataRow);
            }
            // The result carries the Name/Value table together with the database's collation and
            // name.
            roleextendedproperties.Properties = dataTable;
            roleextendedproperties.Collations = databasename.Collation;
            roleextendedproperties.Datatbase = databasename.Name;
            return roleextendedproperties;
        }

        /// <summary>
        /// To get the Users Extented Property
        /// </summary>
        public UserExtendProperties GetUsersExtendedProperty(string database, string user)
        {
            var roleextendedproperties = new UserExtendProperties();
            var dbproperties = new RoleProperties();
            var roleExtended = new List<RoleProperties>();
            if (string.IsNullOrEmpty(database))
                throw new ArgumentNullException("Database Is Null.Please Choose Any Databases");

            var databasename = SMOConnection.Databases[database];


            if (databasename != null)
            {
                if (string.IsNullOrEmpty(user))
                    throw new ArgumentNullException("User Name Is Null Select The New User Name");

                var user_ = databasename.Users[user];

                // A missing database or user throws a plain Exception; an empty user name throws
                // ArgumentNullException with the text as ParamName.
                if (user_ != null)
                {

                    foreach (Smo.ExtendedProperty extendedproperties in user_.ExtendedProperties)
                    {

                        dbproperties.Name = extendedproperties.Name;
                        dbproperties.Value = extendedproperties.Value.ToString();
                        roleExtended.Add(new RoleProperties { Name = dbproperties.Name, Value = dbproperties.Value });
                    }
                    var dataTable = new DataTable();
                    var Name = new DataColumn("Name", System.Type.GetType("System.String"));
                    var value = new DataColumn("Value", System.Type.GetType("System.String"));
                    dataTable.Columns.Add(Name);
                    dataTable.Columns.Add(value);

                    foreach (RoleProperties extended in roleExtended)
                    {
                        var dataRow = dataTable.NewRow();
                        dataRow["Name"] = extended.Name;
                        dataRow["Value"] = extended.Value;
                        dataTable.Rows.Add(dataRow);
                    }
                    roleextendedproperties.Properties = dataTable;
                    roleextendedproperties.Collations = databasename.Collation;
                    roleextendedproperties.Datatbase = databasename.Name;



                }

                else
                {
                    throw new Exception("User Name Is Not Found");
                }
            }
            else
            {
                throw new Exception("Database Name Is Not FOund:");
            }


            return roleextendedproperties;
        }

        /// <summary>
        /// To Add The Extended Property For Users
        /// </summary>
        public void GetRoleExtendedProperty(string database, string user, string propertyName, string value)
        {
            // Writes to a database user, not a role: it adds the extended property if absent,
            // otherwise updates its value.
            if (string.IsNullOrEmpty(database))
                throw new ArgumentNullException("Database Is Null.Please Choose Any Databases");
            var userdetails = SMOConnection.Databases[database].Users[user];
            userdetails.Alter();
            // Lookup is by property name in the user's ExtendedProperties collection.
            if (!userdetails.ExtendedProperties.Contains(propertyName))
            {
                userdetails.ExtendedProperties.Add(new Smo.ExtendedProperty(userdetails, propertyName, value));
            }
            else
            {
                userdetails.ExtendedProperties[propertyName].Value = value;
            }
            // Alter is called both before and after the property change on the same SMO User
            // object.
            userdetails.Alter();
        }


        #endregion

    }
}
