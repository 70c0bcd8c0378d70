using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Database.Storage
{
    [DataContract]
    public class FullTextCatalogProperties
    {
        public FullTextCataLog.General General { get; set; }
        public FullTextCataLog.Tables_Views Table_Viewa { get; set; }
        public FullTextCataLog.PopulationSchedule Schedule { get; set; }
    }
}
