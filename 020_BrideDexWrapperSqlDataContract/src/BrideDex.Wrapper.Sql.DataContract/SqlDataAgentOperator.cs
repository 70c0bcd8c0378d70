/*
 * Describes an operator's settings as data contracts: contact names, on-duty days and hours,
 * notification history, and notification choices per alert or job. Each day has its own flag, and
 * the hours are held as TimeSpan pairs. ViewNotificationUser holds two flags.
 */
using System;
using System.Runtime.Serialization;
using System.Data;
using System.Collections.Generic;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class Operator_General
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }

        [DataMember]
        public string EmailName { get; set; }

        [DataMember]
        public string NetSendAddress { get; set; }

        [DataMember]
        public string PagerEmailName { get; set; }

        /// <summary>
        /// The day flags are independent booleans. Hours come as three Begin and End TimeSpan
        /// pairs, and nothing here checks that a Begin comes before its End.
        /// </summary>
        [DataMember]
        public bool IsMonday { get; set; }

        [DataMember]
        public bool IsTuesday { get; set; }

        [DataMember]
        public bool IsWednesday { get; set; }

        [DataMember]
        public bool IsThursday { get; set; }

        [DataMember]
        public bool IsFriday { get; set; }

        [DataMember]
        public bool IsSaturday { get; set; }

        [DataMember]
        public bool IsSunday { get; set; }

        /// <summary>
        /// TimeSpan defaults to zero, so an unset Begin or End reads as 00:00:00.
        /// </summary>
        [DataMember]
        public TimeSpan WorkdayBegin { get; set; }

        [DataMember]
        public TimeSpan WorkdayEnd { get; set; }

        [DataMember]
        public TimeSpan SaturdayBegin { get; set; }

        [DataMember]
        public TimeSpan SaturdayEnd { get; set; }

        [DataMember]
        public TimeSpan SundayBegin { get; set; }

        [DataMember]
        public TimeSpan SundayEnd { get; set; }
        
    }

    [DataContract]
    public class Operator_History
    {
        /// <summary>
        /// ByEmail, ByNetSend and ByPager are strings, so they keep whatever text the producer
        /// wrote.
        /// </summary>
        [DataMember]
        public string ByEmail { get; set; }

        [DataMember]
        public string ByNetSend { get; set; }

        [DataMember]
        public string ByPager { get; set; }
    }

    [DataContract]
    public class Operator_Notifications
    {
        [DataMember]
        public string AlertName { get; set; }

        [DataMember]
        public string NotifyEmailName { get; set; }

        [DataMember]
        public string NotifyPagerName { get; set; }

        [DataMember]
        public string NotifyNetSendName { get; set; }

        [DataMember]
        public string JobName { get; set; }
        [DataMember]
        public bool IsEmail { get; set; }

        [DataMember]
        public bool IsNet { get; set; }

        [DataMember]
        public bool IsPager { get; set; }

        /// <summary>
        /// List carries rows as a table alongside the single AlertName and JobName values, and
        /// nothing here ties them together.
        /// </summary>
        [DataMember]
        public DataTable List { get; set; }
    }

    [DataContract]
    public class ViewNotificationUser
    {
        [DataMember]
        public bool IsJob { get; set; }

        [DataMember]
        public bool IsAlert { get; set; }
    }
}
