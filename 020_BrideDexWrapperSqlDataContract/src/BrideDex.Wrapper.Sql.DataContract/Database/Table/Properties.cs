/*
 * Defines two table contracts. Properties gathers a table's General, ChangeTracking and Storage
 * sections with lists of ExtendedProperty and Permission entries; this is a different
 * extended-property type from the DBExtendedProperties used by the programmability contracts.
 * View.Properties inherits Properties unchanged. Statistic describes one statistics object and
 * lists its columns as full ColumnProperties entries. In Statistic, LastUpdated is a string, and
 * Name and StatisticsName are separate members.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Table
{
    [DataContract]
    public class Properties
    {
        [DataMember]
        public General General { get; set; }
        [DataMember]
        public ChangeTracking ChangeTracking { get; set; }
        [DataMember]
        public Storage Storage { get; set; }
        [DataMember]
        public List<ExtendedProperty> ExtendedProperties { get; set; }
        [DataMember]
        public List<Permission> Permissions { get; set; }
    }
    [DataContract]
    public class Statistic
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string FileGroup { get; set; }
        [DataMember]
        public string FilterDefinition { get; set; }
        [DataMember]
        public bool IsAutoCreated { get; set; }
        [DataMember]
        public bool IsFromIndexCreation { get; set; }
        [DataMember]
        public string LastUpdated { get; set; }
        [DataMember]
        public bool NoAutomaticRecomputation { get; set; }
        [DataMember]
        public List<ColumnProperties> Columns { get; set; }
        [DataMember]
        public string StatisticsName { get; set; }
    }
}
