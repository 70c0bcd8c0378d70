/*
 * Serializable description of one filter entry for a table, carried entirely as plain strings; a
 * Table keeps a list of these in Filters.
 */
using System.Runtime.Serialization;

namespace BrideDex.Aura.Request
{
    [DataContract]
    public class Filter
    {
        [DataMember]
        public string AndOr { get; set; }

        [DataMember]
        public string Header { get; set; }

        [DataMember]
        public string Column { get; set; }

        [DataMember]
        public string Operator { get; set; }

        [DataMember]
        public string SQL { get; set; }
        
        [DataMember]
        public string Value { get; set; }
    }
}
