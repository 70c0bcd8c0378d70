/*
 * Gives views an index contract type that is identical to Table.Index.
 */
using BrideDex.Wrapper.Sql.DataContract.Table;
using System;
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract.View
{
    [DataContract]
    public class Indexes : Index
    {
    }
}
