/*
 * Defines the general section of a full-text catalog's properties. It holds unique-key and item
 * counts, owner, accent sensitivity, size, a default-catalog flag, name, population status and
 * last population date. None, Optimizecatalog, RebuildCatalog and RepopulateCatalog are separate
 * bools, so nothing in the contract stops more than one of them from being set at once.
 */
using System;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Database.Storage.FullTextCataLog
{
    [DataContract]
    public class General
    {
        [DataMember]
        public Int32 UniqueKeyCount { get; set; }
        [DataMember]
        public Int32 ItemCount { get; set; }
        [DataMember]
        public string Owner { get; set; }
        [DataMember]
        public bool AccentSensitive { get; set; }
        [DataMember]
        public Int32 CatalogSize { get; set; }
        [DataMember]
        public bool DefaultCatalog { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Populationstatus { get; set; }
        [DataMember]
        public DateTime LastPopulationDate { get; set; }
        [DataMember]
        public bool None { get; set; }
        [DataMember]
        public bool Optimizecatalog { get; set; }
        [DataMember]
        public bool RebuildCatalog { get; set; }
        [DataMember]
        public bool RepopulateCatalog { get; set; }
    }
}
