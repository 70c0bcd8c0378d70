namespace BrideDex.Wrapper.Vmx.Enums
{
    /// <summary>
    ///   Specifies the type of clone operation to perform.
    /// </summary>
    public enum VIX_CLONETYPE
    {
        /// <summary>
        ///   A full clone is an independent copy of the virtual machine that has no
        ///   dependency on the source of the clone after the cloning operation.
        /// </summary>
        FULL = Constants.VIX_CLONETYPE_FULL,

        /// <summary>
        ///   A linked clone shares virtual disks and files that have not been changed with
        ///   the source of the clone to conserve disk space and make VM creation faster.
        /// </summary>
        LINKED = Constants.VIX_CLONETYPE_LINKED
    }
}
