/*
 * Describes one snapshot agent profile: name, type and DefalutforNew flag.
 */
using System;

namespace BrideDex.Wrapper.Sql.DataContract
{
    public class SnapshotAgentProfiles
    {
        public bool DefalutforNew { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
    }
}
