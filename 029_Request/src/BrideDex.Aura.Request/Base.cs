/*
 * Abstract data contract holding the request fields shared by Matrix and Single; only members
 * marked DataMember take part in serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Aura.Request
{
    [DataContract]
    public abstract class Base
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Method { get; set; }

        [DataMember]
        public List<object> Parameters { get; set; }

        [DataMember]
        public string Type { get; set; }
    }
}
