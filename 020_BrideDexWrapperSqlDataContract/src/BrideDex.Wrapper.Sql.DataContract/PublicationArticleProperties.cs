/*
 * Models the article settings of a publication as a tree of data contracts.
 * PublicationArticleProperties holds the table and view lists, two display switches, per-article
 * lists (TableArticle and ViewArticle, each pairing a name with its own property group) and one
 * shared property group for all tables and one for all views. TablesArticleProperties bundles copy
 * settings, destination, identification, merge tracking and statement delivery, while
 * ViewsArticleProperties bundles only copy, destination and identification. No list or nested
 * object has an initializer, so each one is null until set.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class PublicationArticleProperties
    {
        [DataMember]
        public List<Tablelist> Tables { get; set; }
        [DataMember]
        public List<Viewlist> Views { get; set; }
         [DataMember]
        public bool ShowOnlyChecked { get; set; }
         [DataMember]
         public bool HighlightedTableDownLoadOnly { get; set; }
         /// <summary>
         /// Per-table settings, each named; these sit beside AllTableArticelProperties, and the
         /// code links neither one to the other.
         /// </summary>
         [DataMember]
         public List<TableArticle> ThisTableArticleProperties { get; set; }
         [DataMember]
         public List<ViewArticle> ThisViewArticleProperties { get; set; }

         [DataMember]
         public ViewsArticleProperties AllViewsArticleProperties { get; set; }

         [DataMember]
         public TablesArticleProperties AllTableArticelProperties { get; set; }


    }
    /// <summary>
    /// Holds the names and replication flags for tables and columns, plus stored procedure,
    /// function and indexed view names.
    /// </summary>
    [DataContract]
    public class Tablelist
    {
         [DataMember]
        public List<string> ColName { get; set; }
         [DataMember]
        public bool ReplTable { get; set; }
         [DataMember]
        public bool ReplCol { get; set; }
         /// <summary>
         /// The class keeps no tie between this list and TableName; any pairing by index, and equal
         /// lengths, are left to callers.
         /// </summary>
         [DataMember]
        public List<bool> ReplicatedTables { get; set; }
         [DataMember]
        public List<string> TableName { get; set; }
         /// <summary>
         /// Likewise not linked to ColName by the code; callers must keep both lists in step.
         /// </summary>
         [DataMember]
        public List<bool> ReplicatedColumns { get; set; }
         [DataMember]
         public List<string> StoredProcedureList { get; set; }
         [DataMember]
         public List<string> UserDefinedFunctionliat { get; set; }
         [DataMember]
         public List<string> IndexedView { get; set; }
    }
    /// <summary>
    /// Holds view names and their replication flags; ViewName and ReplicationView are separate
    /// lists with no length check.
    /// </summary>
    [DataContract]
    public class Viewlist
    {
         [DataMember]
        public bool ReplView { get; set; }
         [DataMember]
        public List<bool> ReplicationView { get; set; }
         [DataMember]
        public List<string> ViewName { get; set; }
    }
    /// <summary>
    /// Groups view article settings into three parts, each kept in a private field behind a data
    /// member property.
    /// </summary>
    [DataContract]
    public class ViewsArticleProperties
    {
        private CopyObjectsSettingsSubscriberViewArticles prvcopyobjects;
        private DestinationObjectViewArticles prvdestination;
        private IdentificationViewArticles prvidentification;

        [DataMember]
        public CopyObjectsSettingsSubscriberViewArticles CopyObjects { get { return prvcopyobjects; } set { prvcopyobjects = value; } }
        [DataMember]
        public DestinationObjectViewArticles DestinationObject { get { return prvdestination; } set { prvdestination = value; } }
        [DataMember]
        public IdentificationViewArticles Identification { get { return prvidentification; } set { prvidentification = value; } }

    }
    /// <summary>
    /// Two copy switches for views, a subset of the table article switches.
    /// </summary>
    [DataContract]
    public class CopyObjectsSettingsSubscriberViewArticles
    {
         [DataMember]
        public bool CopyUserTriggers { get; set; }
         [DataMember]
        public bool CopyExtendedProperties { get; set; }
    }
    /// <summary>
    /// Names the destination object and owner for a view; ActionIfNameIsInUse is a free string with
    /// no check here.
    /// </summary>
    [DataContract]
    public class DestinationObjectViewArticles
    {
         [DataMember]
        public string DestinationObjectName { get; set; }
         [DataMember]
        public string DestinationOwnerName { get; set; }
         [DataMember]
        public string ActionIfNameIsInUse { get; set; }
         [DataMember]
        public bool CreateSchemasatSubscriber { get; set; } 
    }
    /// <summary>
    /// Identifies the source view by name and owner, with a description.
    /// </summary>
    [DataContract]
    public class IdentificationViewArticles
    {
         [DataMember]
        public string Description { get; set; }
         [DataMember]
        public string SourceObjectName { get; set; }
         [DataMember]
        public string SourceOwnerName { get; set; }
    }
    /// <summary>
    /// Bundles the five setting groups of a table article; every group stays null until assigned.
    /// </summary>
    [DataContract]
    public class TablesArticleProperties
    {
        private CopyObjectsSettingsToSubscriberTableArticles pvtsettings;
        private DestinationObject_TableArticles pvtdestination;
        private Identification_TableArticles pvtidentification;
        private MergingChanges pvtmergingchanges;
        private StatementDelievery pvtstatementdelievery;
        [DataMember]
        public CopyObjectsSettingsToSubscriberTableArticles CopyObjectsSettingsToSubscriber { get { return pvtsettings; } set { pvtsettings = value; } }
        [DataMember]
        public DestinationObject_TableArticles DestionationObject { get { return pvtdestination; } set { pvtdestination = value; } }
        [DataMember]
        public Identification_TableArticles Identification { get { return pvtidentification; } set { pvtidentification = value; } }
        [DataMember]
        public MergingChanges MergeChanges { get { return pvtmergingchanges; } set { pvtmergingchanges = value; } }
        [DataMember]
        public StatementDelievery StatementsDelievering { get { return pvtstatementdelievery; } set { pvtstatementdelievery = value; } }

    }
    /// <summary>
    /// Copy switches for table articles, each a bool that is false on a fresh instance.
    /// </summary>
    [DataContract]
    public class CopyObjectsSettingsToSubscriberTableArticles
    {
         [DataMember]
        public bool CopyPrimaryKeyConstraints { get; set; }
         [DataMember]
        public bool CopyForeignKeyConstraints { get; set; }
         [DataMember]
        public bool CopyCheckConstraints { get; set; }
         [DataMember]
        public bool CopyClusteredIndex { get; set; }
         [DataMember]
        public bool CopyNonClusteredIndex { get; set; }
         [DataMember]
        public bool CopyDefaultValueSpecification { get; set; }
         [DataMember]
        public bool CopyUserTriggers { get; set; }
         [DataMember]
        public bool CopyExtendedProperties { get; set; }
         [DataMember]
        public bool CopyCollation { get; set; }
         [DataMember]
        public bool Copy_INSERT_UPDATE_Delete { get; set; }
         [DataMember]
        public bool CopyUniqueKeyConstraints { get; set; }
         [DataMember]
        public bool CopyFileGroupAssociations { get; set; }
         [DataMember]
        public bool CopyTablePartioningSchemas { get; set; }
         [DataMember]
        public bool CopyIndexPartioningSchmas { get; set; }
         [DataMember]
        public bool CopyUserDefinedStatistics { get; set; }
         [DataMember]
        public bool CopyDefaultBindings { get; set; }
         [DataMember]
        public bool CopyRuleBindings { get; set; }
         [DataMember]
        public bool CopyFullTextIndexes { get; set; }
         [DataMember]
        public bool CopyXMLXSD { get; set; }
         [DataMember]
        public bool CopyXMLIndexes { get; set; }
         [DataMember]
        public bool CopyPermissions { get; set; }
         [DataMember]
         public bool CopySpatialIndexes { get; set; }
         [DataMember]
         public bool CopyFilteredIndexes { get; set; }
         [DataMember]
         public bool CopyDataCompressionAttribute { get; set; }

         [DataMember]
         public bool CopySparseColumnAttribute { get; set; }
         
    }
    /// <summary>
    /// Destination and data type conversion settings for a table article; direction, partition and
    /// name conflict choices are free strings with no check here.
    /// </summary>
    [DataContract]
    public class DestinationObject_TableArticles
    {
         [DataMember]
        public string DestinationObjectName { get; set; }
         [DataMember]
        public string DestinationOwnertName { get; set; }
         [DataMember]
        public string ActionIfNameIsInUse { get; set; }
         /// <summary>
         /// Any string is accepted; the class limits no set of direction values.
         /// </summary>
         [DataMember]
        public string SynchronizationDirection { get; set; }
         [DataMember]
        public string PartionOptions { get; set; }
         /// <summary>
         /// Type conversion switches, each independent; the class stops no conflicting combination.
         /// </summary>
         [DataMember]
        public bool ConverDataTypes { get; set; }
         [DataMember]
        public bool ConvertTimeStampTOBinary { get; set; }
         [DataMember]
        public bool CreateSchemasAtSubscribers { get; set; }
         [DataMember]
         public bool ConvertXML_TO_NText { get; set; }
         [DataMember]
         public bool ConvertMAXDatatypestoNtextAndImage { get; set; }
         [DataMember]
         public bool ConvertNewDateTimeToNVARCHAR { get; set; }
         [DataMember]
         public bool ConvertFileStreamsToMaxDatatypes { get; set; }
         [DataMember]
         public bool ConvertLargeCLRToMaxDatatypes { get; set; }
         [DataMember]
         public bool ConvertHierarchyIdToMaxDatatypes { get; set; }

         [DataMember]
         public bool ConvertSpatialToMaxDatatypes { get; set; } 
    }
    [DataContract]
    public class Identification_TableArticles
    {
         [DataMember]
        public string Description { get; set; }
         [DataMember]
        public string SourceObjectName { get; set; }
         [DataMember]
        public string SourceOwnerName { get; set; }
    }
    /// <summary>
    /// Holds the insert, update and delete command texts as plain strings, with nothing checked.
    /// </summary>
    [DataContract]
    public class StatementDelievery
    {
         [DataMember]
        public string InsertCommand { get; set; }
         [DataMember]
        public string UpdateCommand { get; set; }
         [DataMember]
        public string DeleteCommand { get; set; } 
    }
    /// <summary>
    /// Merge tracking settings: TrackingLevel as text plus permission check and multi-column
    /// switches.
    /// </summary>
    [DataContract]
    public class MergingChanges
    {
         [DataMember]
        public string TrackingLevel { get; set; }
         [DataMember]
        public bool VerifyINSERTPermission { get; set; }
         [DataMember]
        public bool VerifyDELETEPermission { get; set; }
         [DataMember]
        public bool VerifyUPDATEPermission { get; set; }
         [DataMember]
        public bool MultiColumnAttribute { get; set; }
    }
    /// <summary>
    /// Pairs one table name with the property group that applies to that table alone.
    /// </summary>
    [DataContract]
    public class TableArticle
    {
         [DataMember]
        public string Name { get; set; }
         [DataMember]
        public TablesArticleProperties TableArticleProperties { get; set; }
    }
    /// <summary>
    /// Pairs one view name with its own view property group.
    /// </summary>
    [DataContract]
    public class ViewArticle
    {
         [DataMember]
        public string Name { get; set; }
         [DataMember]
        public ViewsArticleProperties ViewArticleProperties { get; set; }
    }
}
