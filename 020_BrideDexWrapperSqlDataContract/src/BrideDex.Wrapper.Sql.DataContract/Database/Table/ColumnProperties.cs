/*
 * Defines the data contract for one table column, plus a Compare method that reports whether an
 * edited definition differs from this one. OldName holds the column's earlier name, and Compare
 * matches the argument's Name against it. So the instance is the existing column and the argument
 * is the edited one. View.ColumnProperties inherits this type, so changes here reach view columns
 * as well.
 */
using System;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Table
{
    [DataContract]
    public class ColumnProperties
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string DataType { get; set; }
        [DataMember]
        public string SystemType { get; set; }
        [DataMember]
        public bool PrimaryKey { get; set; }
        [DataMember]
        public bool AllowNulls { get; set; }
        [DataMember]
        public bool IsComputed { get; set; }
        [DataMember]
        public string ComputedText { get; set; }
        [DataMember]
        public bool Identity { get; set; }
        [DataMember]
        public long IdentitySeed { get; set; }
        [DataMember]
        public long IdentityIncrement { get; set; }
        [DataMember]
        public string DefaultBinding { get; set; }
        [DataMember]
        public string DefaultSchema { get; set; }
        [DataMember]
        public string Default { get; set; }
        [DataMember]
        public string Rule { get; set; }
        [DataMember]
        public string RuleSchema { get; set; }
        [DataMember]
        public int Length { get; set; }
        [DataMember]
        public string Collation { get; set; }
        [DataMember]
        public int NumericPrecison { get; set; }
        [DataMember]
        public int NumericScale { get; set; }
        [DataMember]
        public string XMLSchemaNamespace { get; set; }
        [DataMember]
        public string XMLSchemaNamespceSchema { get; set; }

        [DataMember]
        public bool IsSparse { get; set; }
        [DataMember]
        public bool IsColumnSet { get; set; }
        [DataMember]
        public bool ANSIPaddingStatus { get; set; }
        [DataMember]
        public bool FullText { get; set; }
        [DataMember]
        public bool NotForReplication { get; set; }
        [DataMember]
        public string OldName { get; set; }

        /// <summary>
        /// Returns true as soon as one checked member differs, and false when none do. Only the
        /// name and DataType, Length, NumericScale, NumericPrecison, AllowNulls, Default and
        /// Identity are checked. A change to Collation, IsSparse or IdentitySeed alone therefore
        /// returns false. Passing withoutName as true skips the name check.
        /// </summary>
        public bool Compare(ColumnProperties newColumn, bool withoutName = false)
        {
            // Compares the argument's Name with this instance's OldName and ignores case, so
            // renaming Id to ID does not count as a change. Unless withoutName is true,
            // newColumn.Name must be non-null here.
            if (!withoutName && !newColumn.Name.Equals(OldName, StringComparison.OrdinalIgnoreCase))
                return true;


            // Strings compared with != are compared ordinally and case-sensitively, so DataType
            // int against INT counts as a change.
            if (newColumn.DataType != DataType) return true;
            if (newColumn.Length != Length) return true;
            if (newColumn.NumericScale != NumericScale) return true;
            if (newColumn.NumericPrecison != NumericPrecison) return true;
            if (newColumn.AllowNulls != AllowNulls) return true;
            // A null Default is read as empty on both sides. For example, null against "" becomes
            // "" against "", which is not a change.
            if ((Default ?? "") != (newColumn.Default ?? "")) return true;
            if (newColumn.Identity != Identity) return true;




            return false;

        }
    }
}
