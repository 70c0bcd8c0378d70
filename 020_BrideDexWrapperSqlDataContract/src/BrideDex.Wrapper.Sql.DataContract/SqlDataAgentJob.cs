/*
 * Models job settings as separate classes, one per concern: a summary row, general details, steps,
 * schedules, alerts, notifications and target choice. Most values, including flags and times, are
 * strings, so parsing and formatting belong to whoever fills them. Lists of rows travel as
 * DataTable members. Jobs_Target alone has no contract attributes.
 */
using System;
using System.Runtime.Serialization;
using System.Data;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class JobsProperties
    {
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Enabled, Runnable and Scheduled are strings rather than booleans, so their text is
        /// whatever the producer wrote. CategotyID is the only numeric member.
        /// </summary>
        [DataMember]
        public string Enabled { get; set; }
        [DataMember]
        public string Status { get; set; }
        [DataMember]
        public string LastRunOutcome { get; set; }
        [DataMember]
        public string LastRun { get; set; }
        [DataMember]
        public string NextRun { get; set; }
        [DataMember]
        public string Category { get; set; }
        [DataMember]
        public string Runnable { get; set; }
        [DataMember]
        public string Scheduled { get; set; }
        [DataMember]
        public int CategotyID { get; set; }
    }

    [DataContract]
    public class Jobs_Alerts
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Enabled { get; set; }

        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// AlterList carries alert rows as a table next to the single Name, Enabled and Type
        /// values, and nothing here keeps them in step.
        /// </summary>
        [DataMember]
        public DataTable AlterList { get; set; }
    }

    [DataContract]
    public class Jobs_General
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Owner { get; set; }

        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// IsEnabled is a bool here, while other job classes keep Enabled as a string, so
        /// converting between them needs explicit parsing.
        /// </summary>
        [DataMember]
        public bool IsEnabled { get; set; }

        [DataMember]
        public string Created { get; set; }

        [DataMember]
        public string LastModified { get; set; }

        [DataMember]
        public string LastExecuted { get; set; }

    }

    [DataContract]
    public class Jobs_Notifications
    {
        [DataMember]
        public bool IsEmail { get; set; }

        [DataMember]
        public bool IsPage { get; set; }

        [DataMember]
        public bool IsNetSend { get; set; }

        [DataMember]
        public bool IsWindowsAuthenticationEventLog { get; set; }

        [DataMember]
        public bool IsAutomaticallyDeleteJob { get; set; }

        /// <summary>
        /// Each notification channel has an Is flag, an operator and a level. The level strings are
        /// stored as given, and clearing a flag does not clear its operator or level.
        /// </summary>
        [DataMember]
        public string EmailOperator { get; set; }

        [DataMember]
        public string EmailLevel { get; set; }

        [DataMember]
        public string PageOperator { get; set; }

        [DataMember]
        public string NetLevel { get; set; }

        [DataMember]
        public string PageLevel { get; set; }

        [DataMember]
        public string NetOperator { get; set; }

        [DataMember]
        public string WindowsApplicationLevel { get; set; }

        [DataMember]
        public string DeleteLevel { get; set; }
    }

    [DataContract]
    public class Jobs_Schedules
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Enabled { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public DataTable ScheduledList { get; set; }
    }

    [DataContract]
    public class Jobs_Steps
    {
        [DataMember]
        public string Step { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string OnSuccess { get; set; }

        [DataMember]
        public string OnFailure { get; set; }

        /// <summary>
        /// Step is a string, not a number, and StepTables carries step rows as a table beside the
        /// single-step fields.
        /// </summary>
        [DataMember]
        public DataTable StepTables { get; set; }
    }

    public class Jobs_Target
    {
        /// <summary>
        /// This class has no data-contract attributes, so a data-contract serializer writes both
        /// public flags. The flags are independent, so both can be true at once.
        /// </summary>
        public bool IsTargetLocalServer { get; set; }
        public bool IsTargetMulitpleServer { get; set; }
    }
}
