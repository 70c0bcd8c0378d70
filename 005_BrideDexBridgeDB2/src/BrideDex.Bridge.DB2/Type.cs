/*
 * Lists user-defined DB2 types and their attributes by resolving the token through
 * Connection.GetType. StructTypes and DistinctTypes call Types with the fixed metatype codes "R"
 * and "T", so all three share one header set.
 */
using System.Data;
using BrideDex.Aura.Instruments;

namespace BrideDex.Bridge.DB2
{
    public class Type
    {
        public static DataTable Types(string token, string metatype, string schema)
        {
            return Connection.GetType(token).Types(metatype, schema).
                AssignHeader("Name", "SourceName", "SourceSchema", "Length", "Scale", "CreateTime", "Remarks");
        }

        /// <summary>
        /// Like Types, each call builds its own connection from the token.
        /// </summary>
        public static DataTable Arguments(string token, string tname, string schema)
        {
            return Connection.GetType(token).Arguments(tname, schema).
                AssignHeader("Name", "Type", "TargetType", "SourceType", "Length", "Scale");
        }

        public static DataTable StructTypes(string token, string schema)
        {
            return Types(token, "R", schema);
        }

        public static DataTable DistinctTypes(string token, string schema)
        {
            return Types(token, "T", schema);
        }
    }
}
