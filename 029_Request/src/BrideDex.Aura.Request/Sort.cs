/*
 * One serializable sort key in a Table's Sorts list, with Ascending choosing direction.
 */
using System.Runtime.Serialization;

namespace BrideDex.Aura.Request
{
    [DataContract]
    public class Sort
    {
        [DataMember]
        public bool Ascending { get; set; }

        [DataMember]
        public string Header { get; set; }

        [DataMember]
        public string Column { get; set; }
    }
}
