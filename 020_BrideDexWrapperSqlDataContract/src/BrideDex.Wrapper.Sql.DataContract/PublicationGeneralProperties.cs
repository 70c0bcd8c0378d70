/*
 * Serializes the general settings of a publication: name, database, description, type, expiration
 * switches, interval, retention period and a list of compatibility levels.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class PublicationGeneralProperties
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Database { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public bool SubscriptionExpiration { get; set; }
        /// <summary>
        /// An int, while RetentionPeriod is kept as text.
        /// </summary>
        [DataMember]
        public int Interval { get; set; }
        [DataMember]
        public string RetentionPeriod { get; set; } 
        [DataMember]
        public bool NeverExpire { get; set; }
        /// <summary>
        /// A field, not a property, and it starts as an empty list when built with new.
        /// </summary>
        [DataMember]
        public List<string> Compatabilitylevel = new List<string>();
    }
}
