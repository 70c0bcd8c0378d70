/*
 * Holds one column's definition and compares it with an incoming definition; TableScripter uses
 * the comparisons to decide on rename and modify statements.
 */
using System;

namespace BrideDex.Wrapper.Oracle.Model
{
    public class Column
    {
        public string Default {get;set;}
        public bool IsNullable {get;set;}
        public bool IsPrimaryKey {get;set;}
        public long MaxLength {get;set;}
        public string Name {get;set;}
        public string OldName {get;set;}
        public int Precision {get;set;}
        public int Scale {get;set;}
        public string Type {get;set;}
        
        /// <summary>
        /// Returns true at the first difference in type, length, scale, precision, nullability or
        /// default, where a null and an empty default count as equal; names and key status are not
        /// compared.
        /// </summary>
        public bool CompareProperties(Column newColumn)
        {
            if (newColumn.Type != Type)
            {
                return true;
            }
            if (newColumn.MaxLength != MaxLength)
            {
                return true;
            }
            if (newColumn.Scale != Scale)
            {
                return true;
            }
            if (newColumn.Precision != Precision)
            {
                return true;
            }
            if (newColumn.IsNullable != IsNullable)
            {
                return true;
            }
            var existDefv = Default ?? string.Empty;
            var newDefv = newColumn.Default ?? string.Empty;
            if (existDefv != newDefv)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when the argument's Name differs from this instance's OldName, ignoring case; a
        /// null OldName always gives true.
        /// </summary>
        public bool CompareName(Column newColumn)
        {
            return !newColumn.Name.Equals(OldName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
