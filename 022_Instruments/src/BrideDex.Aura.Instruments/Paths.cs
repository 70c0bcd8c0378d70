/*
 * Resolves the program's paths from its base directory, reads embedded text resources, and turns
 * any text into a usable file name.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace BrideDex.Aura.Instruments
{
    public static class Paths
    {
        public static string CurrentDirectory => AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// The configuration file of the Bridge server program (EvviVio.Bridge.exe).
        /// </summary>
        public static string BridgeExeConfigFile => Path.Combine(CurrentDirectory, "EvviVio.Bridge.exe.config");

        public static string DBLookDirectory() => Bridge.Config.Load().DB2LookupDir;

        public static string GetResource(Assembly assembly, string resource)
        {
            // GetManifestResourceStream answers null for a name it does not know, including its
            // namespace prefix. The check turns that into an exception naming the resource.
            using (var stream = assembly.GetManifestResourceStream(resource))
            {
                if (stream == null)
                {
                    throw new Exception($"Resource {resource} not found.");
                }
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public static string MakeValidFileName(string name)
        {
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            // Each invalid character becomes an underscore, so a:b?.txt becomes a_b_.txt.
            return new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }
    }
}
