/*
 * Per-table request settings: name, paging position and the filter and sort lists attached to it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Aura.Request
{
    [DataContract]    
    public class Table
    {
        public Table()
        {
            // Both lists start empty rather than null, so a new Table has no filters or sorts.
            Filters = new List<Filter>();
            Sorts = new List<Sort>();
        }

        [DataMember]
        public List<Filter> Filters { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Page { get; set; }

        [DataMember]
        public int PageSize { get; set; }

        [DataMember]
        public List<Sort> Sorts { get; set; }
    }
}
