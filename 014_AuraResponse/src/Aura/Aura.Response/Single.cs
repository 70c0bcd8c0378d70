/*
 * Response that holds untyped rows; Rows stays null until it is assigned.
 */
namespace BrideDex.Aura.Response
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class Single : Base
    {
        [DataMember]
        public List<object> Rows { get; set; }
    }
}
