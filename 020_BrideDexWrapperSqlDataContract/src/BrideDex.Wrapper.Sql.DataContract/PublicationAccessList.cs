/*
 * Serializes one publication access entry, a login name and its type, each kept in a private field
 * behind its property.
 */
using System;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class PublicationAccessList
    {
        private string prvloginname;
        private string prvtype; 
         [DataMember]
        public string LoginName { get { return prvloginname; } set { prvloginname = value; } }
         [DataMember]
         public string Type { get { return prvtype; } set { prvtype = value; } }
    }
}
