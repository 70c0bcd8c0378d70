/*
 * Names a database and flags its transactional and merge use; the two flags are independent and
 * may both be true.
 */
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class PublicationDatabases
    {
         [DataMember]
        public string DatabaseName { get; set; }
         [DataMember]
        public bool IsTrans { get; set; }
         [DataMember]
        public bool IsMerge { get; set; }
    }
}
