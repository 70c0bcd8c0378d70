/*
 * Serializes queue reader agent data: the profiles, named parameter lists, the full parameter list
 * and a filter switch. Each list is kept in a private auto-property behind its public data member,
 * so it is null until assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class QueueReaderAgents
    {
        /// <summary>
        /// Private auto-properties act as backing stores; only the public properties carry the
        /// attribute.
        /// </summary>
        private List<QueueReaderAgentProfiles> pvtagentprofile { get; set; }
        private List<QueueReaderParametersList> pvtpatameter { get; set; }

        private List<QueueReaderAllProfileParameter> pvtallprofile { get; set; }
        [DataMember]
        public List<QueueReaderAgentProfiles> AgentProfile { get { return pvtagentprofile; } set { pvtagentprofile = value; } }
        [DataMember]
        public List<QueueReaderParametersList> ProfileParameterList { get { return pvtpatameter; } set { pvtpatameter = value; } }

        [DataMember]
        public List<QueueReaderAllProfileParameter> AllProfileparameter { get { return pvtallprofile; } set { pvtallprofile = value; } }

        [DataMember]
        public bool ShowOnlyParametersUsedInThisProfile { get; set; }
    }
}
