/*
 * Holds connection settings for the bridge endpoint and builds its API address.
 * CurrentBridgeServer reads the BRIDGE_SERVER entry of the shared state cache and yields null if
 * that entry is not a BridgeServer.
 */
using BrideDex.Aura.Instruments.Extension;

using static BrideDex.Aura.Cache.State;

namespace BrideDex.Bridge.VisualStudio.Model
{
    public class BridgeServer
    {
        public static BridgeServer CurrentBridgeServer { get => Get("BRIDGE_SERVER") as BridgeServer; }
        public string Server { get; set; }
        public int Port { get; set; }
        public bool SSL { get; set; }
        public string Token { get; set; }
        public bool ValidateSSL { get; set; }

        public string UrlBridge
        {
            get
            {
                string http = "http";
                if (SSL)
                    http = "https";
                return string.Format("{0}://{1}:{2}/api/Bridge", http, Server, Port);
            }
        }
    }
}
