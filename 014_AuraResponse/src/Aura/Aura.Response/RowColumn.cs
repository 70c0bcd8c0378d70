/*
 * A single cell: Column holds the Order of the Column it belongs to, and Value holds the untyped
 * data.
 */
namespace BrideDex.Aura.Response
{
    using System.Runtime.Serialization;

    [DataContract]
    public class RowColumn
    {
        [DataMember]
        public int Column { get; set; }

        [DataMember]
        public object Value { get; set; }
    }
}
