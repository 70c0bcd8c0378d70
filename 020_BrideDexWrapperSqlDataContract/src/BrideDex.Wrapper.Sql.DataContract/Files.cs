/*
 * Describes a database's files: the database name and owner, plus one entry per file with its
 * logical name, type, filegroup, location, initial size and growth settings.
 */
#region imported Namespace
using System.Collections.Generic;
using System.Runtime.Serialization;
#endregion

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class Files
    {
        #region local variable
        private string prvDatabaseName, prvOwner;
        /// <summary>
        /// Holds one entry per file; null until DatabaseFile is set.
        /// </summary>
        private List<DatabaseFiles> prvDatabaseFiles;
        #endregion

        #region local services
        [DataMember]
        public string DatabaseName { get { return prvDatabaseName; }
            set {  prvDatabaseName = value; } }

        [DataMember]
        public string Owner { get { return prvOwner; } set { prvOwner = value; } }

        [DataMember]
        public List<DatabaseFiles> DatabaseFile { get { return prvDatabaseFiles; } set { prvDatabaseFiles = value; } }
        #endregion
    }

    /// <summary>
    /// Sizes are doubles with no unit fixed by this class, and GrowthType is text kept beside
    /// FileGrowth and AutoGrowth; nothing here checks that these three agree.
    /// </summary>
    public class DatabaseFiles
    {
        public string LogicalName { get; set; }
        public string FileType { get; set; }
        public string FileGroup { get; set; }
        public double InitialSize { get; set; }
        public string Path { get; set; }
        public string FileName { get; set; }
        public bool AutoGrowth { get; set; }
        public double FileGrowth { get; set; }
        public string GrowthType { get; set; }
        public double MaxFileSize { get; set; }
    }
}
