/*
 * Appends error text to Error.log in the program's base directory. A lock keeps concurrent writers
 * in the process from interleaving.
 */
using System.IO;

namespace BrideDex.Aura.Instruments
{
    public static class Log
    {
        private static readonly object Lock = new object();

        public static string LogFile => Path.Combine(Paths.CurrentDirectory, "Error.log");

        public static void LogError(string error)
        {
            lock (Lock)
            {
                File.AppendAllText(LogFile, error);
            }
        }
    }
}
