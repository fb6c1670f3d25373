namespace SMBCCommonLib
{
    using System;
    using Microsoft.Win32;

    public partial class SMBCConfigData
    {
        /// <summary>
        /// The named value under the DR settings key (HKLM\DRRegistryKey()), or null when the key
        /// or the value is missing.
        /// </summary>
        public static object ReadConfig(string strName)
        {
            if (string.IsNullOrEmpty(strName))
                return null;
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(DRRegistryKey()))
                {
                    if (key == null)
                        return null;
                    return key.GetValue(strName);
                }
            }
            catch (Exception ex)
            {
                SMLogMgr.Log("Reading the configuration value " + strName + " failed: " + ex.Message);
                return null;
            }
        }
    }
}
