using System;
using System.Configuration;
using System.IO;
using System.Linq;

namespace BrideDex.Aura.Instruments
{
    /// <summary>
    /// Settings of the running program, from its appSettings.
    /// </summary>
    public static class Config
    {
        /// <summary>Command time-out in seconds (CommandTimeOut, default 30).</summary>
        public static int GetTimeOut() => GetInt("CommandTimeOut", 30);

        /// <summary>How long an unused session stays (SessionTimeOut minutes, default 20).</summary>
        public static TimeSpan GetTSTimeOut() => TimeSpan.FromMinutes(GetInt("SessionTimeOut", 20));

        /// <summary>
        /// Throws when AllowedDataSources (a comma separated list) is set and does not name the data source.
        /// </summary>
        public static void CheckDataSourceAllowed(string dataSource)
        {
            var allowed = ConfigurationManager.AppSettings["AllowedDataSources"];
            if (string.IsNullOrWhiteSpace(allowed))
            {
                return;
            }
            if (!allowed.Split(',').Any(a => string.Equals(a.Trim(), dataSource, StringComparison.OrdinalIgnoreCase)))
            {
                throw new Exception($"Data source {dataSource} is not allowed.");
            }
        }

        public static string GetAcessProvider() => ConfigurationManager.AppSettings["AccessProvider"] ?? "Microsoft.ACE.OLEDB.12.0";

        public static string GetWorkSpacePath()
        {
            var path = Bridge.Config.Load().TempTFSWorkSpaceDir;
            return string.IsNullOrWhiteSpace(path) ? Path.Combine(Path.GetTempPath(), "TFSWorkSpace") : path;
        }

        private static int GetInt(string key, int defaultValue) =>
            int.TryParse(ConfigurationManager.AppSettings[key], out var value) ? value : defaultValue;
    }
}
