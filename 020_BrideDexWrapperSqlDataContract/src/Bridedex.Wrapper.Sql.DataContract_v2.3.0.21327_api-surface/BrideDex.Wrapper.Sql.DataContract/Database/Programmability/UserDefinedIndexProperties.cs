using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Programmability
{
    [DataContract]
    public class UserDefinedIndexProperties
    {
        public string TableName { get; set; }
        public string IndexName { get; set; }
        public string IndexType { get; set; }
        public bool IsUnique { get; set; }
        public List<IndexColumns> IndexColumns { get; set; }
    }

    [DataContract]
    public class IndexColumns
    {
        public string Name { get; set; }
        public string DataType { get; set; }
        public string SortOrder { get; set; }
        public int Sizeno { get; set; }
        public string IsIdentity { get; set; }
        public string IsAllowNull { get; set; }
    }
}
