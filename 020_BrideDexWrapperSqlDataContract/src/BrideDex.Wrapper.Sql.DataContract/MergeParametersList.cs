/*
 * Describes a named merge profile with a profile-specific and an all-parameter list, both null
 * until assigned.
 */
using System.Collections.Generic;

namespace BrideDex.Wrapper.Sql.DataContract
{
    public class MergeParametersList
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public List<MergeProfileParameter> ProfileParameter { get; set; }
        public List<MergeAllProfileParameter> AllProfileParameter { get; set; }
    }
}
