/*
 * Turns Access and DAO values into what the wrapper shows. A collection of Access objects becomes
 * a name and type table. A DAO field type code becomes an Access SQL type name. Table attribute
 * flags are tested bit by bit, and object names are put in brackets. Table uses the type and
 * attribute helpers while it reads a schema.
 */
using System.Data;
using Microsoft.Office.Interop.Access;
using Microsoft.Office.Interop.Access.Dao;
using DataTable = System.Data.DataTable;

namespace BrideDex.Wrapper.Access
{
    /// <summary>
    /// Helpers for the objects Access and DAO answer.
    /// </summary>
    public static class Util
    {
        /// <summary>Access objects (forms, reports, queries, ...) as rows of name and type.</summary>
        public static DataTable ConvertAllObjects(AllObjects objects, string type)
        {
            var table = new DataTable(type) { Columns = { "Name", "Type" } };
            foreach (AccessObject item in objects)
            {
                table.Rows.Add(item.Name, type);
            }
            // AcceptChanges marks the added rows as unchanged, so the table starts with no pending
            // changes.
            table.AcceptChanges();
            return table;
        }

        /// <summary>The Access SQL type of a DAO field.</summary>
        public static string GetFieldType(short type, int attributes)
        {
            switch ((DataTypeEnum)type)
            {
                case DataTypeEnum.dbBoolean: return "BIT";
                case DataTypeEnum.dbByte: return "BYTE";
                case DataTypeEnum.dbInteger: return "SHORT";
                case DataTypeEnum.dbLong:
                    // A long field with the auto-increment attribute bit set is reported as
                    // COUNTER, as for an autonumber ID. Without the bit it is LONG.
                    return (attributes & (int)FieldAttributeEnum.dbAutoIncrField) != 0 ? "COUNTER" : "LONG";
                case DataTypeEnum.dbCurrency: return "CURRENCY";
                case DataTypeEnum.dbSingle: return "SINGLE";
                case DataTypeEnum.dbDouble: return "DOUBLE";
                case DataTypeEnum.dbDate: return "DATETIME";
                case DataTypeEnum.dbBinary: return "BINARY";
                case DataTypeEnum.dbText: return "VARCHAR";
                case DataTypeEnum.dbLongBinary: return "LONGBINARY";
                case DataTypeEnum.dbMemo: return "LONGTEXT";
                case DataTypeEnum.dbGUID: return "GUID";
                case DataTypeEnum.dbDecimal: return "DECIMAL";
                // Any other member falls back to its enum name with the two-letter db prefix cut
                // off, so dbBigInt gives BIGINT.
                default: return ((DataTypeEnum)type).ToString().Substring(2).ToUpperInvariant();
            }
        }

        public static bool IsSystemTable(int attributes) => (attributes & (int)TableDefAttributeEnum.dbSystemObject) != 0;

        public static bool IsHiddenObject(int attributes) => (attributes & (int)TableDefAttributeEnum.dbHiddenObject) != 0;

        /// <summary>
        /// Closing brackets are doubled so that they cannot end the quoting early: a]b becomes
        /// [a]]b]. A null name gives [].
        /// </summary>
        public static string QuoteObjectName(string name) => "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
    }
}
