/*
 * Describes an agent proxy: its general settings with a subsystem table, its principals and job
 * step references as tables, and helper types that pair a subsystem with proxy names or a selected
 * flag.
 */
using System;
using System.Runtime.Serialization;
using System.Data;
using System.Collections.Generic;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class Proxy_General
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string CredentialName { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Subsystem holds a single name, while SubSystems holds rows as a table, and the two are
        /// set independently.
        /// </summary>
        [DataMember]
        public string Subsystem { get; set; }

        [DataMember]
        public DataTable SubSystems { get; set; }
    }

    [DataContract]
    public class Subsystem_Proxiename
    {
        [DataMember]
        public string Subsystem { get; set; }

        /// <summary>
        /// ProxieName is null until it is assigned, so callers must treat null and an empty list as
        /// different values.
        /// </summary>
        [DataMember]
        public List<string> ProxieName { get; set; }
    }

    public class SubSyatem
    {
        public bool IsSubsystem { get; set; }
        public string Subsystem { get; set; }
    }

    [DataContract]
    public class Proxy_Principals
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public DataTable GetPrincipals { get; set; }

    }

    [DataContract]
    public class Proxy_References
    {
        [DataMember]
        public string JobStep { get; set; }

        [DataMember]
        public string JobName { get; set; }

        [DataMember]
        public string SubSystem { get; set; }

        [DataMember]
        public DataTable GetJobReferences { get; set; }
    }
}
