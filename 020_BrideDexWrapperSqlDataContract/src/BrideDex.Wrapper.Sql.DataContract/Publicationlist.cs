/*
 * Serializes one publication name with the database that holds it.
 */
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class Publicationlist
    {
         [DataMember]
        public string PublicationDbname { get; set; }
         [DataMember]
        public string Publicationname { get; set; }
    }
}
