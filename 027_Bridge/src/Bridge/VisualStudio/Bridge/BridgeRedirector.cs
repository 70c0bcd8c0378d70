/*
 * Sends a static method call to the current bridge server over HTTP. It builds a request naming a
 * type, a method and a parameter list, posts it, and hands back the server's response unchanged,
 * with the server's token always sent as the first parameter.
 */
#pragma warning disable VSTHRD110
#pragma warning disable S1168

namespace BrideDex.Bridge.VisualStudio.Bridge
{
    using System;
    using System.Collections.Generic;

    using BrideDex.Aura.Instruments.HTTP;
    using BrideDex.Aura.Request;
    using BrideDex.Aura.Response;

    using Single = BrideDex.Aura.Request.Single;

    /// <summary>
    ///     Provides BridgeServer redirection.
    /// </summary>
    public class BridgeRedirector
    {
        #region Methods

        public static BrideDex.Aura.Response.Single ForwardCalls(
            string type,
            string method,
            List<object> parameters)
        {
            var bridgeServer = Model.BridgeServer.CurrentBridgeServer;
            // With no current server there is nowhere to post, so the call fails at once rather
            // than building a request.
            if (bridgeServer == null)
            {
                throw new Exception(
                    "Unable to forward calls to EvviVio Bridge Server");
            }
            // The token goes first and the caller's arguments follow, so ForwardCalls(t,
            // "LogError", [msg]) sends [token, msg], while null parameters send just [token].
            var parameterCalls = new List<object> { bridgeServer.Token };
            if (parameters != null)
            {
                parameterCalls.AddRange(parameters);
            }
            var webApiClient = new WebApiClient(
                bridgeServer.UrlBridge);
            var request = new Single
                              {
                                  Type = type,
                                  Method = method,
                                  Parameters = parameterCalls
                              };
            var response = webApiClient.Post<Single, BrideDex.Aura.Response.Single>(
                request,
                bridgeServer.ValidateSSL);

            return response;
        }

        #endregion
    }
}
