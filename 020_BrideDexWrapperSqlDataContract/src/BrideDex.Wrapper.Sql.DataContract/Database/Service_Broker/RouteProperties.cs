using System;
using System.Runtime.Serialization;


namespace BrideDex.Wrapper.Sql.DataContract.Database.Service_Broker
{
    /// <summary>
    /// Only [DataMember] members are serialized, under their property names, so renaming one breaks
    /// existing payloads.
    /// </summary>
    [DataContract]
    public class RouteProperties
    {
        #region Properties

        /// <summary>
        /// Name of the Route
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        ///  Set ADDRESS according to the following rules:
        /// LOCAL(default).Specifies that the local service instance that the name is addressed to.
        /// TRANSPORT. Specifies that the Service Broker network transport component(sometimes called "the transport layer") 
        /// </summary>
        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string BrokerInstance { get; set; }

        /// <summary>
        /// This is non-nullable, so a payload without it yields DateTime.MinValue rather than no
        /// value.
        /// </summary>
        [DataMember]
        public DateTime ExpirationDate { get; set; }

        [DataMember]
        public string MirrorAddress { get; set; }

        [DataMember]
        public string Owner { get; set; }

        /// <summary>
        /// Specifies the Service Broker instance, identified by service, to which messages are routed
        /// </summary>
        [DataMember]
        public string RemoteService { get; set; }

        #endregion
    }
}
