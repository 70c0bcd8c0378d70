/*
 * Builds the explicit-permission grid for one securable and one database role from two sources:
 * the permissions SQL Server defines for the securable's class, read through
 * fn_builtin_permissions, and the permissions actually granted or denied to the role, read through
 * SMO. The caller's type string is first mapped to a securable class. The built-in rows are then
 * recased and pruned by position, and the role's matching permissions are collected and sorted. A
 * merge walk pairs the two sorted lists so that built-in permissions carry the role's Grant,
 * WithGrant and Deny flags where it holds them, and dbo as grantor otherwise. The ADO.NET
 * connection is closed before the SMO work starts, and the returned list is rebuilt in merge
 * order.
 */
using Smo = Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;

namespace BrideDex.Wrapper.Sql
{
    public partial class Role : DatabaseInfo
    {
        /// <summary>
        /// Returns Explicit entries for the merged permission rows. database and role pick the SMO
        /// database and role. A non-empty schema becomes the grantor on built-in rows. name is both
        /// the object name matched against SMO and the PermissionName on built-in rows. type
        /// selects the securable class.
        /// </summary>
        public List<BrideDex.Wrapper.Sql.DataContract.Explicit> GetPermissionsExplicit(string database,string role,string schema,string name,string type)
        {
            
            List<DataContract.Explicit> list=new List<BrideDex.Wrapper.Sql.DataContract.Explicit>();
            DataTable table = new DataTable();
            SqlConnection connection=new SqlConnection(Connection.ConnectionString);
            List<BrideDex.Wrapper.Sql.DataContract.Explicit> smolist = new List<DataContract.Explicit>();

            List<BrideDex.Wrapper.Sql.DataContract.Explicit> listorder = new List<DataContract.Explicit>();
          string schemadbo= null;
           
            string datatype = type;
            // Tables, views, queues, inline functions, synonyms and stored procedures all share
            // the class in dbT_SQLobject, so fn_builtin_permissions returns the same object-level
            // set for each; the positional pruning below narrows it per type.
            if (datatype == DatabaseObjectTypes.Table.ToString() ||datatype ==DatabaseObjectTypes.View.ToString() ||type==dbgridQueue.ToString()||type==dbgridInlinefunction||type==dbSynonym||datatype==DatabaseObjectTypes.StoredProcedure.ToString())
            {
                  schemadbo= dbT_SQLobject;
            }
            else if (type == dbgridDatabaseRole)
            {
                schemadbo = dbt_SQLDatabaseRole;
            }

            else if(type==dbAssembly)
            {
                schemadbo= dbAssembly;
            }
            else if(type==dbgridApplicationRole)
            {
                schemadbo = "Application Role";
            }
           else if (datatype == ObjectClass.UserDefinedType.ToString())
            {
                schemadbo = "Type";
            }
            else
            {
                // Any other type string goes straight to fn_builtin_permissions as its class name,
                // so it must already be a class name that function accepts.
                schemadbo = type;
            }

            // Only an empty type leaves schemadbo empty; then no query or SMO lookup runs, list
            // stays empty and the merge loop runs zero times.
            if (schemadbo != string.Empty)
            {
                // ORDER BY permission_name keeps built-in rows alphabetical, which both the
                // index-based pruning and the merge walk below rely on.
                string query = " SELECT * FROM fn_builtin_permissions(@class)ORDER BY permission_name";
                DataContract.Explicit exp = new DataContract.Explicit();
                SqlCommand command = new SqlCommand(query, connection);
                command.Parameters.AddWithValue("@class", (object)schemadbo ?? DBNull.Value);
                connection.Open();
                SqlDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {


                    if (reader["permission_name"].ToString() != null)
                    {
                        exp.Permission = reader["permission_name"].ToString();
                        // An empty schema falls back to dbo as the grantor on every built-in row;
                        // a null schema is not equal to string.Empty, so it is copied as null.
                        if (schema != string.Empty)
                        {
                            exp.Grantor = schema;
                        }
                        else
                        {
                            exp.Grantor = dbDbo;

                        }
                        exp.PermissionName = name.ToString();
                        // Recases the name to an initial capital followed by lower case, e.g. VIEW
                        // DEFINITION becomes View definition; an empty name would make Remove(0,
                        // 1) throw ArgumentOutOfRangeException.
                        string firstletter = exp.Permission.ToLower();
                        string remove_firstletter = firstletter.Remove(0, 1);

                        remove_firstletter = remove_firstletter.Insert(0, Convert.ToString(firstletter[0]).ToUpper());
                        exp.Type = type.ToString();
                        // A new Explicit is added for each row because exp is reused across
                        // iterations; adding exp itself would leave every entry showing the last
                        // row's values.
                        list.Add(new DataContract.Explicit()
                        {
                            Permission = remove_firstletter,
                            Grantor = exp.Grantor,
                            PermissionName = exp.PermissionName,
                            Type = exp.Type
                        });
                    }
                }
                
                // Reader, command and connection are released here so that they are not held open
                // during the SMO role enumeration that follows.
                reader.Close();
                command.Dispose();
                connection.Close();
                // Pruning is by position in the alphabetical built-in list, so it depends on the
                // server returning the expected set. Each removal shifts later entries down, and
                // an index beyond the list throws ArgumentOutOfRangeException.
                if(schemadbo ==dbT_SQLobject)
                {
                    if(type==dbTable|| type==dbView)
                    {
                        // RemoveAt(3) then RemoveAt(4) drop original entries 3 and 5, because
                        // removing 3 moves original 5 down to index 4.
                        list.RemoveAt(3);
                        list.RemoveAt(4);
                    }
                    else if( type ==DatabaseObjectTypes.ServiceQueue.ToString())
                    {
                        // The three RemoveAt(2) calls drop original entries 2, 3 and 4; the two
                        // RemoveAt(6) calls then drop original entries 9 and 10.
                        list.RemoveAt(2);
                        list.RemoveAt(2);
                        list.RemoveAt(2);
                        list.RemoveAt(6);
                        list.RemoveAt(6);
                    }
                    else if(type==dbgridStoredProcudre)
                    {
                        // Traced on original indexes: entry 2 goes first, RemoveRange(3, 4) then
                        // drops originals 4 to 7, and RemoveRange(4, 2) drops originals 9 and 10.
                        list.RemoveAt(2);
                        list.RemoveRange(3, 4);
                        list.RemoveRange(4, 2);
                    }
                    else if(type==dbgridInlinefunction)
                    {
                        // Drops original entries 3 to 5, then originals 9 and 10, which sit at
                        // indexes 6 and 7 after the first removal.
                        list.RemoveRange(3, 3);
                        list.RemoveRange(6, 2);
                    }

                }
              else  if(schemadbo=="Type")
                {
                    list.RemoveAt(1);
                }
              

               
                // SMO works through SMOConnection, separate from the ADO.NET connection closed
                // above; the database and role are looked up by name.
                Smo.Database GetDB = SMOConnection.Databases[database];
                
                DataContract.Explicit exp1 = new DataContract.Explicit();
                DatabaseRole GetRole = GetDB.Roles[role];
                // Fixed roles are skipped, so smolist stays empty and every built-in row leaves
                // the merge with dbo as grantor and all flags false.
                if (GetRole.IsFixedRole.Equals(false))
                {
                    foreach (ObjectPermissionInfo i in GetDB.EnumObjectPermissions(GetRole.Name))
                    {

                        // EnumObjectPermissions lists every object permission of the role, and
                        // only those whose object name equals name are kept; schema plays no part
                        // in this match.
                        if (i.ObjectName == name)
                        {
                            exp1.PermissionName = i.ObjectName;
                            string zExplicit_PermissionName = i.ObjectName;
                            // Denypermission is used only as the Permission label on entries
                            // appended to list below; smolist keeps the unformatted PermissionType
                            // text.
                            string Denypermission = i.PermissionType.ToString().ToLower();
                            Denypermission = Denypermission.Replace(Convert.ToString(Denypermission[0]), Convert.ToString(Denypermission[0]).ToUpper());
                            // Grant with grant option sets both Grant and WithGrant; a state other
                            // than the three tested leaves all three flags false.
                            if (i.PermissionState.Equals(PermissionState.Grant))
                            {
                                exp1.Grant = true;
                            }
                            else if (i.PermissionState.Equals(PermissionState.GrantWithGrant))
                            {

                                exp1.Grant = true;
                                exp1.WithGrant = true;
                            }
                            else if (i.PermissionState.Equals(PermissionState.Deny))
                            {
                                exp1.Deny = true;
                            }
                            exp1.Grantor = i.Grantor;
                            if (i.ObjectClass.Equals(ObjectClass.ObjectOrColumn))
                            {
                                exp1.Type = GetDatabaseRoleTypeName(database, role, zExplicit_PermissionName);
                            }
                            else
                            {
                                exp1.Type = i.ObjectClass.ToString();
                            }
                            // Entries with no schema whose class is not DatabaseRole are also
                            // appended to list with dbo as grantor, so they count as built-in rows
                            // in the merge.
                            if (i.ObjectSchema == null && i.ObjectClass.ToString() != DatabaseObjectTypes.DatabaseRole.ToString())
                            {
                                list.Add(new DataContract.Explicit()
                                {
                                    Permission = Denypermission,
                                    Grantor = dbDbo,
                                    PermissionName = exp1.PermissionName,
                                    Type = exp1.Type,
                                });
                           

                            }
                            // smolist keeps the grantor reported by SMO and the raw PermissionType
                            // text, which the merge compares against the upper-cased built-in
                            // name.
                            smolist.Add(new DataContract.Explicit()
                            {
                                Grantor = exp1.Grantor,
                                PermissionName = exp1.PermissionName,
                                Permission = i.PermissionType.ToString(),
                                Grant = exp1.Grant,
                                WithGrant = exp1.WithGrant,
                                Deny = exp1.Deny,
                                Type = exp1.Type
                            });
                            // exp1 is reused for each matching permission, so its flags are
                            // cleared here; otherwise a Grant seen earlier would carry into a
                            // later Deny entry.
                            exp1.Grant = false;
                            exp1.WithGrant = false;
                            exp1.Deny = false;

                        }


                    }
                }

               
            }

            // SqlIndex counts built-in rows plus any SMO rows appended above, and it bounds the
            // merge loop; i walks smolist and ExpIndex walks list.
            int SqlIndex = list.Count;
            int ExpIndex = 0;
            // Sorting smolist by permission text lets the walk advance through both lists
            // together, like merging two sorted sequences.
            smolist.Sort((e1, e2) => { return e1.Permission.CompareTo(e2.Permission); });
            // Example: list holds Alter, Control, Delete, Insert, Select and smolist holds one
            // SELECT granted by dbo. Alter to Insert do not match, so each is emitted and only
            // ExpIndex moves. Select matches and is emitted with Grant, and both indexes move.
            // With smolist used up, i climbs to 5 and the loop ends with five rows.
            for (int i = 0; i < SqlIndex; )
            {
                
                if (i < smolist.Count)
                {
                    DataContract.Explicit listkey = smolist[i];
                    if (ExpIndex < SqlIndex)
                    {
                        DataContract.Explicit Keys = list[ExpIndex];
                        // A match whose SMO grantor is not dbo advances only i, so the same
                        // built-in row can pair with the next SMO entry, such as the same
                        // permission from another grantor; a dbo match advances both indexes.
                        if (Keys.Permission.ToUpper() == listkey.Permission)
                        {
                            if (listkey.Grantor != dbDbo)
                            {

                                listorder.Add(new DataContract.Explicit()
                                {
                                    PermissionName = Keys.PermissionName,
                                    Permission = Keys.Permission,
                                    Grantor = listkey.Grantor,
                                    Grant = listkey.Grant,
                                    WithGrant = listkey.WithGrant,
                                    Deny = listkey.Deny,
                                    Type = listkey.Type
                                });
                                i++;
                            }
                            else
                            {
                                listorder.Add(new DataContract.Explicit()
                                {
                                    PermissionName = Keys.PermissionName,
                                    Permission = Keys.Permission,
                                    Grantor = dbDbo,
                                    Grant = listkey.Grant,
                                    WithGrant = listkey.WithGrant,
                                    Deny = listkey.Deny,
                                    Type = listkey.Type
                                });
                                i++;
                                ExpIndex++;
                            }


                        }
                        else
                        {
                            // With no match, the built-in row is emitted without the role's flags
                            // and only ExpIndex moves, so the current SMO entry waits for its
                            // built-in name. The grantor becomes dbo if the SMO grantor is not
                            // dbo; otherwise the built-in grantor is kept along with the SMO
                            // entry's object name.
                            if (listkey.Grantor != dbDbo)
                            {
                                listorder.Add(new DataContract.Explicit()
                                {
                                    PermissionName = Keys.PermissionName,
                                    Permission = Keys.Permission,
                                    Grantor = dbDbo,
                                    Grant = Keys.Grant,
                                    WithGrant = Keys.WithGrant,
                                    Deny = Keys.Deny,
                                    Type = Keys.Type
                                }); ;
                            }
                            else
                            {
                                listorder.Add(new DataContract.Explicit()
                                {
                                    PermissionName = listkey.PermissionName,
                                    Permission = Keys.Permission,
                                    Grantor = Keys.Grantor,
                                    Grant = Keys.Grant,
                                    WithGrant = Keys.WithGrant,
                                    Deny = Keys.Deny,
                                    Type = Keys.Type
                                });
                            }
                            ExpIndex++;
                        }
                    }
                    else
                    {
                        // Built-in rows are used up while SMO entries remain, so i advances until
                        // it reaches the loop bound.
                        i++;
                    }

                }
                else
                {
                    // SMO entries are used up, so each remaining built-in row goes out with dbo as
                    // grantor. Its flags are false, because no list entry is built with flags set.
                    if (ExpIndex < SqlIndex)
                    {
                        DataContract.Explicit Keys = list[ExpIndex];
                        listorder.Add(new DataContract.Explicit()
                        {
                            PermissionName = Keys.PermissionName,
                            Permission = Keys.Permission,
                            Grantor = dbDbo,
                            Grant = Keys.Grant,
                            WithGrant = Keys.WithGrant,
                            Deny = Keys.Deny,
                            Type = Keys.Type

                        });
                        i++;
                        ExpIndex++;
                    }
                    else
                    {
                        i++;
                    }
                }


            }
            // The table mirrors the seven Explicit fields; the Grant and WithGrant column names
            // come from columsGrant and columnWithGrant and must match the names used when filling
            // rows.
            DataColumn Permission = new DataColumn("Permission", System.Type.GetType("System.String"));
            DataColumn Grantor = new DataColumn("Grantor", System.Type.GetType("System.String"));
            DataColumn Grant = new DataColumn(columsGrant, System.Type.GetType("System.Boolean"));
            DataColumn WithGrant = new DataColumn(columnWithGrant, System.Type.GetType("System.Boolean"));
            DataColumn Deny = new DataColumn("Deny", System.Type.GetType("System.Boolean"));
            DataColumn PermissionName = new DataColumn("PermissionName", System.Type.GetType("System.String"));
            DataColumn ctype = new DataColumn("Type", System.Type.GetType("System.String"));
            table.Columns.Add(Permission);
            table.Columns.Add(Grantor);
            table.Columns.Add(Grant);
            table.Columns.Add(WithGrant);
            table.Columns.Add(Deny);
            table.Columns.Add(PermissionName);
            table.Columns.Add(ctype);
           
            // list is emptied and refilled from listorder, so the returned entries follow merge
            // order; Type is not copied into them.
            list.Clear();
            // For the object class named by that cast value, rows are deduplicated on Permission,
            // keeping the first in merge order; only the dictionary's keys matter.
            if (type ==((ObjectClass)201).ToString())
            {
               
                Dictionary<string, int> dic = new Dictionary<string, int>();
                foreach (DataContract.Explicit e in listorder)
                {
                    if (!dic.ContainsKey(e.Permission))
                    {
                        list.Add(new DataContract.Explicit()
                        {
                            Permission = e.Permission,
                            Grantor = e.Grantor,
                            Grant = e.Grant,
                            WithGrant = e.WithGrant,
                            Deny = e.Deny,
                            PermissionName = e.PermissionName
                        });
                        dic.Add(e.Permission, 0);
                        var row = table.NewRow();
                        row["Permission"] = e.Permission;
                        row["Grantor"] = e.Grantor;
                        row[columsGrant] = e.Grant;
                        row[columnWithGrant] = e.WithGrant;
                        row["Deny"] = e.Deny;
                        row["PermissionName"] = e.PermissionName;
                        row["Type"] = e.Type;
                        table.Rows.Add(row);

                    }


                }
            }
            else
            {
                foreach (DataContract.Explicit e in listorder)
                {
                    list.Add(new DataContract.Explicit()
                    {
                        Permission = e.Permission,
                        Grantor = e.Grantor,
                        Grant = e.Grant,
                        WithGrant = e.WithGrant,
                        Deny = e.Deny,
                        PermissionName = e.PermissionName
                    });
                    var row = table.NewRow();
                    row["Permission"] = e.Permission;
                    row["Grantor"] = e.Grantor;
                    row[columsGrant] = e.Grant;
                    row[columnWithGrant] = e.WithGrant;
                    row["Deny"] = e.Deny;
                    row["PermissionName"] = e.PermissionName;
                    row["Type"] = e.Type;
                    table.Rows.Add(row);



                }
            }
            // Sorts rows by Permission, then Grantor; ToTable copies the sorted rows into a new
            // table, and then the sixth column, PermissionName, is marked Hidden.
            DataView view = new DataView(table);
            view.Sort = "Permission ASC,Grantor ASC ";
            table =view.ToTable();
            
            table.Columns[5].ColumnMapping = MappingType.Hidden;
            return list;

        }

    }
}
