/*
 * Defines a table's storage settings: compression type, the data, text and FILESTREAM file groups,
 * partitioning and vardecimal flags, and size figures. IndexSpace and DataSpace are doubles, while
 * RowCount is a long.
 */
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Table
{
    [DataContract]
    public class Storage
    {
        [DataMember]
        public string CompressionType { get; set; }
        [DataMember]
        public string TextFileGroup { get; set; }
        [DataMember]
        public bool IsPartitioned { get; set; }
        [DataMember]
        public string FileGroup { get; set; }
        [DataMember]
        public string FileStreamFileGroup { get; set; }
        [DataMember]
        public bool VarDecimalEnabled { get; set; }
        [DataMember]
        public double IndexSpace { get; set; }
        [DataMember]
        public long RowCount { get; set; }
        [DataMember]
        public double DataSpace { get; set; }

    }
}
