/*
 * Carries the general settings of a replication distributor for one round trip. Each current value
 * is paired with a New* property holding the value to apply, so a single object can show what
 * exists and what should change. Every property is a [DataMember], and the class has no logic or
 * validation.
 */
using System;
using System.Runtime.Serialization;
using System.Data.Services.Client;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class DistributorGeneral
    {
        /// <summary>
        /// Name, TransactionRetention, HistoryRetention and ReaderName have no New* counterpart, so
        /// changes can't be sent for them through this object.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string TransactionRetention { get; set; }
        [DataMember]
        public string HistoryRetention { get; set; }
        [DataMember]
        public string PropertiesName { get; set; }

        [DataMember]
        public string DatabaselogFileLocation { get; set; }
        [DataMember]
        public string LogFileLocation { get; set; }

        /// <summary>
        /// Atleast and NotMoreThan are plain ints with no range check. Nothing keeps Atleast at or
        /// below NotMoreThan, and history retention has only a lower bound, HistoryAtleast.
        /// </summary>
        [DataMember]
        public int Atleast { get; set; }
        [DataMember]
        public int NotMoreThan { get; set; }
        /// <summary>
        /// Days and hours are separate flags rather than one unit field, so both may be true or
        /// both false. The New* flags further down follow the same pattern.
        /// </summary>
        [DataMember]
        public Boolean TransactioRententioninDays { get; set; }
        [DataMember]
        public Boolean TransactionRetectionInHours { get; set; }

        [DataMember]
        public int HistoryAtleast { get; set; }
        [DataMember]
        public Boolean HistoryRetectionInDays { get; set; }
        [DataMember]
        public Boolean HistoryRetectionInHours { get; set; }


        [DataMember]
        public Boolean CreateQueueReaderAgent { get; set; }
        [DataMember]
        public string ReaderName { get; set; }
        [DataMember]
        public Boolean RunsUnderWindowsAccount { get; set; }
        [DataMember]
        public string ProcessAccount { get; set; }
        /// <summary>
        /// Password and ConfirmPassword are only stored here; nothing compares them.
        /// </summary>
        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public string ConfirmPassword { get; set; }
        [DataMember]
        public Boolean RunsUnderSQLAgent { get; set; }

        [DataMember]
        public string NewPropertiesName { get; set; }

        [DataMember]
        public string NewDatabaselogFileLocation { get; set; }
        [DataMember]
        public string NewLogFileLocation { get; set; }

        [DataMember]
        public int NewAtleast { get; set; }
        [DataMember]
        public int NewNotMoreThan { get; set; }
        [DataMember]
        public Boolean NewTransactioRententioninDays { get; set; }
        [DataMember]
        public Boolean NewTransactionRetectionInHours { get; set; }

        [DataMember]
        public int NewHistoryAtleast { get; set; }
        [DataMember]
        public Boolean NewHistoryRetectionInDays { get; set; }
        [DataMember]
        public Boolean NewHistoryRetectionInHours { get; set; }


        [DataMember]
        public Boolean NewCreateQueueReaderAgent { get; set; }
        [DataMember]
        public Boolean NewRunsUnderWindowsAccount { get; set; }
        [DataMember]
        public string NewProcessAccount { get; set; }
        [DataMember]
        public string NewPassword { get; set; }
        [DataMember]
        public string NewConfirmPassword { get; set; }
        [DataMember]
        public Boolean NewRunsUnderSQLAgent { get; set; }

    }
}
