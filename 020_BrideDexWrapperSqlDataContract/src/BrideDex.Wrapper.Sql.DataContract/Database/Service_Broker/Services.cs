/*
 * Describes a Service Broker service for serialization: its name, owner, the queue it uses
 * (identified by name and schema) and the contracts mapped to it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Database.Service_Broker
{
    [DataContract]
    public class Services
    {
        #region Properties

        /// <summary>
        /// Name of the Service
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Owner { get; set; }

        [DataMember]
        public string QueueName { get; set; }

        [DataMember]
        public string QueueSchema { get; set; }

        /// <summary>
        /// No list is created by default, so this stays null until set and callers must check
        /// before adding.
        /// </summary>
        [DataMember]
        public List<ContractsMapped> ContractsMapped { get; set; }

        #endregion
    }

    /// <summary>
    /// Each mapped contract is carried as its own object holding just the contract name.
    /// </summary>
    [DataContract]
    public class ContractsMapped
    {
        #region Properties

        /// <summary>
        /// Name of the Contract
        /// </summary>
        [DataMember]
        public string ContractName { get; set; }

        #endregion
    }
}
