/*
 * Converts permission and object-type names into the integer values of SMO enumerations, applies
 * grant, deny, grant-with-grant and revoke actions to stored procedures and database roles through
 * SMO, and builds the explicit-permission list for an application role on a single object. The two
 * apply methods take a permission type number of the kind GetPermissionTypeValue returns, so a
 * state name has to be turned into that number first. The listing method reads the builtin
 * permission names for a securable class over a SqlConnection, reads the role's actual permissions
 * through SMO, and merges the two lists in alphabetical order. Every member depends on the Role
 * class's SMOConnection and Connection members and on its string fields such as dbDbo.
 */
using Smo = Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using BrideDex.Wrapper.Sql.DataContract;

using Microsoft.SqlServer.Management.Smo;

namespace BrideDex.Wrapper.Sql
{
    public partial class Role : DatabaseInfo
    {
        /// <summary>
        /// Applies one permission action to the stored procedure named granteename in the given
        /// database, for the principal passed as grantorname. The action is chosen by comparing
        /// permissiontype with the integer form of each PermissionState member. A number that
        /// matches none of the four branches does nothing.
        /// </summary>
        private void StoredProcedureRoleObjectPermission(int permissiontype, ObjectPermissionSet permissionset, string grantorname, string granteename, string database)
        {
            // The procedure is looked up by name in the database's StoredProcedures collection, so
            // the database and procedure must exist before any branch runs.
            Smo.StoredProcedure storedprocedure = this.SMOConnection.Databases[database].StoredProcedures[granteename];
            if (permissiontype == Convert.ToInt32(PermissionState.Grant))
            {
                storedprocedure.Grant(permissionset, grantorname);
            }
            else if (permissiontype == Convert.ToInt32(PermissionState.Deny))
            {
                // Counts the principal's existing entries in this permission set that were granted
                // WITH GRANT OPTION, because this decides whether the deny has to cascade.
                int count = 0;
                foreach (ObjectPermissionInfo info in storedprocedure.EnumObjectPermissions(grantorname, permissionset).
                    Where(info => info.Grantee == grantorname))
                {
                    if (info.PermissionState == PermissionState.GrantWithGrant)
                    {
                        count++;
                    }

                }

                // SQL Server rejects a DENY on a permission that was granted WITH GRANT OPTION
                // unless CASCADE is given, so the three-argument overload with cascade true is
                // used only when at least one such entry was found.
                if (count > 0)
                {
                    storedprocedure.Deny(permissionset, grantorname, true);
                }
                else
                {
                    storedprocedure.Deny(permissionset, grantorname);
                }

            }
            else if (permissiontype == Convert.ToInt32(PermissionState.GrantWithGrant))
            {
                // The third argument true grants the permission WITH GRANT OPTION, which lets the
                // principal grant it on to others.
                storedprocedure.Grant(permissionset, grantorname, true);
            }
            else if (permissiontype == Convert.ToInt32(PermissionState.Revoke))
            {
                storedprocedure.Revoke(permissionset, grantorname);
            }
        }

        /// <summary>
        /// Mirrors StoredProcedureRoleObjectPermission, except that the securable is the database
        /// role named granteename rather than a stored procedure. Keep the two methods in step when
        /// one of them changes.
        /// </summary>
        private void DatabaseRoleObjectPermission(int permissiontype, ObjectPermissionSet permissionset, string grantorname, string granteename, string database)
        {
            DatabaseRole databaserole = this.SMOConnection.Databases[database].Roles[granteename];
            if (permissiontype == Convert.ToInt32(PermissionState.Grant))
            {
                databaserole.Grant(permissionset, grantorname);

            }
            else if (permissiontype == Convert.ToInt32(PermissionState.Deny))
            {

                // As in the stored-procedure version, a deny cascades only when the principal
                // holds a matching permission WITH GRANT OPTION.
                int count = 0;
                foreach (ObjectPermissionInfo info in databaserole.EnumObjectPermissions(grantorname, permissionset).
                    Where(info => info.Grantee == grantorname))
                {
                    if (info.PermissionState == PermissionState.GrantWithGrant)
                    {
                        count++;
                    }

                }

                if (count > 0)
                {
                    databaserole.Deny(permissionset, grantorname, true);
                }
                else
                {
                    databaserole.Deny(permissionset, grantorname);
                }


            }
            else if (permissiontype == Convert.ToInt32(PermissionState.GrantWithGrant))
            {
                databaserole.Grant(permissionset, grantorname, true);

            }
            else if (permissiontype == Convert.ToInt32(PermissionState.Revoke))
            {
                databaserole.Revoke(permissionset, grantorname);
            }
        }

        /// <summary>
        /// Turns a space-separated permission name into the matching ObjectPermissionSetValue
        /// member and returns that member's integer value, or 0 when no member name matches. The
        /// match is exact and case-sensitive after the spaces are removed. The input must not be
        /// null, and each space must be followed by a character.
        /// </summary>
        private int GetPermissionValueno(string permissiontypename)
        {
            int permissionvalueno = 0;
            string permissiontypeno = permissiontypename;
            string temp = null;
            // The count > 0 test means a name that begins with a space, or has no space at all, is
            // compared unchanged.
            int count = permissiontypeno.IndexOf(" ");
            if (count > 0)
            {
                // The first space is dropped and the letter after it is upper-cased in its place.
                // For example, "View definition" has its space at index 4, the 'd' at index 5 is
                // removed, then the space, and 'D' is inserted at index 4, giving
                // "ViewDefinition".
                temp = permissiontypeno[count + 1].ToString();
                string p1 = permissiontypeno.Remove(count + 1, 1);
                p1 = p1.Remove(count, 1);
                p1 = p1.Insert(count, temp.ToUpper());
                permissiontypeno = p1;

                // Repeats the same step for each later space, so "Take ownership" becomes
                // "TakeOwnership". Letters that do not follow a space keep their case, so "VIEW
                // DEFINITION" becomes "VIEWDEFINITION", which matches no member.
                while (p1.Contains(" "))
                {
                    count = p1.IndexOf(" ");
                    temp = p1[count + 1].ToString();
                    p1 = p1.Remove(count + 1, 1);
                    p1 = p1.Remove(count, 1);
                    p1 = p1.Insert(count, temp.ToUpper());
                    permissiontypeno = p1;

                }

            }

            string permissionvalue = permissiontypeno;

            // Each check compares against the enum member's name and returns on the first hit. The
            // order has no effect because the member names are all different.
            if (ObjectPermissionSetValue.Alter.ToString().Equals(permissionvalue))
            {
                permissionvalueno = Convert.ToInt32(ObjectPermissionSetValue.Alter);
                return permissionvalueno;
            }
            if (ObjectPermissionSetValue.Control.ToString().Equals(permissionvalue))
            {
                permissionvalueno = Convert.ToInt32(ObjectPermissionSetValue.Control);
                return permissionvalueno;
            }
            if (ObjectPermissionSetValue.Connect.ToString().Equals(permissionvalue))
            {
                permissionvalueno = Convert.ToInt32(ObjectPermissionSetValue.Connect);
                return permissionvalueno;
            }
            if (ObjectPermissionSetValue.CreateSequence.ToString().Equals(permissionvalue))
            {
                permissionvalueno = Convert.ToInt32(ObjectPermissionSetValue.CreateSequence);
                return permissionvalueno;
            }
            if (ObjectPermissionSetValue.Delete.ToString().Equals(permissionvalue))
            {
                permissionvalueno = Convert.ToInt32(ObjectPermissionSetValue.Delete);
                return permissionvalueno;
            }
            if (ObjectPermissionSetValue.Execute.ToString().Equals(permissionvalue))
            {
                permissionvalueno = Convert.ToInt32(ObjectPermissionSetValue.Execute);
                return permissionvalueno;
            }
            if (ObjectPermissionSetValue.Impersonate.ToString().Equals(permissionvalue))
            {
                permissionvalueno = Convert.ToInt32(ObjectPermissionSetValue.Impersonate);
                return permissionvalueno;
            }
            if (ObjectPermissionSetValue.Insert.ToString().Equals(permissionvalue))
            {
                permissionvalueno = Convert.ToInt32(ObjectPermissionSetValue.Insert);
                return permissionvalueno;
            }
            if (ObjectPermissionSetValue.Receive.ToString().Equals(permissionvalue))
            {
                permissionvalueno = Convert.ToInt32(ObjectPermissionSetValue.Receive);
                return permissionvalueno;
            }
            if (ObjectPermissionSetValue.References.ToString().Equals(permissionvalue))
            {
                permissionvalueno = Convert.ToInt32(ObjectPermissionSetValue.References);
                return permissionvalueno;
            }
            if (ObjectPermissionSetValue.Select.ToString().Equals(permissionvalue))
            {
                permissionvalueno = Convert.ToInt32(ObjectPermissionSetValue.Select);
                return permissionvalueno;
            }
            if (ObjectPermissionSetValue.Send.ToString().Equals(permissionvalue))
            {
                permissionvalueno = Convert.ToInt32(ObjectPermissionSetValue.Send);
                return permissionvalueno;
            }
            if (ObjectPermissionSetValue.TakeOwnership.ToString().Equals(permissionvalue))
            {
                permissionvalueno = Convert.ToInt32(ObjectPermissionSetValue.TakeOwnership);
                return permissionvalueno;
            }
            if (ObjectPermissionSetValue.ViewDefinition.ToString().Equals(permissionvalue))
            {
                permissionvalueno = Convert.ToInt32(ObjectPermissionSetValue.ViewDefinition);
                return permissionvalueno;
            }
            if (ObjectPermissionSetValue.Update.ToString().Equals(permissionvalue))
            {
                permissionvalueno = Convert.ToInt32(ObjectPermissionSetValue.Update);
                return permissionvalueno;
            }

            // Reached only when no member name matched, so the result is the initial 0.
            return permissionvalueno;
        }

        /// <summary>
        /// Maps a permission state label to the integer of a PermissionState member. The result is
        /// meant for the permissiontype argument of the two apply methods. The checks are separate
        /// ifs rather than else-ifs, so when more than one matches, the last match wins. A label
        /// that matches nothing yields 0.
        /// </summary>
        private int GetPermissionTypeValue(string type)
        {
            int typevalue = 0;
            if (PermissionState.Deny.ToString().Equals(type))
            {
                typevalue = Convert.ToInt32(PermissionState.Deny);
            }
            if (PermissionState.Grant.ToString().Equals(type))
            {
                typevalue = Convert.ToInt32(PermissionState.Grant);
            }
            // The grant-with-grant case is matched against the columnWithGrant column label rather
            // than an enum name, so the UI column header text selects GrantWithGrant.
            if (type == columnWithGrant)
            {
                typevalue = Convert.ToInt32(PermissionState.GrantWithGrant);
            }
            if (PermissionState.Revoke.ToString().Equals(type))
            {
                typevalue = Convert.ToInt32(PermissionState.Revoke);
            }
            return typevalue;
        }

        /// <summary>
        /// Maps an object type name to an integer by exact, case-sensitive comparison with enum
        /// member names, and returns 0 when nothing matches. A null or empty name throws
        /// ArgumentNullException before any comparison is made.
        /// </summary>
        public int GetObjectClassValues(string ObjectClassName)
        {
            int ObjectClasstValue = 0;
            if (string.IsNullOrEmpty(ObjectClassName))
            {
                throw new ArgumentNullException("The Argument Is Null,Select Any Type Name");
            }

            if (DatabaseObjectTypes.View.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.View);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.ApplicationRole.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.ApplicationRole);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.AsymmetricKey.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.AsymmetricKey);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.Certificate.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.Certificate);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.ExtendedStoredProcedure.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.ExtendedStoredProcedure);
                return ObjectClasstValue;
            }

            // This single check uses ObjectClass rather than DatabaseObjectTypes, so the value
            // returned for "Database" comes from a different enumeration than every other result
            // of this method.
            if (ObjectClass.Database.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(ObjectClass.Database);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.DatabaseRole.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.DatabaseRole);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.FullTextCatalog.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.FullTextCatalog);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.Schema.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.Schema);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.ServiceQueue.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.ServiceQueue);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.SqlAssembly.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.SqlAssembly);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.StoredProcedure.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.StoredProcedure);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.SymmetricKey.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.SymmetricKey);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.Synonym.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.Synonym);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.Table.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.Table);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.User.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.User);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.UserDefinedAggregate.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.UserDefinedAggregate);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.UserDefinedDataType.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.UserDefinedDataType);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.UserDefinedFunction.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.UserDefinedFunction);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.UserDefinedTableTypes.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.UserDefinedTableTypes);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.UserDefinedType.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.UserDefinedType);
                return ObjectClasstValue;
            }

            if (DatabaseObjectTypes.XmlSchemaCollection.ToString().Equals(ObjectClassName))
            {
                ObjectClasstValue = Convert.ToInt32(DatabaseObjectTypes.XmlSchemaCollection);
                return ObjectClasstValue;
            }

            return ObjectClasstValue;
        }

        /// <summary>
        /// Builds the explicit-permission list for application role `role` on the object `name`.
        /// First it lists every builtin permission for the object's securable class. Then it
        /// collects the role's actual permissions on that object through SMO, and merges the two
        /// into one entry per permission, carrying the grant, with-grant and deny flags. The
        /// returned list comes from that merge. The DataTable built near the end holds the same
        /// rows sorted by permission and grantor.
        /// </summary>
        public List<DataContract.Explicit> GetApplicationRolesPermissionsExplicit(string database, string role, string schema, string name, string type)
        {
            List<Explicit> permissionsexplicitquery = new List<Explicit>();
            DataTable datatable = new DataTable();
            SqlConnection sqlcon = new SqlConnection(this.Connection.ConnectionString);

            List<DataContract.Explicit> def = new List<DataContract.Explicit>();
            List<DataContract.Explicit> def1 = new List<DataContract.Explicit>();

            string val = null;


            // Chooses the securable class string passed to fn_builtin_permissions. Tables, views,
            // procedures, queues, inline functions and synonyms all share one class string.
            // Database roles, assemblies, application roles and user-defined types get their own
            // class strings, and any other type text is passed through unchanged.
            if (type == DatabaseObjectTypes.Table.ToString() || type == DatabaseObjectTypes.View.ToString() || type == DatabaseObjectTypes.StoredProcedure.ToString() || type == dbgridQueue.ToString() || type == dbgridInlinefunction || type == dbSynonym)
            {
                val = dbT_SQLobject;
            }
            else if (type == dbgridDatabaseRole)
            {
                val = dbt_SQLDatabaseRole;
            }
            else if (type == dbAssembly)
            {
                val = dbAssembly;
            }
            else if (type == dbgridApplicationRole)
            {
                val = "Application Role";
            }
            else if (type == ObjectClass.UserDefinedType.ToString())
            {
                val = "Type";
            }
            else
            {
                val = type;
            }
            // val is empty only when type itself is empty. In that case no query runs and nothing
            // is read from SMO, so both source lists stay empty and the method returns an empty
            // list.
            if (val != string.Empty)
            {
                // fn_builtin_permissions returns one row per permission that applies to the
                // securable class. ORDER BY permission_name is what gives the fixed alphabetical
                // positions that the RemoveAt calls below depend on, and the ordering the merge
                // loop relies on.
                string sqlquery = " SELECT * FROM fn_builtin_permissions(@securableClass)" + "ORDER BY permission_name";

                DataContract.Explicit perexplorer = new Explicit();

                SqlCommand command = new SqlCommand(sqlquery, sqlcon);
                // The class string is sent as a parameter rather than being concatenated into the
                // SQL text.
                command.Parameters.AddWithValue("@securableClass", val ?? string.Empty);
                sqlcon.Open();

                SqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    if (dr["permission_name"].ToString() != null)
                    {
                        perexplorer.Permission = dr["permission_name"].ToString();
                        // Builtin rows have no grantor of their own, so the schema name is shown
                        // as grantor, or dbDbo when no schema is given.
                        if (schema != string.Empty)
                        {
                            perexplorer.Grantor = schema;
                        }
                        else
                        {
                            perexplorer.Grantor = dbDbo;
                        }
                        perexplorer.PermissionName = name.ToString();

                        // Recases the server's permission name to an initial capital, for example
                        // "SELECT" to "select" to "elect" to "Select". Only the recased copy t2
                        // goes into the list, while perexplorer.Permission keeps the original
                        // text.
                        string t1 = perexplorer.Permission.ToLower();
                        string t2 = t1.Remove(0, 1);
                        t2 = t2.Insert(0, Convert.ToString(t1[0]).ToUpper());
                        perexplorer.Type = type.ToString();

                        // A new Explicit is added for each row, so reusing perexplorer across rows
                        // does not make the list entries share state.
                        permissionsexplicitquery.Add(new DataContract.Explicit
                        {
                            Permission = t2,
                            Grantor = perexplorer.Grantor,
                            PermissionName = perexplorer.PermissionName,
                            Type = perexplorer.Type
                        });
                    }
                }
                dr.Close();
                command.Dispose();
                sqlcon.Close();
                // Removes permissions from the alphabetical builtin list by fixed position. Each
                // removal shifts later items down, so the indices refer to the list as it stands
                // after the previous call. For tables and views, RemoveAt(3) then RemoveAt(4)
                // drops original rows 3 and 5. If the server returns fewer rows than these
                // positions need, ArgumentOutOfRangeException is thrown.
                if (val == dbT_SQLobject)
                {
                    if (type == dbTable || type == dbView)
                    {
                        permissionsexplicitquery.RemoveAt(3);
                        permissionsexplicitquery.RemoveAt(4);
                    }
                    else if (type == DatabaseObjectTypes.ServiceQueue.ToString())
                    {
                        // For a service queue, three removals at index 2 drop original rows 2, 3
                        // and 4. The two removals at index 6 then drop original rows 9 and 10.
                        permissionsexplicitquery.RemoveAt(2);
                        permissionsexplicitquery.RemoveAt(2);
                        permissionsexplicitquery.RemoveAt(2);
                        permissionsexplicitquery.RemoveAt(6);
                        permissionsexplicitquery.RemoveAt(6);
                    }
                    else if (type == dbgridStoredProcudre)
                    {
                        // For a stored procedure, these calls drop original row 2, then rows 4 to
                        // 7, then rows 9 and 10, leaving rows 0, 1, 3, 8 and everything from 11
                        // onward.
                        permissionsexplicitquery.RemoveAt(2);
                        permissionsexplicitquery.RemoveRange(3, 4);
                        permissionsexplicitquery.RemoveRange(4, 2);
                    }
                    else if (type == dbgridInlinefunction)
                    {
                        // For an inline function, these calls drop original rows 3 to 5 and then
                        // rows 9 and 10.
                        permissionsexplicitquery.RemoveRange(3, 3);
                        permissionsexplicitquery.RemoveRange(6, 2);

                    }
                }
                else if (val == "Type")
                {
                    // For the Type class, only the second permission in alphabetical order is
                    // dropped.
                    permissionsexplicitquery.RemoveAt(1);
                }
                Smo.Database databasees = this.SMOConnection.Databases[database];

                DataContract.Explicit perobjectinfo = new DataContract.Explicit();

                // The application role must exist in the database, because its Name is read on the
                // next line.
                ApplicationRole rl = this.SMOConnection.Databases[database].ApplicationRoles[role];

                // Enumerates every object permission held by the role across the database and
                // keeps only the entries for the object called `name`.
                foreach (ObjectPermissionInfo info in databasees.EnumObjectPermissions(rl.Name))
                {
                    if (info.ObjectName == name)
                    {
                        perobjectinfo.PermissionName = info.ObjectName;
                        string objectname = info.ObjectName;
                        string permissiontype = info.PermissionType.ToString().ToLower();
                        // Lowercases the permission type text and then replaces every occurrence
                        // of its first character with the upper-case form.
                        permissiontype = permissiontype.Replace(permissiontype[0].ToString(), permissiontype[0].ToString().ToUpper());

                        if (info.PermissionState.Equals(PermissionState.Grant))
                        {
                            perobjectinfo.Grant = true;
                        }
                        else if (info.PermissionState.Equals(PermissionState.GrantWithGrant))
                        {
                            perobjectinfo.Grant = true;
                            perobjectinfo.WithGrant = true;
                        }
                        else if (info.PermissionState.Equals(PermissionState.Deny))
                        {
                            perobjectinfo.Deny = true;
                        }

                        perobjectinfo.Grantor = info.Grantor;

                        // For object-or-column permissions, the displayed type is resolved by name
                        // through GetDatabaseRoleTypeName. Every other class shows its ObjectClass
                        // name.
                        if (info.ObjectClass.Equals(ObjectClass.ObjectOrColumn))
                        {
                            perobjectinfo.Type = GetDatabaseRoleTypeName(database, role, objectname);


                        }
                        else
                        {
                            perobjectinfo.Type = info.ObjectClass.ToString();
                        }

                        // Permissions without a schema, other than on database roles, are also
                        // appended to the builtin list with grantor dbDbo. They are appended after
                        // the positional trimming, so they sit after the alphabetical rows.
                        if (info.ObjectSchema == null && info.ObjectClass.ToString() != DatabaseObjectTypes.DatabaseRole.ToString())
                        {
                            permissionsexplicitquery.Add(new DataContract.Explicit { Permission = permissiontype, Grantor = dbDbo, PermissionName = perobjectinfo.PermissionName, Type = perobjectinfo.Type });

                        }


                        // def collects the role's actual grants with their flags, one entry per
                        // permission record. These are the entries the merge below matches against
                        // the builtin list.
                        def.Add(new DataContract.Explicit
                        {
                            Grantor = perobjectinfo.Grantor,
                            PermissionName = perobjectinfo.PermissionName,
                            Permission = info.PermissionType.ToString(),
                            Grant = perobjectinfo.Grant,
                            WithGrant = perobjectinfo.WithGrant,
                            Deny = perobjectinfo.Deny,
                            Type = perobjectinfo.Type
                        });

                        // perobjectinfo is reused across iterations, so the flags are cleared
                        // here. Otherwise a Deny entry that follows a Grant entry would still
                        // carry Grant = true.
                        perobjectinfo.Grant = false;
                        perobjectinfo.WithGrant = false;
                        perobjectinfo.Deny = false;

                    }
                }
            }


            // The count is taken after the SMO loop, so it includes the rows appended there. It
            // bounds both cursors of the merge.
            int permissionscount = permissionsexplicitquery.Count;
            int temp = 0;

            // def is sorted by permission name so that it can be walked in step with the
            // alphabetical builtin list.
            def.Sort((e1, e2) => e1.Permission.CompareTo(e2.Permission));

            // Merges two cursors: i walks def and temp walks the builtin list. Example with
            // builtin Alter, Control, Select and def holding one dbo Select grant: Alter and
            // Control do not match and are emitted as plain rows (temp 0 to 2), Select matches and
            // is emitted with its flags (i = 1, temp = 3), and with both sources used up i then
            // counts up to 3 and the loop ends.
            for (int i = 0; i < permissionscount;)
            {
                if (i < def.Count)
                {
                    DataContract.Explicit exp1 = def[i];

                    if (temp < permissionscount)
                    {
                        DataContract.Explicit exp2 = permissionsexplicitquery[temp];
                        // A match needs the builtin name, upper-cased, to equal the granted
                        // permission text exactly.
                        if (exp2.Permission.ToUpper() == exp1.Permission)
                        {
                            // A grant from a grantor other than dbDbo advances only i. The same
                            // builtin row can then pair with the next def entry, which yields one
                            // row per grantor for that permission.
                            if (exp1.Grantor != dbDbo)
                            {
                                def1.Add(new DataContract.Explicit
                                {
                                    PermissionName = exp2.PermissionName,
                                    Permission = exp2.Permission,
                                    Grantor = exp1.Grantor,
                                    Grant = exp1.Grant,
                                    WithGrant = exp1.WithGrant,
                                    Deny = exp1.Deny,
                                    Type = exp1.Type
                                });
                                i += 1;
                            }
                            else
                            {
                                def1.Add(new DataContract.Explicit
                                {
                                    PermissionName = exp2.PermissionName,
                                    Permission = exp2.Permission,
                                    Grantor = dbDbo,
                                    Grant = exp1.Grant,
                                    WithGrant = exp1.WithGrant,
                                    Deny = exp1.Deny,
                                    Type = exp1.Type
                                });
                                // A dbo grant consumes both the granted entry and the builtin row.
                                i += 1;
                                temp += 1;
                            }
                        }
                        else
                        {
                            // No match: the builtin row is emitted with its own flags and only
                            // temp advances, so the same granted entry is compared against the
                            // next builtin permission.
                            if (exp1.Grantor != dbDbo)
                            {
                                def1.Add(new DataContract.Explicit
                                {
                                    PermissionName = exp2.PermissionName,
                                    Permission = exp2.Permission,
                                    Grantor = dbDbo,
                                    Grant = exp2.Grant,
                                    WithGrant = exp2.WithGrant,
                                    Deny = exp2.Deny,
                                    Type = exp2.Type
                                });

                            }
                            else
                            {

                                def1.Add(new DataContract.Explicit
                                {
                                    PermissionName = exp1.PermissionName,
                                    Permission = exp2.Permission,
                                    Grantor = exp2.Grantor,
                                    Grant = exp2.Grant,
                                    WithGrant = exp2.WithGrant,
                                    Deny = exp2.Deny,
                                    Type = exp2.Type
                                });
                            }
                            temp += 1;
                        }
                    }
                    else
                    {
                        i += 1;
                    }
                }
                else
                {
                    // Once def is used up, each remaining builtin row is emitted with grantor
                    // dbDbo and its own flags.
                    if (temp < permissionscount)
                    {
                        DataContract.Explicit exp2 = permissionsexplicitquery[temp];

                        def1.Add(new DataContract.Explicit
                        {
                            PermissionName = exp2.PermissionName,
                            Permission = exp2.Permission,
                            Grantor = dbDbo,
                            Grant = exp2.Grant,
                            WithGrant = exp2.WithGrant,
                            Deny = exp2.Deny,
                            Type = exp2.Type
                        });

                        i += 1;
                        temp += 1;
                    }
                    else
                    {
                        // When both sources are used up, i is stepped until it reaches
                        // permissionscount so that the loop ends.
                        i += 1;

                    }
                }
            }


            #region Permission Datatable Fillin's
            // The table mirrors the Explicit fields. The grant and with-grant columns are named by
            // the columsGrant and columnWithGrant fields, and the other columns use literal names.
            DataColumn column1 = new DataColumn("Permission", Type.GetType("System.String"));
            DataColumn column2 = new DataColumn("Grantor", Type.GetType("System.String"));
            DataColumn column3 = new DataColumn(columsGrant, Type.GetType("System.Boolean"));
            DataColumn column4 = new DataColumn(columnWithGrant, Type.GetType("System.Boolean"));
            DataColumn column5 = new DataColumn("Deny", Type.GetType("System.Boolean"));
            DataColumn column6 = new DataColumn("PermissionName", Type.GetType("System.String"));
            DataColumn column7 = new DataColumn("Type", Type.GetType("System.String"));


            datatable.Columns.Add(column1);
            datatable.Columns.Add(column2);
            datatable.Columns.Add(column3);
            datatable.Columns.Add(column4);
            datatable.Columns.Add(column5);
            datatable.Columns.Add(column6);
            datatable.Columns.Add(column7);
            #endregion

            // The builtin list is cleared and refilled from the merged rows, so it becomes the
            // return value. Type is not copied into the returned entries; only the table rows
            // carry Type.
            permissionsexplicitquery.Clear();

            // For application-role objects, only the first merged row for each permission name is
            // kept. The dictionary serves as a set of names already seen, so rows for additional
            // grantors are dropped.
            if (type == ObjectClass.ApplicationRole.ToString())
            {
                Dictionary<string, int> value = new Dictionary<string, int>();
                foreach (Explicit ep1 in def1)
                {
                    if (!value.ContainsKey(ep1.Permission))
                    {
                        permissionsexplicitquery.Add(new Explicit
                        {
                            Permission = ep1.Permission,
                            Grantor = ep1.Grantor,
                            Grant = ep1.Grant,
                            WithGrant = ep1.WithGrant,
                            Deny = ep1.Deny,
                            PermissionName = ep1.PermissionName
                        });
                        value.Add(ep1.Permission, 0);

                        DataRow row1 = datatable.NewRow();
                        row1["Permission"] = ep1.Permission;
                        row1["Grantor"] = ep1.Grantor;
                        row1[columsGrant] = ep1.Grant;
                        row1[columnWithGrant] = ep1.WithGrant;
                        row1["Deny"] = ep1.Deny;
                        row1["PermissionName"] = ep1.PermissionName;
                        row1["Type"] = ep1.Type;

                        datatable.Rows.Add(row1);
                    }
                }
            }
            else
            {

                foreach (Explicit ep1 in def1)
                {
                    permissionsexplicitquery.Add(new Explicit
                    {
                        Permission = ep1.Permission,
                        Grantor = ep1.Grantor,
                        Grant = ep1.Grant,
                        WithGrant = ep1.WithGrant,
                        Deny = ep1.Deny,
                        PermissionName = ep1.PermissionName
                    });
                    DataRow row1 = datatable.NewRow();
                    row1["Permission"] = ep1.Permission;
                    row1["Grantor"] = ep1.Grantor;
                    row1[columsGrant] = ep1.Grant;
                    row1[columnWithGrant] = ep1.WithGrant;
                    row1["Deny"] = ep1.Deny;
                    row1["PermissionName"] = ep1.PermissionName;
                    row1["Type"] = ep1.Type;

                    datatable.Rows.Add(row1);
                }
            }

            // ToTable on a sorted DataView produces a new table whose rows are ordered by
            // Permission and then by Grantor.
            datatable = new DataView(datatable) { Sort = "Permission ASC,Grantor ASC " }.ToTable();
            // Column 5 is PermissionName. MappingType.Hidden excludes it when the table is written
            // as XML.
            datatable.Columns[5].ColumnMapping = MappingType.Hidden;

            return permissionsexplicitquery;
        }
    }
}
