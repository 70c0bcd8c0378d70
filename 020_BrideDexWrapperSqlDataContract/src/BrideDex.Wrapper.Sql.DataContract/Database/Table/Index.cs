/*
 * Describes one index by name, with Unique and Clustered flags. View.Indexes derives from it and
 * adds no members.
 */
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Table
{
    [DataContract]
    public class Index
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public bool Unique { get; set; }
        [DataMember]
        public bool Clustered { get; set; }

    }
}
