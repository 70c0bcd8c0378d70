/*
 * Lists the objects on which an application role holds permissions in a named database, then pairs
 * each object with its explicit permissions. GetApplicationSecurablePermitted walks the SMO
 * permission enumeration for the role, keeps one entry per object name, and labels each entry with
 * a display type chosen from its object class. GetApplicationSecurableProperties calls it, sorts
 * the entries by schema then name, and fetches each entry's explicit permissions through
 * GetApplicationRolesPermissionsExplicit. Both methods work against the server held in
 * SMOConnection.
 */
using Smo = Microsoft.SqlServer.Management.Smo;
using BrideDex.Aura.Enumeration;
using BrideDex.Wrapper.Sql.DataContract;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BrideDex.Wrapper.Sql
{
  public partial class Role : DatabaseInfo
  {
    /// <summary>
    /// The database name is checked first and the role name only after the database is found. A
    /// missing name throws ArgumentNullException, and an unknown database throws a plain Exception.
    /// If the role is not an application role of that database, an empty list is returned.
    /// </summary>
    public List<Securables_Secuarble> GetApplicationSecurablePermitted(string database, string rolename)
    {
      DataTable table = new DataTable();
      // Used only as a set of object names already seen; the stored value 0 has no meaning.
      Dictionary<String, Int32> ht = new Dictionary<string, int>();
      // A scratch object reused on every pass; each entry is later copied into a fresh instance so
      // the list items do not share one object.
      Securables_Secuarble securables = new Securables_Secuarble();
      List<Securables_Secuarble> secur = new List<Securables_Secuarble>();
      if (string.IsNullOrEmpty(database))
        throw new ArgumentNullException("Database Name Is Null,Select Any Database Name");
      Smo.Database datab = this.SMOConnection.Databases[database];
      if (datab != null)
      {
        if (string.IsNullOrEmpty(rolename))
          throw new ArgumentNullException("Role Name Is Null,Select any Role Name");
        if (datab.ApplicationRoles[rolename] != null)
        {
          // The enumeration yields one item per granted permission, so an object with SELECT and
          // INSERT appears twice. The name check keeps only the first. Two objects with the same
          // name in different schemas also collapse into one entry.
          foreach (ObjectPermissionInfo permissionInfo in datab.EnumObjectPermissions(rolename))
          {
            if (!ht.ContainsKey(permissionInfo.ObjectName))
            {
              ht.Add(permissionInfo.ObjectName, 0);
              securables.Name = permissionInfo.ObjectName;
              string objectname = permissionInfo.ObjectName;
              securables.Scheme = permissionInfo.ObjectSchema;
              // Objects and columns get their type from GetApplicationTypeName. The other classes
              // are matched by comparing enum names as strings, and any unmatched class falls back
              // to its own name.
              if (permissionInfo.ObjectClass.Equals(ObjectClass.ObjectOrColumn))
                securables.Type = this.GetApplicationTypeName(database, rolename, objectname);
              else if (permissionInfo.ObjectClass.ToString() == DatabaseObjectTypes.DatabaseRole.ToString())
                securables.Type = Role.dbgridDatabaseRole;
              else if (permissionInfo.ObjectClass.ToString() == DatabaseObjectTypes.ApplicationRole.ToString())
                securables.Type = Role.dbgridApplicationRole;
              else if (permissionInfo.ObjectClass.ToString() == DatabaseObjectTypes.SqlAssembly.ToString())
                securables.Type = Role.dbAssembly;
              else if (permissionInfo.ObjectClass.ToString() == DatabaseObjectTypes.AsymmetricKey.ToString())
                securables.Type = Role.dbgridAssymetricKey;
              else if (permissionInfo.ObjectClass.ToString() == DatabaseObjectTypes.FullTextCatalog.ToString())
                securables.Type = Role.dbgridfulltextcatalog;
              else if (permissionInfo.ObjectClass.ToString() == DatabaseObjectTypes.SymmetricKey.ToString())
                securables.Type = Role.dbgridSymmetricKeys;
              else if (permissionInfo.ObjectClass.ToString() == DatabaseObjectTypes.UserDefinedFunction.ToString())
              {
                // The function is looked up by name and schema, and its inline, scalar or
                // table-valued kind picks the label.
                UserDefinedFunction definedFunction = datab.UserDefinedFunctions[permissionInfo.ObjectName, permissionInfo.ObjectSchema];
                if (definedFunction.FunctionType.Equals(UserDefinedFunctionType.Inline))
                  securables.Type = Role.dbgridInlinefunction;
                if (definedFunction.FunctionType.Equals(UserDefinedFunctionType.Scalar))
                  securables.Type = Role.dbgridScalarFunctions;
                if (definedFunction.FunctionType.Equals(UserDefinedFunctionType.Table))
                  securables.Type = Role.dbgridTableValuesFunction;
              }
              else if (permissionInfo.ObjectClass.ToString() == DatabaseObjectTypes.UserDefinedAggregate.ToString())
                securables.Type = "Aggregate function";
              else if (permissionInfo.ObjectClass.ToString() == DatabaseObjectTypes.UserDefinedTableTypes.ToString())
                securables.Type = Role.dbgridUserdefiendtabletypes;
              else if (permissionInfo.ObjectClass.ToString() == DatabaseObjectTypes.UserDefinedDataType.ToString())
                securables.Type = Role.dbgriduserdefineddatatypes;
              else if (permissionInfo.ObjectClass.ToString() == DatabaseObjectTypes.XmlSchemaCollection.ToString())
                securables.Type = Role.dbgridXMLSchema;
              else if (permissionInfo.ObjectClass.ToString() == DatabaseObjectTypes.ExtendedStoredProcedure.ToString())
                securables.Type = Role.dbgridExtendedStoredProcedure;
              else
                securables.Type = permissionInfo.ObjectClass.ToString();
              // Copies the scratch values into a new item, so later passes that overwrite the
              // scratch object leave earlier entries intact.
              secur.Add(new Securables_Secuarble { Scheme = securables.Scheme, Name = securables.Name, Type = securables.Type });
            }
          }
          DataColumn column1 = new DataColumn("Name", Type.GetType("System.String"));
          DataColumn column2 = new DataColumn("Type", Type.GetType("System.String"));
          DataColumn column3 = new DataColumn("Schema", Type.GetType("System.String"));
          table.Columns.Add(column3);
          table.Columns.Add(column1);
          table.Columns.Add(column2);
          foreach (Securables_Secuarble sc in secur.OrderBy(Browse => Browse.Scheme).ThenBy(Browse => Browse.Name).ToList())
          {
            DataRow row = table.NewRow();
            row["Name"] = sc.Name;
            row["Type"] = sc.Type;
            row["Schema"] = sc.Scheme;
            table.Rows.Add(row);
          }
        }
      }
      else
        throw new Exception("Database Does Not Found,Specify Valid Database Name");
      // The list is in enumeration order, not the schema-then-name order used for the table rows.
      return secur;
    }
    /// <summary>
    /// Builds the role's securables view, with the role name, its permitted objects and one
    /// explicit-permission record per object.
    /// </summary>
    private DataContract.Securables GetApplicationSecurableProperties(string database, string rolename)
    {
      // Holds only the latest permission list; each pass copies it with ToList into a new record.
      Permission_Explicit exp = new Permission_Explicit();
      List<Permission_Explicit> explicits1 = new List<Permission_Explicit>();
      DataContract.Securables securables = new DataContract.Securables();
      securables.Name = rolename;
      securables.Securable = this.GetApplicationSecurablePermitted(database, rolename);
      // Sorting by schema then name puts (dbo, Zeta) before (sales, Alpha), so ExplicitPermission
      // follows that order.
      foreach (Securables_Secuarble securables1 in securables.Securable.OrderBy(sec => sec.Scheme).ThenBy(sec => sec.Name).ToList())
      {
        exp.Permission = this.GetApplicationRolesPermissionsExplicit(database, rolename, securables1.Scheme, securables1.Name, securables1.Type);
        explicits1.Add(new Permission_Explicit { Permission = exp.Permission.ToList(), PermissionName = securables1.Name, Schema = securables1.Scheme });
      }
      securables.ExplicitPermission = explicits1;
      return securables;
    }
  }
}
