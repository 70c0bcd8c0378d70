#pragma warning disable SA1202
#pragma warning disable StyleCop.SA0001
#pragma warning disable StyleCop.SA1652
#pragma warning disable VSTHRD110

namespace EvviVio.Bridge
{
    using System;
    using System.Web.Http.SelfHost;
    using System.Web.Http.SelfHost.Channels;

    /// <summary>
    /// Hosts a Bridge API through https protocol.
    /// </summary>
    public class HttpsSelfHostConfiguration : HttpSelfHostConfiguration
    {
        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="HttpsSelfHostConfiguration" /> class.
        /// </summary>
        /// <param name="baseAddress">The base address.</param>
        public HttpsSelfHostConfiguration(string baseAddress)
            : base(baseAddress)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="HttpsSelfHostConfiguration" /> class.
        /// </summary>
        /// <param name="baseAddress">The base address.</param>
        public HttpsSelfHostConfiguration(Uri baseAddress)
            : base(baseAddress)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Configures a binding.
        /// </summary>
        /// <param name="httpBinding">The HTTP binding.</param>
        /// <returns>Binding parameters.</returns>
        protected override System.ServiceModel.Channels.BindingParameterCollection OnConfigureBinding(HttpBinding httpBinding)
        {
            // Transport mode makes the self-hosted binding use HTTPS. The base address must then
            // have the https scheme, or the host fails to open.
            httpBinding.Security.Mode = HttpBindingSecurityMode.Transport;
            // Security is set before the base call so the binding parameters it builds use
            // transport mode.
            return base.OnConfigureBinding(httpBinding);
        }
        #endregion
    }
}
