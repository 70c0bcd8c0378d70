/*
 * Holds a database's mirroring details as plain strings: the principal, mirror and witness
 * servers, the operating mode and the current status.
 */
#region Imported NameSpace
using System.Runtime.Serialization;
#endregion

namespace BrideDex.Wrapper.Sql.DataContract
{
    public class DBMirroring
    {
        [DataMember]
        public string Principle { get; set; }
        [DataMember]
        public string Mirror { get; set; }
        [DataMember]
        public string Witness { get; set; }
        [DataMember]
        public string OperatingMode { get; set; }
        [DataMember]
        public string Status { get; set; }
    }
}
