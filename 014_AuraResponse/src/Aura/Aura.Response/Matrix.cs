/*
 * Serializable response holding a list of Tables, which starts empty so callers can add to it
 * without a null check.
 */
namespace BrideDex.Aura.Response
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class Matrix : Base
    {
        public Matrix()
        {
            Tables = new List<Table>();
        }

        [DataMember]
        public List<Table> Tables { get; set; }
    }
}
