/*
 * Defines the tables-and-views section of a full-text catalog's properties. It holds lists of
 * eligible tables, assigned catalogs, unique indexes and eligible columns, plus a full-text flag
 * and the change-tracking choice. Each list item is its own small data contract wrapping one to
 * three strings, so a list such as Eligible serializes as objects rather than bare names.
 * IsAuotmatic, IsManual and DoNotChangeTrack are independent bools, and nothing ties them
 * together.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Database.Storage.FullTextCataLog
{
    [DataContract]
    public class Tables_Views
    {
        [DataMember]
        public List<EligibleTable> Eligible { get; set; }
        [DataMember]
        public List<AssignedCatalog> AssignedCatalog { get; set; }
        [DataMember]
        public List<UniqueIndex> Index { get; set; }
        [DataMember]
        public bool IsFullTextEnabled { get; set; }
        [DataMember]
        public List<EligibleCoulmns> EligibleColumns { get; set; }
        [DataMember]
        public bool IsAuotmatic { get; set; }
        [DataMember]
        public bool IsManual { get; set; }
        [DataMember]
        public bool DoNotChangeTrack { get; set; }
    }

    [DataContract]
    public class EligibleTable
    {
        [DataMember]
        public string Name { get; set; }

    }

    [DataContract]
    public class AssignedCatalog
    {
        [DataMember]
        public string Name { get; set; }
    }

    [DataContract]
    public class UniqueIndex
    {
        [DataMember]
        public string Index { get; set; }
    }

    [DataContract]
    public class EligibleCoulmns
    {
        /// <summary>
        /// Each eligible column carries its name, word-breaker language and data type, all as
        /// strings.
        /// </summary>
        [DataMember]
        public string AvailableColumn { get; set; }
        [DataMember]
        public string Language { get; set; }
        [DataMember]
        public string Datatype { get; set; }
    }
}
