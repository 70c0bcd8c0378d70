/*
 * Serializes snapshot agent data: the profiles, named parameter lists, the full parameter list and
 * a filter switch. Private auto-properties back each public data member, so the lists are null
 * until assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class SnapShotAgents
    {
        private List<SnapshotAgentProfiles> pvtagentprofile { get; set; }
        private List<SnapshotParametersList> pvtpatameter { get; set; }

        private List<SnapshotAllProfileParameter> pvtallprofile { get; set; }
        [DataMember]
        public List<SnapshotAgentProfiles> AgentProfile { get { return pvtagentprofile; } set { pvtagentprofile = value; } }
        [DataMember]
        public List<SnapshotParametersList> ProfileParameterList { get { return pvtpatameter; } set { pvtpatameter = value; } }

        [DataMember]
        public List<SnapshotAllProfileParameter> AllProfileparameter { get { return pvtallprofile; } set { pvtallprofile = value; } }

        [DataMember]
        public bool ShowOnlyParametersUsedInThisProfile { get; set; }
    }
}
