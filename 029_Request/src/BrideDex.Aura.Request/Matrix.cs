/*
 * Request carrying several tables, each with its own paging, filters and sorts.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Aura.Request
{
    [DataContract]
    public class Matrix : Base
    {
        public Matrix()
        {
            // Starts empty so tables can be added straight away.
            Tables = new List<Table>();
        }

        [DataMember]
        public int PageSize { get; set; }

        [DataMember]
        public List<Table> Tables { get; set; }
    }
}
