/*
 * Describes a named queue reader profile with profile-specific and all-parameter lists, both null
 * until assigned.
 */
using System.Collections.Generic;

namespace BrideDex.Wrapper.Sql.DataContract
{
    public class QueueReaderParametersList
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public List<QueueReaderProfileParameter> ProfileParameter { get; set; }
        public List<QueueReaderAllProfileParameter> AllProfileParameter { get; set; }
    }
}
