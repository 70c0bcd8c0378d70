/*
 * Defines data contracts for a user-defined index: the table and index names, the index type as
 * text, a uniqueness flag, and its columns as IndexColumns entries. IndexColumns keeps IsIdentity
 * and IsAllowNull as strings rather than bools, so callers compare their text, while Sizeno is an
 * int.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Programmability
{
    [DataContract]
    public class UserDefinedIndexProperties
    {
        [DataMember] public string TableName { get; set; }
        [DataMember] public string IndexName { get; set; }
        [DataMember] public string IndexType { get; set; }
        [DataMember] public bool IsUnique { get; set; }
        [DataMember] public List<IndexColumns> IndexColumns { get; set; }
    }

    [DataContract]
    public class IndexColumns
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string DataType { get; set; }
        [DataMember] public string SortOrder { get; set; }
        [DataMember] public int Sizeno { get; set; }
        [DataMember] public string IsIdentity { get; set; }
        [DataMember] public string IsAllowNull { get; set; }
    }
}
