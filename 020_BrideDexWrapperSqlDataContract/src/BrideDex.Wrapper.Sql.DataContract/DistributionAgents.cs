/*
 * Describes distribution agent profiles and their parameters as one serializable object. It holds
 * three lists: the agent profiles, the parameter sets grouped by name, and a flat list of every
 * profile parameter, plus a display flag. The element classes are plain types, so each is
 * serialized through the [DataMember] list properties of DistributionAgents.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Data.Services.Client;



namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class DistributionAgents
    {
        /// <summary>
        /// These private auto-properties only back the public lists. They lack [DataMember], so the
        /// serializer writes the public properties and not these.
        /// </summary>
        private List<DistributionAgentProfiles> pvtagentprofile { get; set; }
        private List<ParametersList> pvtpatameter { get; set; }
        private List<AllProfileParameter> pvtallprofile { get; set; }

        [DataMember]
        public List<DistributionAgentProfiles> AgentProfile
        {
            get { return pvtagentprofile; }
            set { pvtagentprofile = value; }
        }
        [DataMember]
        public List<ParametersList> ProfileParameterList
        {
            get { return pvtpatameter; }
            set { pvtpatameter = value; }
        }
        [DataMember]
        public List<AllProfileParameter> AllProfileparameter
        {
            get { return pvtallprofile; }
            set { pvtallprofile = value; }
        }
        /// <summary>
        /// Stored as data only; nothing in this class filters any list by it.
        /// </summary>
        [DataMember]
        public Boolean ShowOnlyParametersUsedInThisProfile
        {
            get;
            set;
        }

    }
    /// <summary>
    /// Has the same members as AllProfileParameter, but the two are separate classes, so moving a
    /// value from one to the other means copying it field by field.
    /// </summary>
    public class ProfileParameter
    {
        public string ProfileName { get; set; }
        public string ProfileDescription { get; set; }
        public string Parameter { get; set; }
        public string Defaultvalue { get; set; }
        public string Value { get; set; }

    }
    public class AllProfileParameter
    {
        public string ProfileName { get; set; }
        public string ProfileDescription { get; set; }
        public string Parameter { get; set; }
        public string Defaultvalue { get; set; }
        public string Value { get; set; }

    }
    public class DistributionAgentProfiles
    {
        public Boolean DefalutforNew { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }

    }
    /// <summary>
    /// Each named parameter set holds both kinds of parameter list, and either list may be null,
    /// since neither is created here.
    /// </summary>
    public class ParametersList
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public List<ProfileParameter> ProfileParameter { get; set; }
        public List<AllProfileParameter> AllProfileParameter { get; set; }

    }
    public class ProfileParamterName
    {
        public string Name { get; set; }
    }
}
