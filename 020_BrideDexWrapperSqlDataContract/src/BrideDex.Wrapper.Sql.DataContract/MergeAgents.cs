/*
 * Describes merge agent profiles and their parameters. It uses the same three-list-plus-flag
 * layout as DistributionAgents and LogReaderAgents, with Merge-prefixed element types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Data.Services.Client;
namespace BrideDex.Wrapper.Sql.DataContract
{
     [DataContract]
    public class MergeAgents
    {
        /// <summary>
        /// These private backing auto-properties have no [DataMember], so only the public lists are
        /// serialized. All lists start null.
        /// </summary>
        private List<MergeAgentProfiles> pvtagentprofile { get; set; }
        private List<MergeParametersList> pvtpatameter { get; set; }
        private List<MergeAllProfileParameter> pvtallprofile { get; set; }

        [DataMember]
        public List<MergeAgentProfiles> AgentProfile
        {
            get { return pvtagentprofile; }
            set { pvtagentprofile = value; }
        }
        [DataMember]
        public List<MergeParametersList> ProfileParameterList
        {
            get { return pvtpatameter; }
            set { pvtpatameter = value; }
        }
        [DataMember]
        public List<MergeAllProfileParameter> AllProfileparameter
        {
            get { return pvtallprofile; }
            set { pvtallprofile = value; }
        }
        [DataMember]
        public Boolean ShowOnlyParametersUsedInThisProfile
        {
            get;
            set;
        }
    }
   
}
