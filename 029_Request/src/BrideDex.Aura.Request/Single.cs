/*
 * Request with only the shared Base fields and no additions.
 */
using System;
using System.Runtime.Serialization;

namespace BrideDex.Aura.Request
{
    [DataContract]    
    public class Single : Base
    {
        public Single() { }
    }
}
