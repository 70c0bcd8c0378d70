/*
 * One table row whose cells are RowColumn entries keyed by column Order; Columns starts as an
 * empty list.
 */
namespace BrideDex.Aura.Response
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class Row
    {
        public Row()
        {
            Columns = new List<RowColumn>();
        }

        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public List<RowColumn> Columns { get; set; }
    }
}
