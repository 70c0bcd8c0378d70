/*
 * Serializable column metadata for a Table, matched to row cells through Order in GetColumnValue.
 */
namespace BrideDex.Aura.Response
{
    using System.Runtime.Serialization;

    [DataContract]
    public class Column
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Header { get; set; }

        [DataMember]
        public int Length { get; set; }

        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// Row cells refer to this value, not to the column's position in the list.
        /// </summary>
        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public string Hide { get; set; }
    }
}
