using System;
using System.Configuration;

namespace BrideDex.Aura.Instruments.Bridge
{
    public class Config
    {
        public string DB2LookupDir { get; set; }
        public bool LogError { get; set; }
        public int Port { get; set; }
        public bool SSL { get; set; }
        public string TempTFSWorkSpaceDir { get; set; }
        public string MySqlCharSet { get; set; }

        /// <summary>
        /// A missing key leaves the default: Port 0, SSL and LogError false, strings null. A key
        /// with an empty value still sets the string settings to empty.
        /// </summary>
        public static Config Load()
        {
            var config = new Config();
            var exeFile = new ExeConfigurationFileMap { ExeConfigFilename = Paths.BridgeExeConfigFile };
            var cfg = ConfigurationManager.OpenMappedExeConfiguration(exeFile, ConfigurationUserLevel.None);
            var portConfig = cfg.AppSettings.Settings["ServicePort"];
            if (portConfig != null && int.TryParse(portConfig.Value, out var port))
            { 
                config.Port = port;
            }
            var sslConfig = cfg.AppSettings.Settings["SSL"];
            if (sslConfig != null && !string.IsNullOrEmpty(sslConfig.Value))
            {
                // Only "true", in any case, turns this on. Any other non-empty value turns it off.
                config.SSL = sslConfig.Value.ToLowerInvariant() == "true";
            }

            var db2LookPathConfig = cfg.AppSettings.Settings["db2lookPath"];
            if (db2LookPathConfig != null)
            {
                config.DB2LookupDir = db2LookPathConfig.Value;
            }

            var workSpacePath = cfg.AppSettings.Settings["WorkSpacePath"];
            if (workSpacePath != null)
            {
                config.TempTFSWorkSpaceDir = workSpacePath.Value;
            }

            var logError = cfg.AppSettings.Settings["LogError"];
            if (logError != null && !string.IsNullOrEmpty(logError.Value))
            {
                config.LogError = logError.Value.ToLowerInvariant() == "true";
            }

            var mysqlCharSet = cfg.AppSettings.Settings["MySqlCharSet"];
            if (mysqlCharSet != null)
            {
                config.MySqlCharSet = mysqlCharSet.Value;
            }

            return config;
        }

        public static void Save(Config newConfig)
        {
            var exeFile = new ExeConfigurationFileMap { ExeConfigFilename = Paths.BridgeExeConfigFile };
            var cfg = ConfigurationManager.OpenMappedExeConfiguration(exeFile, ConfigurationUserLevel.None);
            // Booleans are written in lower case, "true" or "false", so Load reads back the same
            // value.
            SetSetting(cfg.AppSettings.Settings, "ServicePort", newConfig.Port.ToString());
            SetSetting(cfg.AppSettings.Settings, "SSL", newConfig.SSL.ToString().ToLowerInvariant());
            SetSetting(cfg.AppSettings.Settings, "db2lookPath", newConfig.DB2LookupDir);
            SetSetting(cfg.AppSettings.Settings, "WorkSpacePath", newConfig.TempTFSWorkSpaceDir);
            SetSetting(cfg.AppSettings.Settings, "LogError", newConfig.LogError.ToString().ToLowerInvariant());
            SetSetting(cfg.AppSettings.Settings, "MySqlCharSet", newConfig.MySqlCharSet);

            // Modified mode writes only the settings that changed, leaving the rest of the file as
            // it was.
            cfg.Save(ConfigurationSaveMode.Modified);
        }

        /// <summary>
        /// Adds the key when it is absent and overwrites it when present, so a key is never added
        /// twice.
        /// </summary>
        private static void SetSetting(KeyValueConfigurationCollection settings, string key, string value)
        {
            if (settings[key] == null)
            {
                settings.Add(key, value);
            }
            else
            {
                settings[key].Value = value;
            }
        }
    }
}
