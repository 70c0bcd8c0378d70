/*
 * Describes an index's properties. The general part gives the table, the index name, its type and
 * uniqueness, and its key columns as a DataTable. A separate typed class describes one key column,
 * and the index options form a flat set of flags and numbers. IndexProperties wraps only the
 * general part.
 */
using System.Data;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract
{
    public class IndexProperties
    {
        public IndexGeneral General { get; set; }
    }

    [DataContract]
    public class IndexGeneral
    {
        [DataMember]
        public string TableName { get; set; }
        [DataMember]
        public string IndexName { get; set; }
        [DataMember]
        public string IndexType { get; set; }
        [DataMember]
        public bool IsUnique { get; set; }
        /// <summary>
        /// Key columns travel as a DataTable here; the IndexKeyColumns class of the same name
        /// describes one column but is not used by this property.
        /// </summary>
        [DataMember]
        public DataTable IndexKeyColumns { get; set; }
    }

    [DataContract]
    public class IndexKeyColumns
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string SortOrder { get; set; }
        [DataMember]
        public string DataType { get; set; }
        [DataMember]
        public int Size { get; set; }
        /// <summary>
        /// Identity and AllowNull are text, not flags.
        /// </summary>
        [DataMember]
        public string Identity { get; set; }
        [DataMember]
        public string AllowNull { get; set; }
    }

    [DataContract]
    public class IndexOptions
    {
        [DataMember]
        public bool IsDropExisting { get; set; }
        [DataMember]
        public bool IsRebuildIndex { get; set; }
        [DataMember]
        public bool IsIgnoreDuplicateValues { get; set; }
        [DataMember]
        public bool IsAutomaticallyRecompute { get; set; }
        [DataMember]
        public bool IsRowLocks { get; set; }
        [DataMember]
        public bool IsPageLocks { get; set; }
        [DataMember]
        public bool IsStoreInertmediateResults { get; set; }
        /// <summary>
        /// IsSetFactor and SetFactor go together; SetFactor defaults to 0, and nothing here checks
        /// its range.
        /// </summary>
        [DataMember]
        public bool IsSetFactor { get; set; }
        [DataMember]
        public int SetFactor { get; set; }
        [DataMember]
        public bool IsAllowPadIndex { get; set; }
        [DataMember]
        public bool IsOnline { get; set; }
        [DataMember]
        public int MaximumParallelism { get; set; }
        [DataMember]
        public bool IsUseIndex { get; set; }

    }

}
