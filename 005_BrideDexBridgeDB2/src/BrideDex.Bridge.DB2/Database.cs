/*
 * Exposes database-wide DB2 catalog lists as DataTables keyed by a session token: schemas, table
 * spaces, triggers, indexes, packages and grantees. Each call resolves the token through
 * Connection.GetDatabase, which throws for an unknown or expired token. It then runs the matching
 * Database wrapper query and passes display header names to AssignHeader.
 */
using System.Data;
using BrideDex.Aura.Instruments;

namespace BrideDex.Bridge.DB2
{
    public class Database
    {
        public static DataTable Schemas(string token)
        {
            return Connection.GetDatabase(token).Schemas().AssignHeader("Name", "Create Time");
        }

        public static DataTable TableSpaces(string token)
        {
            return Connection.GetDatabase(token).TableSpaces().AssignHeader("TableSpace", "Type", "DataType");
        }

        public static DataTable Triggers(string token, string schema)
        {
            return Connection.GetDatabase(token).Triggers(schema).AssignHeader("Name", "Schema", "TriggerEvent", "TableName", "Remarks");
        }

        /// <summary>
        /// Script is returned as the wrapper produces it, without AssignHeader.
        /// </summary>
        public static DataTable Script(string token, string name, string schema, string type)
        {
            return Connection.GetDatabase(token).Script(name, schema, type);
        }

        public static DataTable Indexes(string token, string schema)
        {
            return Connection.GetDatabase(token).Indexes(schema).AssignHeader("Name", "Schema", "Unique", "Type", "TableName");
        }

        public static DataTable IndexColumns(string token, string index, string schema)
        {
            return Connection.GetDatabase(token).IndexColumns(index, schema).AssignHeader("Name", "ColumnSequence", "ColumnOrder");
        }

        public static DataTable Packages(string token, string schema)
        {
            return Connection.GetDatabase(token).Packages(schema).AssignHeader("Package", "BoundBy", "Valid");
        }

        public static DataTable UserGroups(string token, string type)
        {
            return Connection.GetDatabase(token).UserGroups(type).AssignHeader("Grantee", "Grantor");
        }

        /// <summary>
        /// Goes through UserGroups with the fixed grantee code "U", so the result carries the
        /// Grantee and Grantor headers.
        /// </summary>
        public static DataTable Users(string token, string type)
        {
            return UserGroups(token, "U");
        }

        /// <summary>
        /// Same path as Users, with the fixed code "G".
        /// </summary>
        public static DataTable Groups(string token, string type)
        {
            return UserGroups(token, "G");
        }
    }
}
