/*
 * Defines one population schedule entry for a full-text catalog. Enabled is a string rather than a
 * bool, so it holds whatever text the producer writes.
 */
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Database.Storage.FullTextCataLog
{
    [DataContract]
    public class PopulationSchedule
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string PopulationType { get; set; }
        [DataMember]
        public string Enabled { get; set; }
        [DataMember]
        public string Describtion { get; set; }
    }
}
