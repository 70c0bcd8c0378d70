/*
 * Applies object-level permissions to a database role through SQL Server Management Objects (SMO),
 * using a DataTable whose cells hold true/false values. GetSecurablesOK reads every cell from the
 * third column onward. Each cell whose text is "True" names one permission kind through its column
 * header. The same row supplies the permission name (column 0), the object name (column 5) and the
 * object class (column 6). Before dispatching, the method writes false into the cells of the other
 * group, in this row and in a following row with the same permission name. The object class then
 * picks a per-class helper, which receives the kind number, a one-permission set and the names.
 */
using Smo = Microsoft.SqlServer.Management.Smo;
using System;
using System.Data;
using Microsoft.SqlServer.Management.Smo;
using BrideDex.Wrapper.Sql.DataContract;

namespace BrideDex.Wrapper.Sql
{
    public partial class Role : DatabaseInfo
    {
        #region Methods

        /// <summary>
        /// Takes the database name, the role name and the permission table, and returns nothing.
        /// Its effects are the helper calls it makes and the false values it writes back into
        /// permissiontable, which a caller that displays the table sees afterward. Processing stops
        /// at the first exception. Cells handled before a failing cell stay applied, and later ones
        /// are never reached. For example, if a certificate cell throws on row 3, rows 0 to 2 have
        /// already gone to their helpers and been edited.
        /// </summary>
        public void GetSecurablesOK(string database, string role, DataTable permissiontable)
        {


            // A null or empty database name throws ArgumentNullException here, before
            // SMOConnection is consulted. For that call there is then no server lookup, no helper
            // call and no edit to the table.
            if (string.IsNullOrEmpty(database))
            {
                throw new ArgumentNullException("Database Is Null.Please Choose Any Databases");
            }

            // Resolves the database by name from the connection's Databases collection. dbase is
            // used later for two things: the master test (its Name against dbMaster) and the
            // existence tests on its AsymmetricKeys, StoredProcedures, XmlSchemaCollections,
            // FullTextCatalogs, UserDefinedFunctions, Certificates and SymmetricKeys collections.
            Smo.Database dbase = SMOConnection.Databases[database];

            // The role check runs after the database lookup, so an empty role name still causes
            // that lookup first. A null or empty role then throws ArgumentNullException, and the
            // row loop never starts.
            if (string.IsNullOrEmpty(role))
            {
                throw new ArgumentNullException("Role Name Is Null Choose Any Name");
            }

            // The per-class helpers further down receive the role as the role string passed into
            // this method, not as this DatabaseRole object.
            Microsoft.SqlServer.Management.Smo.DatabaseRole rolename = dbase.Roles[role];

         

            // Rows are visited top to bottom by index. The order matters because handling row i
            // can write false into row i + 1, which changes what that row does when its turn
            // comes. An empty table ends the method without any helper call.
            for (int i = 0; i < permissiontable.Rows.Count; i++)
            {

                // Columns 0 and 1 are never read as permission kinds. Every column from index 2 to
                // the last is treated as a possible kind, and any of them whose cell reads "True"
                // is acted on. Within a row the columns are read left to right, so a cell handled
                // early can clear a later cell before the loop reaches it.
                for (int j = 2; j < permissiontable.Columns.Count; j++)
                {

                    // Only cells whose ToString() is exactly "True" act, which is how a boolean
                    // true prints. False, DBNull and any other text are skipped. The test reads
                    // the value at this moment, so a cell set to false earlier in the same pass is
                    // skipped as well.
                    if (permissiontable.Rows[i][j].ToString() == "True")
                    {

                        // Column 6 holds the object class as text. GetObjectClassValues turns it
                        // into the number that the class switch compares with the
                        // Objectclassvalues members. It is read from the current row on every True
                        // cell, so all True cells of one row go to the same class.
                        int objectclassname = GetObjectClassValues(permissiontable.Rows[i][6].ToString());


                        // Column 0 holds the permission name. GetPermissionValueno maps it to the
                        // number matched against PermissionNameValue in each inner switch. A
                        // number that matches no case of the chosen class leads to no helper call,
                        // but the table edits just below still happen.
                        int Permission_name = GetPermissionValueno(permissiontable.Rows[i][0].ToString());

                        // The header of the True cell, not its position, decides the permission
                        // kind. The header is compared with columsGrant and columnWithGrant below,
                        // and later turned into permission_type by GetPermissionTypeValue.
                        // Renaming a column therefore changes both the clearing rule and the
                        // number handed to the helper.
                        string PermissionTypeName = permissiontable.Columns[j].ToString();

                        // Column 5 supplies the object's name. It is used unchanged for the
                        // existence tests on dbase collections and is passed as-is to every
                        // helper.
                        string ObjectName = permissiontable.Rows[i][5].ToString();

                        // Starts at 0, but every case below assigns it from GetPermissionTypeValue
                        // just before its helper call, so no helper receives this starting value.
                        int permission_type = 0;

                        // Sorts the True cell into one of two groups by header: the grant and
                        // with-grant columns, or every other column from index 2 onward. Each
                        // group writes false into the other's cells, so by the time later columns
                        // are read a row never acts on both groups at once.
                        if (PermissionTypeName == columsGrant || PermissionTypeName == columnWithGrant)
                        {

                            // Writes false into column 4 of the current row. When column 4 lies to
                            // the right of the grant column being handled, the column loop reaches
                            // it already false and skips it. Example: a row with Grant, With Grant
                            // and column 4 all True gives one call for Grant and one for With
                            // Grant, and none for column 4.
                            permissiontable.Rows[i][4] = false;

                            // Guards the look-ahead. The last row has no successor, and reading
                            // Rows[i + 1] there would be outside the collection.
                            if (i < permissiontable.Rows.Count - 1)
                            {
                                // When the next row has the same permission name in column 0, its
                                // column 4 is cleared too. Only the single following row is
                                // checked, and its object name and class are not compared.
                                // Example: rows 7 and 8 are both Select, row 7 has Grant True and
                                // row 8 has column 4 True. Row 8's column 4 is already false when
                                // row 8 is read.
                                if (permissiontable.Rows[i + 1][0].ToString() == permissiontable.Rows[i][0].ToString())
                                {
                                    permissiontable.Rows[i + 1][4] = false;
                                }

                            }

                        }
                        else
                        {
                            // A True cell outside the grant pair clears columns 2 and 3 of this
                            // row. Those columns lie to the left of it and were already read in
                            // this pass, so whatever they did for this row has happened. The
                            // clearing only changes the table the caller sees afterward.
                            permissiontable.Rows[i][2] = false;
                            permissiontable.Rows[i][3] = false;

                            // Same bounds guard as in the grant branch: the final row has no row
                            // after it to clear.
                            if (i < permissiontable.Rows.Count - 1)
                            {
                                // If the next row has a matching permission name, its columns 2
                                // and 3 are cleared, so its grant and with-grant cells are skipped
                                // when the loop reaches that row. Example: rows 4 and 5 are both
                                // Update, row 4 has column 4 True and row 5 has Grant True. Row
                                // 5's Grant is never applied.
                                if (permissiontable.Rows[i + 1][0].ToString() == permissiontable.Rows[i][0].ToString())
                                {
                                    permissiontable.Rows[i + 1][2] = false;
                                    permissiontable.Rows[i + 1][3] = false;
                                }
                            }


                        }

                        // The object class chooses which helper receives the permission. Each
                        // class accepts its own set of permission names, and a name outside that
                        // set, or a class with no case here, produces no call. The table edits
                        // above are made before this switch runs, whichever way it goes.
                        switch (objectclassname)


                        {
                            // Application roles accept only Alter, Control and View Definition.
                            // Each goes to ApplicationRoleObjectPermission without any test that
                            // the role exists in the database.
                            case (int)Objectclassvalues.Applicationrole:

                                switch (Permission_name)
                                {
                                    case (int)PermissionNameValue.Alter:
                                        // permission_type is computed inside each case rather than
                                        // once above the switch. For a given column header the
                                        // value is the same in every case, because it depends only
                                        // on PermissionTypeName.
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        // Each case builds an ObjectPermissionSet naming one
                                        // permission, and the Add call names the same permission
                                        // as the constructor, so the set still holds just that
                                        // one. The helper therefore gets one permission per True
                                        // cell. A row with two True kind columns causes two
                                        // separate helper calls.
                                        ObjectPermissionSet ObjectPermission3 = new ObjectPermissionSet(ObjectPermission.Alter);

                                        ObjectPermission3.Add(ObjectPermission.Alter);

                                        // Every helper call in this method takes the same argument
                                        // order: kind number, permission set, role name, object
                                        // name, database name. Anyone adding a class or swapping a
                                        // helper needs to keep that order.
                                        ApplicationRoleObjectPermission(permission_type, ObjectPermission3, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Control:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission2 = new ObjectPermissionSet(ObjectPermission.Control);

                                        ObjectPermission2.Add(ObjectPermission.Control);

                                        ApplicationRoleObjectPermission(permission_type, ObjectPermission2, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Viewdefination:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission1 = new ObjectPermissionSet(ObjectPermission.ViewDefinition);

                                        ObjectPermission1.Add(ObjectPermission.ViewDefinition);

                                        ApplicationRoleObjectPermission(permission_type, ObjectPermission1, role, ObjectName, database);
                                        break;
                                }

                                // Breaking returns to the column loop. A later True column in the
                                // same row repeats the class lookup and this switch from the
                                // start, with its own header as the kind.
                                break;

                            case (int)Objectclassvalues.Assymetrickey:

                                // Asymmetric keys pass when dbase.Name equals dbMaster, or when
                                // dbase.AsymmetricKeys contains ObjectName. When the first test
                                // holds, no containment test is made, so any key name in column 5
                                // reaches the inner switch.
                                if (dbase.Name == dbMaster || dbase.AsymmetricKeys.Contains(ObjectName))
                                {
                                    switch (Permission_name)
                                    {
                                        // Asymmetric keys accept Alter, Control, References, Take
                                        // Ownership and View Definition. Rows with Select, Execute
                                        // or other names pass the guard but make no call.
                                        case (int)PermissionNameValue.Alter:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission0 = new ObjectPermissionSet(ObjectPermission.Alter);

                                            ObjectPermission0.Add(ObjectPermission.Alter);

                                            AssymetricObjectPermission(permission_type, ObjectPermission0, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.Control:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission1 = new ObjectPermissionSet(ObjectPermission.Control);

                                            ObjectPermission1.Add(ObjectPermission.Control);

                                            AssymetricObjectPermission(permission_type, ObjectPermission1, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.References:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission2 = new ObjectPermissionSet(ObjectPermission.References);

                                            ObjectPermission2.Add(ObjectPermission.References);

                                            AssymetricObjectPermission(permission_type, ObjectPermission2, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.Takeownership:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission3 = new ObjectPermissionSet(ObjectPermission.TakeOwnership);

                                            ObjectPermission3.Add(ObjectPermission.TakeOwnership);

                                            AssymetricObjectPermission(permission_type, ObjectPermission3, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.Viewdefination:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission4 = new ObjectPermissionSet(ObjectPermission.ViewDefinition);

                                            ObjectPermission4.Add(ObjectPermission.ViewDefinition);

                                            AssymetricObjectPermission(permission_type, ObjectPermission4, role, ObjectName, database);
                                            break;
                                    }
                                }
                                else
                                {
                                    // A database that is not dbMaster and lacks the named key
                                    // raises FailedOperationException with a fixed message. That
                                    // ends the whole method: cells after this one are not
                                    // processed, while earlier ones have already been applied and
                                    // the table already edited.
                                    throw new FailedOperationException("Permissions on server scoped catalog views or system stored procedures or extended stored procedures can be granted only when the current database is master. (.Net SqlClient Data Provider)");
                                }

                                break;

                            // Schemas have no existence guard, so any name in column 5 goes
                            // straight to SchemaObjectPermission. Accepted names are Alter,
                            // Control, Delete, Execute, Insert, References, Select, Take
                            // Ownership, Update, View Change Tracking and View Definition.
                            case (int)Objectclassvalues.Schema:

                                switch (Permission_name)
                                {
                                    // Example: a row with Select in column 0, a schema name in
                                    // column 5, the schema class in column 6 and Grant True
                                    // reaches the Select case once. Its permission_type comes from
                                    // the Grant header.
                                    case (int)PermissionNameValue.Alter:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission11 = new ObjectPermissionSet(ObjectPermission.Alter);

                                        ObjectPermission11.Add(ObjectPermission.Alter);

                                        SchemaObjectPermission(permission_type, ObjectPermission11, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Control:

                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission10 = new ObjectPermissionSet(ObjectPermission.Control);

                                        ObjectPermission10.Add(ObjectPermission.Control);

                                        SchemaObjectPermission(permission_type, ObjectPermission10, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Delete:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission9 = new ObjectPermissionSet(ObjectPermission.Delete);

                                        ObjectPermission9.Add(ObjectPermission.Delete);

                                        SchemaObjectPermission(permission_type, ObjectPermission9, role, ObjectName, database);
                                        break;

                                    // Execute is accepted for schemas, stored procedures, extended
                                    // stored procedures, XML schema collections, scalar functions
                                    // and database roles. It is not accepted for tables, views,
                                    // inline or table-valued functions, assemblies, keys or
                                    // certificates, so an Execute row with one of those classes
                                    // makes no call.
                                    case (int)PermissionNameValue.Execute:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission8 = new ObjectPermissionSet(ObjectPermission.Execute);

                                        ObjectPermission8.Add(ObjectPermission.Execute);

                                        SchemaObjectPermission(permission_type, ObjectPermission8, role, ObjectName, database);
                                        break;


                                    case (int)PermissionNameValue.Insert:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission7 = new ObjectPermissionSet(ObjectPermission.Insert);

                                        ObjectPermission7.Add(ObjectPermission.Insert);

                                        SchemaObjectPermission(permission_type, ObjectPermission7, role, ObjectName, database);
                                        break;


                                    case (int)PermissionNameValue.References:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission6 = new ObjectPermissionSet(ObjectPermission.References);

                                        ObjectPermission6.Add(ObjectPermission.References);

                                        SchemaObjectPermission(permission_type, ObjectPermission6, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Select:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission5 = new ObjectPermissionSet(ObjectPermission.Select);

                                        ObjectPermission5.Add(ObjectPermission.Select);

                                        SchemaObjectPermission(permission_type, ObjectPermission5, role, ObjectName, database);
                                        break;


                                    case (int)PermissionNameValue.Takeownership:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission4 = new ObjectPermissionSet(ObjectPermission.TakeOwnership);

                                        ObjectPermission4.Add(ObjectPermission.TakeOwnership);

                                        SchemaObjectPermission(permission_type, ObjectPermission4, role, ObjectName, database);
                                        break;

                                    case (int)PermissionNameValue.Update:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission3 = new ObjectPermissionSet(ObjectPermission.Update);

                                        ObjectPermission3.Add(ObjectPermission.Update);

                                        SchemaObjectPermission(permission_type, ObjectPermission3, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Viewchangetracking:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission2 = new ObjectPermissionSet(ObjectPermission.ViewChangeTracking);

                                        ObjectPermission2.Add(ObjectPermission.ViewChangeTracking);

                                        SchemaObjectPermission(permission_type, ObjectPermission2, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Viewdefination:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission1 = new ObjectPermissionSet(ObjectPermission.ViewDefinition);

                                        ObjectPermission1.Add(ObjectPermission.ViewDefinition);

                                        SchemaObjectPermission(permission_type, ObjectPermission1, role, ObjectName, database);
                                        break;
                                }

                                break;

                            // SQL assemblies accept Alter, Control, References, Take Ownership and
                            // View Definition. Each is passed to SQLAssembliesObjectPermission
                            // without any test that the assembly exists in dbase.
                            case (int)Objectclassvalues.SQLAssemblies:

                                switch (Permission_name)
                                {
                                    case (int)PermissionNameValue.Alter:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission11 = new ObjectPermissionSet(ObjectPermission.Alter);

                                        ObjectPermission11.Add(ObjectPermission.Alter);

                                        SQLAssembliesObjectPermission(permission_type, ObjectPermission11, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Control:

                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission10 = new ObjectPermissionSet(ObjectPermission.Control);

                                        ObjectPermission10.Add(ObjectPermission.Control);

                                        SQLAssembliesObjectPermission(permission_type, ObjectPermission10, role, ObjectName, database);
                                        break;

                                    case (int)PermissionNameValue.References:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission9 = new ObjectPermissionSet(ObjectPermission.References);

                                        ObjectPermission9.Add(ObjectPermission.References);

                                        SQLAssembliesObjectPermission(permission_type, ObjectPermission9, role, ObjectName, database);
                                        break;

                                    case (int)PermissionNameValue.Takeownership:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission8 = new ObjectPermissionSet(ObjectPermission.TakeOwnership);

                                        ObjectPermission8.Add(ObjectPermission.TakeOwnership);

                                        SQLAssembliesObjectPermission(permission_type, ObjectPermission8, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Viewdefination:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission1 = new ObjectPermissionSet(ObjectPermission.ViewDefinition);

                                        ObjectPermission1.Add(ObjectPermission.ViewDefinition);

                                        SQLAssembliesObjectPermission(permission_type, ObjectPermission1, role, ObjectName, database);
                                        break;
                                }

                                break;
                            case (int)Objectclassvalues.Storedprocudre:

                                // Stored procedures use the same master-or-contains rule as the
                                // keys, here against dbase.StoredProcedures. Example: in a
                                // database other than dbMaster, a procedure name absent from that
                                // collection throws at the first True cell of its row. A name that
                                // is present runs the matching case.
                                if (dbase.Name == dbMaster || dbase.StoredProcedures.Contains(ObjectName))
                                {

                                    // Only Alter, Control, Execute, Take Ownership and View
                                    // Definition lead to StoredProcedureRoleObjectPermission.
                                    // Other names pass the guard but make no call.
                                    switch (Permission_name)
                                    {
                                        case (int)PermissionNameValue.Alter:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission11 = new ObjectPermissionSet(ObjectPermission.Alter);

                                            ObjectPermission11.Add(ObjectPermission.Alter);

                                            StoredProcedureRoleObjectPermission(permission_type, ObjectPermission11, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.Control:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission10 = new ObjectPermissionSet(ObjectPermission.Control);

                                            ObjectPermission10.Add(ObjectPermission.Control);

                                            StoredProcedureRoleObjectPermission(permission_type, ObjectPermission10, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.Execute:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission9 = new ObjectPermissionSet(ObjectPermission.Execute);

                                            ObjectPermission9.Add(ObjectPermission.Execute);

                                            StoredProcedureRoleObjectPermission(permission_type, ObjectPermission9, role, ObjectName, database);
                                            break;

                                        case (int)PermissionNameValue.Takeownership:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission8 = new ObjectPermissionSet(ObjectPermission.TakeOwnership);

                                            ObjectPermission8.Add(ObjectPermission.TakeOwnership);

                                            StoredProcedureRoleObjectPermission(permission_type, ObjectPermission8, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.Viewdefination:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission1 = new ObjectPermissionSet(ObjectPermission.ViewDefinition);

                                            ObjectPermission1.Add(ObjectPermission.ViewDefinition);

                                            StoredProcedureRoleObjectPermission(permission_type, ObjectPermission1, role, ObjectName, database);
                                            break;
                                    }

                                }
                                else
                                {
                                    // Reached when the database is not dbMaster and the procedure
                                    // name is absent. The message matches the other guarded
                                    // classes, and the exception stops the pass at this cell.
                                    throw new FailedOperationException("Permissions on server scoped catalog views or system stored procedures or extended stored procedures can be granted only when the current database is master. (.Net SqlClient Data Provider)");
                                }
                                break;
                            case (int)Objectclassvalues.Xmlschemacollection:

                                // XML schema collections pass in dbMaster or when
                                // dbase.XmlSchemaCollections contains the name. Alter, Control,
                                // Execute, References, Take Ownership and View Definition then map
                                // to XMlSchemaObjectPermission.
                                if (dbase.Name == dbMaster || dbase.XmlSchemaCollections.Contains(ObjectName))
                                {
                                    switch (Permission_name)
                                    {
                                        case (int)PermissionNameValue.Alter:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission14 = new ObjectPermissionSet(ObjectPermission.Alter);

                                            ObjectPermission14.Add(ObjectPermission.Alter);

                                            XMlSchemaObjectPermission(permission_type, ObjectPermission14, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.Control:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission13 = new ObjectPermissionSet(ObjectPermission.Control);

                                            ObjectPermission13.Add(ObjectPermission.Control);

                                            XMlSchemaObjectPermission(permission_type, ObjectPermission13, role, ObjectName, database);
                                            break;

                                        case (int)PermissionNameValue.Execute:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission12 = new ObjectPermissionSet(ObjectPermission.Execute);

                                            ObjectPermission12.Add(ObjectPermission.Execute);

                                            XMlSchemaObjectPermission(permission_type, ObjectPermission12, role, ObjectName, database);
                                            break;


                                        case (int)PermissionNameValue.References:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission11 = new ObjectPermissionSet(ObjectPermission.References);

                                            ObjectPermission11.Add(ObjectPermission.References);

                                            XMlSchemaObjectPermission(permission_type, ObjectPermission11, role, ObjectName, database);
                                            break;

                                        case (int)PermissionNameValue.Takeownership:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission10 = new ObjectPermissionSet(ObjectPermission.TakeOwnership);

                                            ObjectPermission10.Add(ObjectPermission.TakeOwnership);

                                            XMlSchemaObjectPermission(permission_type, ObjectPermission10, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.Viewdefination:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission1 = new ObjectPermissionSet(ObjectPermission.ViewDefinition);

                                            ObjectPermission1.Add(ObjectPermission.ViewDefinition);

                                            XMlSchemaObjectPermission(permission_type, ObjectPermission1, role, ObjectName, database);
                                            break;
                                    }

                                }
                                else
                                {
                                    // As with the other guarded classes, a failed test here raises
                                    // instead of skipping, so one unknown XML schema collection
                                    // name stops every row that follows it in the table.
                                    throw new FailedOperationException("Permissions on server scoped catalog views or system stored procedures or extended stored procedures can be granted only when the current database is master. (.Net SqlClient Data Provider)");
                                }
                                break;
                            // Conversation priorities have a case but no action. A True cell of
                            // this class still clears the other group's cells above, yet no helper
                            // is called and nothing is thrown.
                            case (int)Objectclassvalues.Conversationpriority:
                                break;


                            // Endpoints go to ServerBrokerObjectPermission without any existence
                            // test. Accepted names are Alter, Control, Receive, References,
                            // Select, Take Ownership and View Definition.
                            case (int)Objectclassvalues.Endpoint:

                                switch (Permission_name)
                                {
                                    case (int)PermissionNameValue.Alter:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission16 = new ObjectPermissionSet(ObjectPermission.Alter);

                                        ObjectPermission16.Add(ObjectPermission.Alter);

                                        ServerBrokerObjectPermission(permission_type, ObjectPermission16, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Control:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission15 = new ObjectPermissionSet(ObjectPermission.Control);

                                        ObjectPermission15.Add(ObjectPermission.Control);

                                        ServerBrokerObjectPermission(permission_type, ObjectPermission15, role, ObjectName, database);
                                        break;

                                    // Receive is handled only under endpoints and database roles
                                    // in this method. Under any other class, a Receive row makes
                                    // no call.
                                    case (int)PermissionNameValue.Receive:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission14 = new ObjectPermissionSet(ObjectPermission.Receive);

                                        ObjectPermission14.Add(ObjectPermission.Receive);
                                        ServerBrokerObjectPermission(permission_type, ObjectPermission14, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.References:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission13 = new ObjectPermissionSet(ObjectPermission.References);

                                        ObjectPermission13.Add(ObjectPermission.References);

                                        ServerBrokerObjectPermission(permission_type, ObjectPermission13, role, ObjectName, database);
                                        break;

                                    case (int)PermissionNameValue.Select:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission12 = new ObjectPermissionSet(ObjectPermission.Select);

                                        ObjectPermission12.Add(ObjectPermission.Select);

                                        ServerBrokerObjectPermission(permission_type, ObjectPermission12, role, ObjectName, database);
                                        break;

                                    case (int)PermissionNameValue.Takeownership:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission11 = new ObjectPermissionSet(ObjectPermission.TakeOwnership);

                                        ObjectPermission11.Add(ObjectPermission.TakeOwnership);

                                        ServerBrokerObjectPermission(permission_type, ObjectPermission11, role, ObjectName, database);
                                        break;

                                    case (int)PermissionNameValue.Viewdefination:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission1 = new ObjectPermissionSet(ObjectPermission.ViewDefinition);

                                        ObjectPermission1.Add(ObjectPermission.ViewDefinition);

                                        ServerBrokerObjectPermission(permission_type, ObjectPermission1, role, ObjectName, database);
                                        break;
                                }
                                break;


                            case (int)Objectclassvalues.Extendedstoredprocedure:

                                // Extended stored procedures are handled only when dbase.Name
                                // equals dbMaster, and there is no containment test at all. In any
                                // other database every True cell of this class throws.
                                if (dbase.Name == dbMaster)
                                {
                                    // Inside dbMaster, Alter, Control, Execute, Take Ownership and
                                    // View Definition reach
                                    // ExtendedStoredProcedureRoleObjectPermission with the column
                                    // 5 name as given.
                                    switch (Permission_name)
                                    {
                                        case (int)PermissionNameValue.Alter:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission11 = new ObjectPermissionSet(ObjectPermission.Alter);

                                            ObjectPermission11.Add(ObjectPermission.Alter);

                                            ExtendedStoredProcedureRoleObjectPermission(permission_type, ObjectPermission11, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.Control:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);

                                            ObjectPermissionSet ObjectPermission10 = new ObjectPermissionSet(ObjectPermission.Control);

                                            ObjectPermission10.Add(ObjectPermission.Control);

                                            ExtendedStoredProcedureRoleObjectPermission(permission_type, ObjectPermission10, role, ObjectName, database);
                                            break;

                                        case (int)PermissionNameValue.Execute:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission9 = new ObjectPermissionSet(ObjectPermission.Execute);

                                            ObjectPermission9.Add(ObjectPermission.Execute);

                                            ExtendedStoredProcedureRoleObjectPermission(permission_type, ObjectPermission9, role, ObjectName, database);
                                            break;



                                        case (int)PermissionNameValue.Takeownership:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission8 = new ObjectPermissionSet(ObjectPermission.TakeOwnership);

                                            ObjectPermission8.Add(ObjectPermission.TakeOwnership);

                                            ExtendedStoredProcedureRoleObjectPermission(permission_type, ObjectPermission8, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.Viewdefination:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission1 = new ObjectPermissionSet(ObjectPermission.ViewDefinition);

                                            ObjectPermission1.Add(ObjectPermission.ViewDefinition);

                                            ExtendedStoredProcedureRoleObjectPermission(permission_type, ObjectPermission1, role, ObjectName, database);
                                            break;
                                    }
                                }
                                else
                                {
                                    // Thrown for every extended stored procedure cell outside
                                    // dbMaster, whatever the object name. Rows of this class only
                                    // make calls when database names that database.
                                    throw new FailedOperationException("Permissions on server scoped catalog views or system stored procedures or extended stored procedures can be granted only when the current database is master. (.Net SqlClient Data Provider)");
                                }
                                break;

                            case (int)Objectclassvalues.Fulltextcatalog:

                                // Full-text catalogs pass in dbMaster or when
                                // dbase.FullTextCatalogs contains the name. They then accept
                                // Alter, Control, References, Take Ownership and View Definition
                                // through FullTextCatalogObjectPermission.
                                if (dbase.Name == dbMaster || dbase.FullTextCatalogs.Contains(ObjectName))
                                {
                                    switch (Permission_name)
                                    {
                                        case (int)PermissionNameValue.Alter:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission5 = new ObjectPermissionSet(ObjectPermission.Alter);

                                            ObjectPermission5.Add(ObjectPermission.Alter);

                                            FullTextCatalogObjectPermission(permission_type, ObjectPermission5, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.Control:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission4 = new ObjectPermissionSet(ObjectPermission.Control);

                                            ObjectPermission4.Add(ObjectPermission.Control);

                                            FullTextCatalogObjectPermission(permission_type, ObjectPermission4, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.References:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission3 = new ObjectPermissionSet(ObjectPermission.References);

                                            ObjectPermission3.Add(ObjectPermission.References);

                                            FullTextCatalogObjectPermission(permission_type, ObjectPermission3, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.Takeownership:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission2 = new ObjectPermissionSet(ObjectPermission.TakeOwnership);

                                            ObjectPermission2.Add(ObjectPermission.TakeOwnership);

                                            FullTextCatalogObjectPermission(permission_type, ObjectPermission2, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.Viewdefination:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission1 = new ObjectPermissionSet(ObjectPermission.ViewDefinition);

                                            ObjectPermission1.Add(ObjectPermission.ViewDefinition);

                                            FullTextCatalogObjectPermission(permission_type, ObjectPermission1, role, ObjectName, database);
                                            break;
                                    }
                                }
                                else
                                {
                                    // A catalog name absent from a database other than dbMaster
                                    // throws here with the shared message, ending the pass.
                                    throw new FailedOperationException("Permissions on server scoped catalog views or system stored procedures or extended stored procedures can be granted only when the current database is master. (.Net SqlClient Data Provider)");
                                }
                                break;


                            // Remote service bindings, like conversation priorities and
                            // user-defined types, have an empty case. The cell is read and the
                            // table edited, but nothing is sent.
                            case (int)Objectclassvalues.Remoteservicebinding:
                                break;

                            // Tables go to TablesObjectPermission without any existence test.
                            // Handled names are Alter, Control, Delete, Insert, References,
                            // Select, Take Ownership, Update, View Change Tracking and View
                            // Definition. Execute is not among them, so an Execute row with the
                            // table class makes no call.
                            case (int)Objectclassvalues.Table:

                                switch (Permission_name)
                                {
                                    case (int)PermissionNameValue.Alter:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission12 = new ObjectPermissionSet(ObjectPermission.Alter);

                                        ObjectPermission12.Add(ObjectPermission.Alter);

                                        TablesObjectPermission(permission_type, ObjectPermission12, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Control:

                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission11 = new ObjectPermissionSet(ObjectPermission.Control);

                                        ObjectPermission11.Add(ObjectPermission.Control);


                                        TablesObjectPermission(permission_type, ObjectPermission11, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Delete:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission10 = new ObjectPermissionSet(ObjectPermission.Delete);

                                        ObjectPermission10.Add(ObjectPermission.Delete);

                                        TablesObjectPermission(permission_type, ObjectPermission10, role, ObjectName, database);
                                        break;

                                    case (int)PermissionNameValue.Insert:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission9 = new ObjectPermissionSet(ObjectPermission.Insert);

                                        ObjectPermission9.Add(ObjectPermission.Insert);

                                        TablesObjectPermission(permission_type, ObjectPermission9, role, ObjectName, database);
                                        break;


                                    case (int)PermissionNameValue.References:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission8 = new ObjectPermissionSet(ObjectPermission.References);

                                        ObjectPermission8.Add(ObjectPermission.References);

                                        TablesObjectPermission(permission_type, ObjectPermission8, role, ObjectName, database);
                                        break;

                                    case (int)PermissionNameValue.Select:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission7 = new ObjectPermissionSet(ObjectPermission.Select);

                                        ObjectPermission7.Add(ObjectPermission.Select);

                                        TablesObjectPermission(permission_type, ObjectPermission7, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Takeownership:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission6 = new ObjectPermissionSet(ObjectPermission.TakeOwnership);

                                        ObjectPermission6.Add(ObjectPermission.TakeOwnership);

                                        TablesObjectPermission(permission_type, ObjectPermission6, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Update:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission5 = new ObjectPermissionSet(ObjectPermission.Update);

                                        ObjectPermission5.Add(ObjectPermission.Update);

                                        TablesObjectPermission(permission_type, ObjectPermission5, role, ObjectName, database);
                                        break;
                                    // View Change Tracking is handled only for schemas, tables,
                                    // views and database roles in this method.
                                    case (int)PermissionNameValue.Viewchangetracking:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission4 = new ObjectPermissionSet(ObjectPermission.ViewChangeTracking);

                                        ObjectPermission4.Add(ObjectPermission.ViewChangeTracking);

                                        TablesObjectPermission(permission_type, ObjectPermission4, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Viewdefination:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission3 = new ObjectPermissionSet(ObjectPermission.ViewDefinition);

                                        ObjectPermission3.Add(ObjectPermission.ViewDefinition);

                                        TablesObjectPermission(permission_type, ObjectPermission3, role, ObjectName, database);
                                        break;
                                }
                                break;


                            // One class value covers every user-defined function. The function's
                            // FunctionType, read from the server, decides which permission names
                            // are accepted.
                            case (int)Objectclassvalues.Userdefinedfunctionscalar:

                                // Unlike the other guarded classes, a failed test here raises
                                // nothing. When the database is not dbMaster and the function is
                                // absent, the case breaks and the cell is dropped silently.
                                if (dbase.Name == dbMaster || dbase.UserDefinedFunctions.Contains(ObjectName))
                                {
                                    // The function is fetched by name from
                                    // dbase.UserDefinedFunctions so that its FunctionType can be
                                    // read. The three branches below test it in turn.
                                    Microsoft.SqlServer.Management.Smo.UserDefinedFunction functiontype = dbase.UserDefinedFunctions[ObjectName];

                                    // Inline functions accept Alter, Control, Delete, Insert,
                                    // References, Select, Take Ownership, Update and View
                                    // Definition, but not Execute. Every branch ends in the same
                                    // UserDefinedFunctionObjectPermission call, so the branches
                                    // differ only in which names they let through.
                                    if (functiontype.FunctionType.Equals(Microsoft.SqlServer.Management.Smo.UserDefinedFunctionType.Inline))
                                    {
                                        switch (Permission_name)
                                        {
                                            case (int)PermissionNameValue.Alter:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission20 = new ObjectPermissionSet(ObjectPermission.Alter);

                                                ObjectPermission20.Add(ObjectPermission.Alter);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission20, role, ObjectName, database);
                                                break;
                                            case (int)PermissionNameValue.Control:

                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission30 = new ObjectPermissionSet(ObjectPermission.Control);

                                                ObjectPermission30.Add(ObjectPermission.Control);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission30, role, ObjectName, database);
                                                break;

                                            case (int)PermissionNameValue.Delete:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission29 = new ObjectPermissionSet(ObjectPermission.Delete);

                                                ObjectPermission29.Add(ObjectPermission.Delete);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission29, role, ObjectName, database);
                                                break;
                                            case (int)PermissionNameValue.Insert:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission28 = new ObjectPermissionSet(ObjectPermission.Insert);

                                                ObjectPermission28.Add(ObjectPermission.Insert);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission28, role, ObjectName, database);
                                                break;
                                            case (int)PermissionNameValue.References:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission27 = new ObjectPermissionSet(ObjectPermission.References);

                                                ObjectPermission27.Add(ObjectPermission.References);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission27, role, ObjectName, database);
                                                break;
                                            case (int)PermissionNameValue.Select:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission26 = new ObjectPermissionSet(ObjectPermission.Select);

                                                ObjectPermission26.Add(ObjectPermission.Select);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission26, role, ObjectName, database);
                                                break;
                                            case (int)PermissionNameValue.Takeownership:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission25 = new ObjectPermissionSet(ObjectPermission.TakeOwnership);

                                                ObjectPermission25.Add(ObjectPermission.TakeOwnership);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission25, role, ObjectName, database);
                                                break;
                                            case (int)PermissionNameValue.Update:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission24 = new ObjectPermissionSet(ObjectPermission.Update);

                                                ObjectPermission24.Add(ObjectPermission.Update);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission24, role, ObjectName, database);
                                                break;
                                            case (int)PermissionNameValue.Viewdefination:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission23 = new ObjectPermissionSet(ObjectPermission.ViewDefinition);

                                                ObjectPermission23.Add(ObjectPermission.ViewDefinition);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission23, role, ObjectName, database);
                                                break;
                                        }
                                    }
                                    else if (functiontype.FunctionType.Equals(Microsoft.SqlServer.Management.Smo.UserDefinedFunctionType.Scalar))
                                    {
                                        // Scalar functions accept Alter, Control, Execute,
                                        // References, Take Ownership and View Definition; Select,
                                        // Insert, Update and Delete rows make no call. Example: an
                                        // Execute row reaches the helper for a scalar function,
                                        // but the same row for an inline function does not.
                                        switch (Permission_name)
                                        {
                                            case (int)PermissionNameValue.Alter:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission22 = new ObjectPermissionSet(ObjectPermission.Alter);

                                                ObjectPermission22.Add(ObjectPermission.Alter);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission22, role, ObjectName, database);
                                                break;
                                            case (int)PermissionNameValue.Control:

                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission31 = new ObjectPermissionSet(ObjectPermission.Control);

                                                ObjectPermission31.Add(ObjectPermission.Control);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission31, role, ObjectName, database);
                                                break;
                                            case (int)PermissionNameValue.Execute:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission21 = new ObjectPermissionSet(ObjectPermission.Execute);

                                                ObjectPermission21.Add(ObjectPermission.Execute);


                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission21, role, ObjectName, database);
                                                break;

                                            case (int)PermissionNameValue.References:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission20 = new ObjectPermissionSet(ObjectPermission.References);

                                                ObjectPermission20.Add(ObjectPermission.References);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission20, role, ObjectName, database);
                                                break;

                                            case (int)PermissionNameValue.Takeownership:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission19 = new ObjectPermissionSet(ObjectPermission.TakeOwnership);

                                                ObjectPermission19.Add(ObjectPermission.TakeOwnership);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission19, role, ObjectName, database);
                                                break;
                                            case (int)PermissionNameValue.Viewdefination:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission18 = new ObjectPermissionSet(ObjectPermission.ViewDefinition);

                                                ObjectPermission18.Add(ObjectPermission.ViewDefinition);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission18, role, ObjectName, database);
                                                break;
                                        }
                                    }
                                    else if (functiontype.FunctionType.Equals(Microsoft.SqlServer.Management.Smo.UserDefinedFunctionType.Table))
                                    {

                                        // Table-valued functions accept Alter, Control,
                                        // References, Select, Take Ownership and View Definition.
                                        // A FunctionType other than inline, scalar or table
                                        // matches none of the three branches, and the cell is
                                        // dropped.
                                        switch (Permission_name)
                                        {
                                            case (int)PermissionNameValue.Alter:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission17 = new ObjectPermissionSet(ObjectPermission.Alter);

                                                ObjectPermission17.Add(ObjectPermission.Alter);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission17, role, ObjectName, database);
                                                break;


                                            case (int)PermissionNameValue.Control:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission16 = new ObjectPermissionSet(ObjectPermission.Control);

                                                ObjectPermission16.Add(ObjectPermission.Control);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission16, role, ObjectName, database);
                                                break;


                                            case (int)PermissionNameValue.References:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission15 = new ObjectPermissionSet(ObjectPermission.References);

                                                ObjectPermission15.Add(ObjectPermission.References);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission15, role, ObjectName, database);
                                                break;
                                            case (int)PermissionNameValue.Select:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission14 = new ObjectPermissionSet(ObjectPermission.Select);

                                                ObjectPermission14.Add(ObjectPermission.Select);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission14, role, ObjectName, database);
                                                break;

                                            case (int)PermissionNameValue.Takeownership:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission13 = new ObjectPermissionSet(ObjectPermission.TakeOwnership);

                                                ObjectPermission13.Add(ObjectPermission.TakeOwnership);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission13, role, ObjectName, database);
                                                break;
                                            case (int)PermissionNameValue.Viewdefination:
                                                permission_type = GetPermissionTypeValue(PermissionTypeName);
                                                ObjectPermissionSet ObjectPermission12 = new ObjectPermissionSet(ObjectPermission.ViewDefinition);

                                                ObjectPermission12.Add(ObjectPermission.ViewDefinition);

                                                UserDefinedFunctionObjectPermission(permission_type, ObjectPermission12, role, ObjectName, database);
                                                break;
                                        }
                                    }



                                }
                                // Leaves the class switch on every user-defined function path,
                                // including a failed guard and an unmatched FunctionType.
                                break;

                            // User-defined types have an empty case: no guard, no helper and no
                            // exception.
                            case (int)Objectclassvalues.Userdefinedtype:
                                break;

                            case (int)Objectclassvalues.Certificate:

                                // Certificates follow the master-or-contains rule against
                                // dbase.Certificates. Accepted names are Alter, Control,
                                // References, Take Ownership and View Definition, sent to
                                // CertificateObjectPermission.
                                if (dbase.Name == dbMaster || dbase.Certificates.Contains(ObjectName))
                                {
                                    switch (Permission_name)
                                    {
                                        case (int)PermissionNameValue.Alter:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission5 = new ObjectPermissionSet(ObjectPermission.Alter);

                                            ObjectPermission5.Add(ObjectPermission.Alter);

                                            CertificateObjectPermission(permission_type, ObjectPermission5, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.Control:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission4 = new ObjectPermissionSet(ObjectPermission.Control);

                                            ObjectPermission4.Add(ObjectPermission.Control);

                                            CertificateObjectPermission(permission_type, ObjectPermission4, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.References:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission3 = new ObjectPermissionSet(ObjectPermission.References);

                                            ObjectPermission3.Add(ObjectPermission.References);

                                            CertificateObjectPermission(permission_type, ObjectPermission3, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.Takeownership:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission2 = new ObjectPermissionSet(ObjectPermission.TakeOwnership);

                                            ObjectPermission2.Add(ObjectPermission.TakeOwnership);

                                            CertificateObjectPermission(permission_type, ObjectPermission2, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.Viewdefination:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission1 = new ObjectPermissionSet(ObjectPermission.ViewDefinition);

                                            ObjectPermission1.Add(ObjectPermission.ViewDefinition);

                                            CertificateObjectPermission(permission_type, ObjectPermission1, role, ObjectName, database);
                                            break;
                                    }
                                }
                                else
                                {
                                    // A certificate name absent from a database other than
                                    // dbMaster throws with the shared message. Earlier cells keep
                                    // their effects.
                                    throw new FailedOperationException("Permissions on server scoped catalog views or system stored procedures or extended stored procedures can be granted only when the current database is master. (.Net SqlClient Data Provider)");
                                }

                                break;

                            case (int)Objectclassvalues.Symmetrickey:

                                // Symmetric keys pass in dbMaster or when dbase.SymmetricKeys
                                // contains the name. They accept the same five names as
                                // certificates, sent to SymmetricKeyObjectPermission, and any
                                // other name passes the guard but makes no call.
                                if (dbase.Name == dbMaster || dbase.SymmetricKeys.Contains(ObjectName))
                                {
                                    switch (Permission_name)
                                    {
                                        case (int)PermissionNameValue.Alter:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission12 = new ObjectPermissionSet(ObjectPermission.Alter);

                                            ObjectPermission12.Add(ObjectPermission.Alter);

                                            SymmetricKeyObjectPermission(permission_type, ObjectPermission12, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.Control:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission11 = new ObjectPermissionSet(ObjectPermission.Control);

                                            ObjectPermission11.Add(ObjectPermission.Control);

                                            SymmetricKeyObjectPermission(permission_type, ObjectPermission11, role, ObjectName, database);
                                            break;

                                        case (int)PermissionNameValue.References:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission10 = new ObjectPermissionSet(ObjectPermission.References);

                                            ObjectPermission10.Add(ObjectPermission.References);

                                            SymmetricKeyObjectPermission(permission_type, ObjectPermission10, role, ObjectName, database);
                                            break;

                                        case (int)PermissionNameValue.Takeownership:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission9 = new ObjectPermissionSet(ObjectPermission.TakeOwnership);

                                            ObjectPermission9.Add(ObjectPermission.TakeOwnership);

                                            SymmetricKeyObjectPermission(permission_type, ObjectPermission9, role, ObjectName, database);
                                            break;
                                        case (int)PermissionNameValue.Viewdefination:
                                            permission_type = GetPermissionTypeValue(PermissionTypeName);
                                            ObjectPermissionSet ObjectPermission1 = new ObjectPermissionSet(ObjectPermission.ViewDefinition);

                                            ObjectPermission1.Add(ObjectPermission.ViewDefinition);

                                            SymmetricKeyObjectPermission(permission_type, ObjectPermission1, role, ObjectName, database);
                                            break;
                                    }

                                }
                                else
                                {
                                    // Throws for a symmetric key name absent from a database other
                                    // than dbMaster, ending the pass at this cell like the other
                                    // guarded classes.
                                    throw new FailedOperationException("Permissions on server scoped catalog views or system stored procedures or extended stored procedures can be granted only when the current database is master. (.Net SqlClient Data Provider)");
                                }

                                break;

                            // Database users accept Alter, Control, Impersonate and View
                            // Definition through UserObjectPermission, with no existence test on
                            // the user.
                            case (int)Objectclassvalues.User:

                                switch (Permission_name)
                                {
                                    case (int)PermissionNameValue.Alter:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission4 = new ObjectPermissionSet(ObjectPermission.Alter);

                                        ObjectPermission4.Add(ObjectPermission.Alter);

                                        UserObjectPermission(permission_type, ObjectPermission4, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Control:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission3 = new ObjectPermissionSet(ObjectPermission.Control);

                                        ObjectPermission3.Add(ObjectPermission.Control);

                                        UserObjectPermission(permission_type, ObjectPermission3, role, ObjectName, database);
                                        break;
                                    // Impersonate is accepted only for users and database roles in
                                    // this method.
                                    case (int)PermissionNameValue.Impersonate:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission2 = new ObjectPermissionSet(ObjectPermission.Impersonate);

                                        ObjectPermission2.Add(ObjectPermission.Impersonate);

                                        UserObjectPermission(permission_type, ObjectPermission2, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Viewdefination:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission1 = new ObjectPermissionSet(ObjectPermission.ViewDefinition);

                                        ObjectPermission1.Add(ObjectPermission.ViewDefinition);

                                        UserObjectPermission(permission_type, ObjectPermission1, role, ObjectName, database);
                                        break;
                                }
                                break;

                            // Views go to ViewObjectPermission without any existence test. They
                            // accept the same ten names as tables: Alter, Control, Delete, Insert,
                            // References, Select, Take Ownership, Update, View Change Tracking and
                            // View Definition.
                            case (int)Objectclassvalues.View:

                                switch (Permission_name)
                                {
                                    case (int)PermissionNameValue.Alter:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission14 = new ObjectPermissionSet(ObjectPermission.Alter);

                                        ObjectPermission14.Add(ObjectPermission.Alter);

                                        ViewObjectPermission(permission_type, ObjectPermission14, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Control:

                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission13 = new ObjectPermissionSet(ObjectPermission.Control);

                                        ObjectPermission13.Add(ObjectPermission.Control);


                                        ViewObjectPermission(permission_type, ObjectPermission13, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Delete:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission12 = new ObjectPermissionSet(ObjectPermission.Delete);

                                        ObjectPermission12.Add(ObjectPermission.Delete);

                                        ViewObjectPermission(permission_type, ObjectPermission12, role, ObjectName, database);
                                        break;

                                    case (int)PermissionNameValue.Insert:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission11 = new ObjectPermissionSet(ObjectPermission.Insert);

                                        ObjectPermission11.Add(ObjectPermission.Insert);

                                        ViewObjectPermission(permission_type, ObjectPermission11, role, ObjectName, database);
                                        break;


                                    case (int)PermissionNameValue.References:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission10 = new ObjectPermissionSet(ObjectPermission.References);

                                        ObjectPermission10.Add(ObjectPermission.References);

                                        ViewObjectPermission(permission_type, ObjectPermission10, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Select:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission9 = new ObjectPermissionSet(ObjectPermission.Select);

                                        ObjectPermission9.Add(ObjectPermission.Select);

                                        ViewObjectPermission(permission_type, ObjectPermission9, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Takeownership:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission8 = new ObjectPermissionSet(ObjectPermission.TakeOwnership);

                                        ObjectPermission8.Add(ObjectPermission.TakeOwnership);

                                        ViewObjectPermission(permission_type, ObjectPermission8, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Update:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission7 = new ObjectPermissionSet(ObjectPermission.Update);

                                        ObjectPermission7.Add(ObjectPermission.Update);

                                        ViewObjectPermission(permission_type, ObjectPermission7, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Viewchangetracking:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission6 = new ObjectPermissionSet(ObjectPermission.ViewChangeTracking);

                                        ObjectPermission6.Add(ObjectPermission.ViewChangeTracking);

                                        ViewObjectPermission(permission_type, ObjectPermission6, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Viewdefination:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission1 = new ObjectPermissionSet(ObjectPermission.ViewDefinition);

                                        ObjectPermission1.Add(ObjectPermission.ViewDefinition);

                                        ViewObjectPermission(permission_type, ObjectPermission1, role, ObjectName, database);
                                        break;
                                }
                                break;


                            // Database roles accept the widest set of names in this method,
                            // including Connect, Send, Receive and Impersonate. All of them go to
                            // DatabaseRoleObjectPermission, with ObjectName and role passed as
                            // separate arguments.
                            case (int)Objectclassvalues.DataBaseRole:
                                // Resolves the role again from SMOConnection by database and role
                                // name. The helper calls in this case still pass the names, not
                                // this object.
                                Microsoft.SqlServer.Management.Smo.DatabaseRole db_dts_adm = SMOConnection.Databases[database].Roles[role];
                                switch (Permission_name)
                                {
                                    case (int)PermissionNameValue.Alter:

                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission15 = new ObjectPermissionSet(ObjectPermission.Alter);

                                        ObjectPermission15.Add(ObjectPermission.Alter);

                                        DatabaseRoleObjectPermission(permission_type, ObjectPermission15, role, ObjectName, database);
                                        break;
                                    // Connect is handled only for database roles here, so a
                                    // Connect row of any other class makes no call.
                                    case (int)PermissionNameValue.Connect:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission14 = new ObjectPermissionSet(ObjectPermission.Connect);

                                        ObjectPermission14.Add(ObjectPermission.Connect);

                                        DatabaseRoleObjectPermission(permission_type, ObjectPermission14, role, ObjectName, database);
                                        break;

                                    case (int)PermissionNameValue.Control:

                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission13 = new ObjectPermissionSet(ObjectPermission.Control);

                                        ObjectPermission13.Add(ObjectPermission.Control);

                                        DatabaseRoleObjectPermission(permission_type, ObjectPermission13, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Delete:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission12 = new ObjectPermissionSet(ObjectPermission.Delete);

                                        ObjectPermission12.Add(ObjectPermission.Delete);

                                        DatabaseRoleObjectPermission(permission_type, ObjectPermission12, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Execute:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission11 = new ObjectPermissionSet(ObjectPermission.Execute);

                                        ObjectPermission11.Add(ObjectPermission.Execute);

                                        DatabaseRoleObjectPermission(permission_type, ObjectPermission11, role, ObjectName, database);
                                        break;

                                    case (int)PermissionNameValue.Impersonate:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission1 = new ObjectPermissionSet(ObjectPermission.Impersonate);

                                        ObjectPermission1.Add(ObjectPermission.Impersonate);

                                        DatabaseRoleObjectPermission(permission_type, ObjectPermission1, role, ObjectName, database);
                                        break;

                                    case (int)PermissionNameValue.Insert:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission10 = new ObjectPermissionSet(ObjectPermission.Insert);

                                        ObjectPermission10.Add(ObjectPermission.Insert);

                                        DatabaseRoleObjectPermission(permission_type, ObjectPermission10, role, ObjectName, database);
                                        break;

                                    case (int)PermissionNameValue.Receive:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission9 = new ObjectPermissionSet(ObjectPermission.Receive);

                                        ObjectPermission9.Add(ObjectPermission.Receive);

                                        DatabaseRoleObjectPermission(permission_type, ObjectPermission9, role, ObjectName, database);
                                        break;


                                    case (int)PermissionNameValue.References:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission8 = new ObjectPermissionSet(ObjectPermission.References);

                                        ObjectPermission8.Add(ObjectPermission.References);

                                        DatabaseRoleObjectPermission(permission_type, ObjectPermission8, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Select:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission7 = new ObjectPermissionSet(ObjectPermission.Select);

                                        ObjectPermission7.Add(ObjectPermission.Select);

                                        DatabaseRoleObjectPermission(permission_type, ObjectPermission7, role, ObjectName, database);
                                        break;
                                    // Send, like Connect, appears only under database roles in
                                    // this method.
                                    case (int)PermissionNameValue.Send:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission6 = new ObjectPermissionSet(ObjectPermission.Send);

                                        ObjectPermission6.Add(ObjectPermission.Send);

                                        DatabaseRoleObjectPermission(permission_type, ObjectPermission6, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Takeownership:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission5 = new ObjectPermissionSet(ObjectPermission.TakeOwnership);

                                        ObjectPermission5.Add(ObjectPermission.TakeOwnership);

                                        DatabaseRoleObjectPermission(permission_type, ObjectPermission5, role, ObjectName, database);
                                        break;
                                    case (int)PermissionNameValue.Update:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission4 = new ObjectPermissionSet(ObjectPermission.Update);

                                        ObjectPermission4.Add(ObjectPermission.Update);

                                        DatabaseRoleObjectPermission(permission_type, ObjectPermission4, role, ObjectName, database);
                                        break;

                                    case (int)PermissionNameValue.Viewchangetracking:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission3 = new ObjectPermissionSet(ObjectPermission.ViewChangeTracking);

                                        ObjectPermission3.Add(ObjectPermission.ViewChangeTracking);

                                        DatabaseRoleObjectPermission(permission_type, ObjectPermission3, role, ObjectName, database);
                                        break;

                                    case (int)PermissionNameValue.Viewdefination:
                                        permission_type = GetPermissionTypeValue(PermissionTypeName);
                                        ObjectPermissionSet ObjectPermission2 = new ObjectPermissionSet(ObjectPermission.ViewDefinition);

                                        ObjectPermission2.Add(ObjectPermission.ViewDefinition);

                                        DatabaseRoleObjectPermission(permission_type, ObjectPermission2, role, ObjectName, database);
                                        break;
                                }

                                // Ends the last class case. After the switch, control returns to
                                // the column loop for the next column of the same row, then to the
                                // next row.
                                break;









                        }
                    }

                }
            }
        }


        #endregion
    }
}
