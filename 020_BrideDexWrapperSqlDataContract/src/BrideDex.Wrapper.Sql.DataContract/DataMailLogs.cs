/*
 * Wraps a list of JobHistory entries under the property job; the list is null until assigned.
 */
#region DataMailLogsm DataMailLogsendent Namespaces
using System.Collections.Generic;
using System.Runtime.Serialization;
#endregion DataMailLogsm DataMailLogsendent Namespaces

namespace BrideDex.Wrapper.Sql.DataContract
{
    public class DataMailLogs
    {
        public List<JobHistory> job { get; set; }
    }
}
