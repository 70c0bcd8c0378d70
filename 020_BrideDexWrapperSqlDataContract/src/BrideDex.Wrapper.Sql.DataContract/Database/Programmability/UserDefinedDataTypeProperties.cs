/*
 * Defines the data contract for a user-defined data type. It holds the schema and name, the
 * underlying DataType, length, storage and precision figures, nullability, the bound default and
 * rule, and extended properties. Length and Storage are 64-bit, while Precission is 32-bit.
 * Default and Rule are held as strings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Programmability
{
    [DataContract]
    public class UserDefinedDataTypeProperties
    {
        [DataMember]
        public string Schema { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string DataType { get; set; }
        [DataMember]
        public Int64 Length { get; set; }
        [DataMember]
        public bool AllowNulls { get; set; }
        [DataMember]
        public Int64 Storage { get; set; }
        [DataMember]
        public string Default { get; set; }
        [DataMember]
        public string Rule { get; set; }
        [DataMember]
        public Int32 Precission { get; set; }
        [DataMember]
        public List<DBExtendedProperties> ExtendedProperties { get; set; }

    }
}
