/*
 * Splits an alert's settings into four data contracts: definition, history, notification options
 * and responses. Each is filled and read on its own, and no type here refers to another. Only
 * [DataMember] properties travel, under their property names.
 */
using System;
using System.Runtime.Serialization;
using System.Data;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class Alerts_General
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string DatbaseName { get; set; }

        /// <summary>
        /// ErrorNumber and Severity are strings selected by the IsErrorNumber and IsSeverity flags.
        /// Nothing here parses them or keeps the two flags exclusive.
        /// </summary>
        [DataMember]
        public bool IsErrorNumber { get; set; }

        [DataMember]
        public string ErrorNumber { get; set; }

        [DataMember]
        public bool IsSeverity { get; set; }

        [DataMember]
        public string Severity { get; set; }

        [DataMember]
        public bool IsRaiseAlerts { get; set; }

        [DataMember]
        public string MessageText { get; set; }


    }

    [DataContract]
    public class Alerts_History
    {
        [DataMember]
        public string LastAlert { get; set; }

        [DataMember]
        public string LastResponse { get; set; }
        /// <summary>
        /// NumberOfOccurences is an int, while LastAlert and LastResponse are strings, so any date
        /// formatting is up to the caller.
        /// </summary>
        [DataMember]
        public int NumberOfOccurences { get; set; }

        [DataMember]
        public bool IsReset { get; set; }
    }

    [DataContract]
    public class Alerts_Options
    {
        [DataMember]
        public bool IsEmail { get; set; }
        [DataMember]
        public bool IsNetSend { get; set; }

        [DataMember]
        public bool IsPager { get; set; }

        [DataMember]
        public string NotificationMessage { get; set; }

        /// <summary>
        /// The delay is split into two ints that are never combined or normalized here, so 0
        /// minutes 90 seconds and 1 minute 30 seconds can both be stored.
        /// </summary>
        [DataMember]
        public int  DelayTime_Minutes { get; set; }

        [DataMember]
        public int DelayTime_Seconds { get; set; }
    }

    [DataContract]
    public class Alerts_Responses
    {
        [DataMember]
        public bool IsExecuteWork { get; set; }

        [DataMember]
        public string JobName { get; set; }

        [DataMember]
        public bool IsNotifyOperator { get; set; }

        [DataMember]
        public string Operator { get; set; }

        [DataMember]
        public bool IsEmail { get; set; }

        [DataMember]
        public bool IsNet { get; set; }

        [DataMember]
        public bool IsPage { get; set; }

        [DataMember]
        public DataTable OperatorList { get; set; }

    }
}
