/*
 * Starts the Bridge host, blocks the main thread on an event that Ctrl+C sets, and then stops the
 * host.
 */
using System;
using System.Threading;

using BrideDex.Bridge.VisualStudio.Host;

namespace EvviVio.Bridge
{
    /// <summary>
    /// Starts the Bridge API and serves it until stopped (Ctrl+C).
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            BridgeHost.Singleton.Start();
            Console.WriteLine($"EvviVio Bridge listening at {BridgeHost.Singleton.Address}/api/Bridge");
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                // Cancelling the key press keeps the process alive after Ctrl+C, so Stop runs
                // before Main returns.
                e.Cancel = true;
                stop.Set();
            };
            stop.WaitOne();
            BridgeHost.Singleton.Stop();
        }
    }
}
