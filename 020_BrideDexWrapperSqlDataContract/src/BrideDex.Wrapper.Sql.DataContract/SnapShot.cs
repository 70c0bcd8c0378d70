/*
 * Serializes snapshot settings in three groups: the format choice, the file location and extra
 * scripts. Only SnapShot carries data contract attributes, and its three parts stay null until
 * assigned.
 */
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class SnapShot
    {

        private SnapShotFormat pvtsnapshotfornat;
        private Location pvtlocation;
        private AdditionalScripts pvtadditionalscript;

        [DataMember]
        public SnapShotFormat SnapShotFormats { get { return pvtsnapshotfornat; } set { pvtsnapshotfornat = value; } }
        [DataMember]
        public Location SnapShotFileLocation { get { return pvtlocation; } set { pvtlocation = value; } }
        [DataMember]
        public AdditionalScripts RunAdditionalScripts { get { return pvtadditionalscript; } set { pvtadditionalscript = value; } }

    }
    /// <summary>
    /// Two independent format flags; nothing here stops both, or neither, from being set.
    /// </summary>
    public class SnapShotFormat
    {
        public bool NativeSQlServer { get; set; }
        public bool Character { get; set; }

    }
    /// <summary>
    /// Each folder flag sits beside its own folder name string; the class does not link a flag to
    /// its name or keep only one flag set.
    /// </summary>
    public class Location
    {
        public bool DefaultFolder { get; set; }
        public string DefaultFolderName { get; set; }
        public bool FollowingFolder { get; set; }
        public string FollowingFolderName { get; set; }
        public bool Compare { get; set; }
    }
    /// <summary>
    /// Holds script text or paths, as plain strings, run before and after a snapshot is applied.
    /// </summary>
    public class AdditionalScripts
    {
        public string BeforeApplyingSnapshot { get; set; }
        public string AfterApplyingSnapshot { get; set; }
    }
}
