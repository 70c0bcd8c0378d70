/*
 * View properties reuse Table.Properties unchanged, so views carry the same sections as tables.
 */
using BrideDex.Wrapper.Sql.DataContract.Table;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.Database.View
{
    [DataContract]
    public class Properties:Table.Properties
    {
        
    }
}
