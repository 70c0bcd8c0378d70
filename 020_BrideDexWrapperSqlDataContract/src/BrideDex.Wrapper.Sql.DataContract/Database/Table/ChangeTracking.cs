/*
 * Holds a table's change-tracking settings: whether tracking is on, and whether updated columns
 * are also tracked.
 */
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Table
{
    [DataContract]
    public class ChangeTracking
    {
        [DataMember]
        public bool IsEnabled { get; set; }
        [DataMember]
        public bool TrackColumnsUpdated { get; set; }
    }
}
