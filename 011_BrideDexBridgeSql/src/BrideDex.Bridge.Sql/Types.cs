/*
 * Exposes system and user-defined data types, user-defined table types and XML schema collections,
 * along with the columns, keys, constraints, indexes, properties and scripts of user-defined table
 * types. Listing and script methods are static and obtain a types wrapper from the caller's token
 * for each call. The remaining methods forward to the instance's types field. Some results are
 * reshaped here: column and index descriptions are formatted into display strings, and listings
 * become DataTables with Schema before the type name.
 */
using System;
using System.Data;
using System.Linq;
using System.Security.Permissions;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using BrideDex.Wrapper.Sql.DataContract;
using BrideDex.Wrapper.Sql.DataContract.Programmability;
using BrideDex.Wrapper.Sql.DataContract.Table;

namespace BrideDex.Bridge.Sql
{
    public class Types
    {
        private Wrapper.Sql.Types types;

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "System Type")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public string[] GetSystemDatatype(string database = null)
        {
            // Returns the system type names as the wrapper provides them for the given database,
            // or null.
            return types.GetSystemDataTypes(database);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Type")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetUserDefinedDatatype(string token, string database)
        {
            var resources = Connection.GetTypes(token).GetUserDefinedDataTypes(database);
            // The ordered pairs put Schema first and then Type, filled from each entry's Name.
            return resources.ToDataTable(new OrderedDictionary<string, string>
            {
                    {"Schema", "Schema"},
                    {"Type", "Name"}
            });
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Type")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Table Type")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetUserDefinedTabletype(string token, string database)
        {
            // Table types use the same two-column Schema/Type layout as the other user-defined
            // type listings.
            var resources = Connection.GetTypes(token).GetUserDefinedTableTypes(database);
            return resources.ToDataTable(new OrderedDictionary<string, string>
            {
                    {"Schema", "Schema"},
                    {"Type", "Name"}
            });
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Type")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Table Type")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetUserDefinedtype(string token, string database)
        {
            // Also accepts the User Table Type role, like GetUserDefinedTabletype, even though it
            // lists user-defined types.
            var resources = Connection.GetTypes(token).GetUserDefinedTypes(database);
            return resources.ToDataTable(new OrderedDictionary<string, string>
            {
                {"Schema", "Schema"},
                {"Type", "Name"}
            });
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User XMLSchema Collections")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetXMLSchema(string token, string database)
        {
            // XML schema collections come back as a single XmlSchema column filled from Name.
            return Connection.GetTypes(token).GetXMLSchemaCollections(database).ToDataTable("XmlSchema", "Name");
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Table Type")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Database")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public string[] GetColumnsName(string tablename = null, string database = null)
        {
            var resources = types.GetUserDefinedColumProperties(tablename, database);
            // Each column becomes Name(optional "PK,"type,nullability). A primary key int column
            // Id that disallows nulls gives "Id(PK,int,not null)". A nullable varchar Note gives
            // "Note(varchar,null)".
            return resources.Select(a => string.Format("{0}({1}{2},{3})", a.Name, a.PrimaryKey ? "PK," : string.Empty,
                a.DataType, a.AllowNulls ? "null" : "not null")).ToArray();
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Table Type")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Database")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public string[] GetKeys(string tablename = null, string database = null)
        {
            // Key names for the table type are returned as the wrapper's string array.
            return types.GetKeys(tablename, database);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Table Type")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Database")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public string[] GetConstraints(string tablename = null, string database = null)
        {
            return types.GetConstraints(tablename, database);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Table Type")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Database")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public System.Collections.Generic.List<UserDefinedIndexProperties> GetIndexProperty(string tablename = null,
            string database = null)
        {
            // Returns the full index property objects, unlike GetIndexes, which reduces each index
            // to a display string.
            return types.GetIndexProperties(tablename, database);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Table Type")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Database")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public string[] GetIndexes(string tablename = null, string database = null)
        {
            var resources = types.GetIndexes(tablename, database);
            // Each index becomes "Name (clustering,uniqueness)". A clustered unique IX_A gives
            // "IX_A (Clustered,Unique)". A plain index gives "IX_B (Non Clustered,Non Unique)".
            return resources.Select(a => string.Format("{0} ({1},{2})", a.Name, a.Clustered ? "Clustered" : "Non Clustered", 
                a.Unique ? "Unique" : "Non Unique")).ToArray();
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Table Type")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Database")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public System.Collections.Generic.List<ColumnProperties> GetColumnProperties(string table = null,
            string database = null)
        {
            // Uses the same wrapper call as GetColumnsName but returns the ColumnProperties
            // objects without formatting.
            return types.GetUserDefinedColumProperties(table, database);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Extend Properties")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Table Type")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Database")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public System.Collections.Generic.List<DBExtendedProperties> GetUserDeifnedColumnExtendProperty(
            string table = null, string database = null, string columnname = null)
        {
            // A null columnname is forwarded unchanged to the wrapper.
            return types.GetUserdefinedColumnsExtendProperties(table, database, columnname);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Type")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public UserDefinedDataTypeProperties GetUserDefinedDatatypeProperty(string type = null, string database = null)
        {
            return types.GetUserDefinedDataTypeProperties(type, database);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Table Type")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Databases")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public UserDefinedTableTypeProperties GetUserDefinedTableProperty(string type = null, string database = null)
        {
            return types.GetUserDefinedTableTypeProperties(type, database);
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Scripts")]
        [PrincipalPermission(SecurityAction.Demand, Role = "User Table Type")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static string GetScript(string token, string objecttype, string objectname, string schema = null,
            string database = null)
        {
            // The object type string is parsed case-insensitively against DatabaseObjects. An
            // unknown name throws ArgumentException.
            var types = (Wrapper.Sql.DatabaseObjects)Enum.Parse(typeof(Wrapper.Sql.DatabaseObjects), objecttype, true);
            var sql = Connection.GetTypes(token);
            var sqlscript = string.Empty;
            // Only the three type-related members are handled. Each passes objectname, schema and
            // database straight to its own scripting call.
            switch (types)
            {
                case Wrapper.Sql.DatabaseObjects.Type:
                    sqlscript = sql.GetUserDefinedTypeScript(objectname, schema, database);
                    break;
                case Wrapper.Sql.DatabaseObjects.UserdefinedDataType:
                    sqlscript = sql.GetUserDefinedDataTypeScript(objectname, schema, database);
                    break;
                case Wrapper.Sql.DatabaseObjects.UserdefinedTableTpe:
                    sqlscript = sql.GetUserDefinedTableTypeScript(objectname, schema, database);
                    break;
            }

            // Any other DatabaseObjects value falls through and returns the empty string.
            return sqlscript;
        }
    }
}
