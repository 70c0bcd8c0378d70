/*
 * Response contract carrying an untyped list of row objects on top of Base.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Aura.Response
{
    [DataContract]
    public class Single : Base
    {
        [DataMember]
        public List<object> Rows { get; set; }
    }
}
