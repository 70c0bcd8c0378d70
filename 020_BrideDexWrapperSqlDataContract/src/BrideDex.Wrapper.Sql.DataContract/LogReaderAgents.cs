/*
 * Describes log reader agent profiles and their parameters. It has the same layout as
 * DistributionAgents, using classes with a LogReader prefix: profiles, parameter sets grouped by
 * name, a flat list of all profile parameters, and a display flag. Only the container is a
 * [DataContract]; its element classes are serialized as plain types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Data.Services.Client;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class LogReaderAgents
    {
        /// <summary>
        /// These private backing auto-properties lack [DataMember], so serialization goes through
        /// the public lists.
        /// </summary>
        private List<LogReaderAgentProfiles> pvtagentprofile { get; set; }
        private List<LogReaderParametersList> pvtpatameter { get; set; }
        private List<LogReaderAllProfileParameter> pvtallprofile { get; set; }

        [DataMember]
        public List<LogReaderAgentProfiles> AgentProfile
        {
            get { return pvtagentprofile; }
            set { pvtagentprofile = value; }
        }
        [DataMember]
        public List<LogReaderParametersList> ProfileParameterList
        {
            get { return pvtpatameter; }
            set { pvtpatameter = value; }
        }
        [DataMember]
        public List<LogReaderAllProfileParameter> AllProfileparameter
        {
            get { return pvtallprofile; }
            set { pvtallprofile = value; }
        }
        /// <summary>
        /// Carried as data; nothing in this class reads it to filter the lists.
        /// </summary>
        [DataMember]
        public Boolean ShowOnlyParametersUsedInThisProfile
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Has the same members as LogReaderAllProfileParameter, but the classes are separate types, so
    /// moving values between them means copying field by field.
    /// </summary>
    public class LogReaderProfileParameter
    {
        public string ProfileName { get; set; }
        public string ProfileDescription { get; set; }
        public string Parameter { get; set; }
        public string Defaultvalue { get; set; }
        public string Value { get; set; }

    }
    public class LogReaderAllProfileParameter
    {
        public string ProfileName { get; set; }
        public string ProfileDescription { get; set; }
        public string Parameter { get; set; }
        public string Defaultvalue { get; set; }
        public string Value { get; set; }

    }
    public class LogReaderAgentProfiles
    {
        public Boolean DefalutforNew { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }

    }
    /// <summary>
    /// Both parameter lists in a set may be null, since neither is created here.
    /// </summary>
    public class LogReaderParametersList
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public List<LogReaderProfileParameter> ProfileParameter { get; set; }
        public List<LogReaderAllProfileParameter> AllProfileParameter { get; set; }

    }
    public class LogReaderProfileParamterName
    {
        public string Name { get; set; }
    }
}
