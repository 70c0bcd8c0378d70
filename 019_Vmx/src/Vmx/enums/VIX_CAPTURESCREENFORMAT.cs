using System;

namespace BrideDex.Wrapper.Vmx.Enums
{
    /// <summary>
    /// Type of image format
    /// </summary>
    public enum VIX_CAPTURESCREENFORMAT
    {
        /// <summary>
        /// Members reuse Constants values, so an int cast yields the matching constant.
        /// </summary>
        PNG = Constants.VIX_CAPTURESCREENFORMAT_PNG,
        PNG_NOCOMPRESS = Constants.VIX_CAPTURESCREENFORMAT_PNG_NOCOMPRESS
    }
}
