/*
 * Describes one merge agent profile: its name, type and DefalutforNew flag.
 */
using System;

namespace BrideDex.Wrapper.Sql.DataContract
{
    public class MergeAgentProfiles
    {
        public bool DefalutforNew { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
    }
}
