/*
 * Describes log shipping for a primary database: an enable setting and a schedule, both as
 * strings, and a nested group of backup settings that in turn holds a job schedule.
 */
#region imported Namespace
using System.Runtime.Serialization;
#endregion

namespace BrideDex.Wrapper.Sql.DataContract
{
    public class DBTransactionLogShipping
    {
        [DataMember]
        public string EnablePrimaryDatabaseShippingLog { get; set; }
        [DataMember]
        public string BackupSchedule { get; set; }
        public BackupSettingsCls BackupSettings { get; set; }

        public class BackupSettingsCls
        {
            public string NetworkBackupPath { get; set; }
            public string LocalBackupPath { get; set; }
            /// <summary>
            /// FilesOlder and HourMinutesDays together give an age with its unit, as
            /// AlertHourMinutesDays does for NoBackupAlert; all are text, so nothing here parses or
            /// checks them.
            /// </summary>
            public string FilesOlder { get; set; }
            public string HourMinutesDays { get; set; }
            public string NoBackupAlert { get; set; }
            public string AlertHourMinutesDays { get; set; }
            public string JobName { get; set; }
            public bool DisableJob { get; set; }

            public JobSchedulePropertiesCls JobSchedule { get; set; }
        }

        public class JobSchedulePropertiesCls
        {
            public string JobName { get; set; }
            public string ScheduleType { get; set; }
        }
    }
}
