/*
 * Sends exception details to the bridge server when the LogErrors setting is on, and never lets a
 * logging failure reach the caller.
 */
#pragma warning disable VSTHRD110
#pragma warning disable S1168

namespace BrideDex.Bridge.VisualStudio.Bridge
{
    using System;
    using System.Collections.Generic;

    using BrideDex.Aura.Instruments.Extension;

    using ErrorExtension=BrideDex.Aura.Instruments.Extension.Error;

    /// <summary>
    /// Provides logger error service.
    /// </summary>
    public class Error
    {
        #region Public Methods and Operators

        /// <summary>
        /// Logs an exception.
        /// </summary>
        /// <param name="exception">Exception instance.</param>
        public static void LogError(Exception exception)
        {
            // The try also covers the settings read and the forward call, so a missing server or a
            // failed post is swallowed here, and calling this from a catch block cannot raise a
            // second exception.
            try
            {
                if (!Properties.Settings.Default.LogErrors)
                {
                    return;
                }
                var flatString = exception.DetailFlatString();
                var parameters = new List<object> { flatString };
                BridgeRedirector.ForwardCalls("BackOffice.Service.Error, BackOffice.Service", "LogError", parameters);
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
