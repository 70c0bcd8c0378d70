using System;
using System.Runtime.Serialization;
using System.Data.Services.Client;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class DistributorGeneral
    {
        public string Name { get; set; }
        public string TransactionRetention { get; set; }
        public string HistoryRetention { get; set; }
        public string PropertiesName { get; set; }

        public string DatabaselogFileLocation { get; set; }
        public string LogFileLocation { get; set; }

        public int Atleast { get; set; }
        public int NotMoreThan { get; set; }
        public Boolean TransactioRententioninDays { get; set; }
        public Boolean TransactionRetectionInHours { get; set; }

        public int HistoryAtleast { get; set; }
        public Boolean HistoryRetectionInDays { get; set; }
        public Boolean HistoryRetectionInHours { get; set; }


        public Boolean CreateQueueReaderAgent { get; set; }
        public string ReaderName { get; set; }
        public Boolean RunsUnderWindowsAccount { get; set; }
        public string ProcessAccount { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        public Boolean RunsUnderSQLAgent { get; set; }

        public string NewPropertiesName { get; set; }

        public string NewDatabaselogFileLocation { get; set; }
        public string NewLogFileLocation { get; set; }

        public int NewAtleast { get; set; }
        public int NewNotMoreThan { get; set; }
        public Boolean NewTransactioRententioninDays { get; set; }
        public Boolean NewTransactionRetectionInHours { get; set; }

        public int NewHistoryAtleast { get; set; }
        public Boolean NewHistoryRetectionInDays { get; set; }
        public Boolean NewHistoryRetectionInHours { get; set; }


        public Boolean NewCreateQueueReaderAgent { get; set; }
        public Boolean NewRunsUnderWindowsAccount { get; set; }
        public string NewProcessAccount { get; set; }
        public string NewPassword { get; set; }
        public string NewConfirmPassword { get; set; }
        public Boolean NewRunsUnderSQLAgent { get; set; }

    }
}
