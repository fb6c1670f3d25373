using System;
using System.Configuration;
using System.IO;

namespace SMFW
{
    /// <summary>
    /// The contents of a configuration file (appSettings and system.serviceModel) that a client
    /// or service reads in place of its own application configuration.
    /// </summary>
    public class SMConfiguration
    {
        private System.Configuration.Configuration m_configuration;
        private string m_configurationFile;

        public SMConfiguration()
        {
        }

        /// <summary>
        /// Loads the given configuration file.
        /// </summary>
        public void Init(string configurationFile)
        {
            if (null == configurationFile || configurationFile.Length == 0)
            {
                throw new ArgumentException("No configuration file given", "configurationFile");
            }
            if (!File.Exists(configurationFile))
            {
                throw new FileNotFoundException(string.Format("Configuration file {0} is not found", configurationFile), configurationFile);
            }
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
            fileMap.ExeConfigFilename = configurationFile;
            m_configuration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
            m_configurationFile = configurationFile;
        }

        public System.Configuration.Configuration Configuration
        {
            get { return m_configuration; }
        }

        public string ConfigurationFile
        {
            get { return m_configurationFile; }
        }

        /// <summary>
        /// Value of an appSettings key, or null when it is absent.
        /// </summary>
        public string GetAppSetting(string key)
        {
            if (null == m_configuration)
            {
                return null;
            }
            KeyValueConfigurationElement element = m_configuration.AppSettings.Settings[key];
            return (null == element) ? null : element.Value;
        }
    }
}
