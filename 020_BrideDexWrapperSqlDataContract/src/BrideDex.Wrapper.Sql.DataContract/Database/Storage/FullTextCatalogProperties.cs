/*
 * Groups a full-text catalog's properties into three parts, General, Tables_Views and
 * PopulationSchedule. Each part is referenced through the FullTextCataLog namespace prefix.
 */
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Database.Storage
{
    [DataContract]
    public class FullTextCatalogProperties
    {
        [DataMember]
        public FullTextCataLog.General General { get; set; }
        [DataMember]
        public FullTextCataLog.Tables_Views Table_Viewa { get; set; }
        [DataMember]
        public FullTextCataLog.PopulationSchedule Schedule { get; set; }
    }
}
