/*
 * Describes a named snapshot profile with profile-specific and all-parameter lists, both null
 * until assigned.
 */
using System.Collections.Generic;

namespace BrideDex.Wrapper.Sql.DataContract
{
    public class SnapshotParametersList
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public List<SnapshotProfileParameter> ProfileParameter { get; set; }
        public List<SnapshotAllProfileParameter> AllProfileParameter { get; set; }
    }
}
