/*
 * Groups the General page of a database's properties into three parts: last backup times, the
 * database's own details and maintenance settings. Each part is a separate object referenced from
 * General and is null until set.
 */
#region custom usings
using System;
using System.Runtime.Serialization;
#endregion

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class General
    {
        private GeneralBackup prvDatabaseBackupProperty;
        private GeneralDatabase prvDatabaseProperty;
        private GeneralMaintenance prvMaintenanceProperty;
        [DataMember]
        public GeneralBackup DatabaseBackupProperty
        {
            get { return prvDatabaseBackupProperty; }
            set { prvDatabaseBackupProperty = value; }
        }
        [DataMember]
        public GeneralDatabase DatabaseProperty
        {
            get { return prvDatabaseProperty; }
            set { prvDatabaseProperty = value; }
        }
        [DataMember]
        public GeneralMaintenance MaintenanceProperty
        {
            get { return prvMaintenanceProperty; }
            set { prvMaintenanceProperty = value; }
        }
    }

    /// <summary>
    /// DateTime is a value type, so an unset backup time reads as DateTime.MinValue rather than
    /// null, and a reader cannot tell it apart from a stored minimum date.
    /// </summary>
    public class GeneralBackup
    {
        public DateTime LastDatabaseBackup { get; set; }
        public DateTime LastDatabaseLogBackup { get; set; }
    }
    /// <summary>
    /// Size and SpaceAvailable are doubles whose unit this class does not fix; NumberOfUsers is a
    /// plain count.
    /// </summary>
    public class GeneralDatabase
    {
        public string Name { get; set; }
        public string Status { get; set; }
        public string Owner { get; set; }
        public DateTime DateCreated { get; set; }
        public double Size { get; set; }
        public double SpaceAvailable { get; set; }
        public int NumberOfUsers { get; set; }
    }

    public class GeneralMaintenance
    {
        public string Collation { get; set; }
    }
}
