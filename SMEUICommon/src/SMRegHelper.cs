/*
 * Reads and writes named values under the client key in HKEY_LOCAL_MACHINE, and logs any failure
 * instead of throwing. The key paths are static and shared by all instances. SetIBMBrand switches
 * both paths to the other vendor's path, so it must run before any read or write that should use
 * them. The base key given to the constructor or BaseKey is stored, but neither setting method
 * reads it.
 */
using System;
using System.Text;
using SMEStrings;
using Microsoft.Win32;

namespace SMEUICommon
{
    public class SMRegHelper
    {
        public static string COMPANY_KEY = "Network Appliance";

        public static string SERVER_KEY = @"SOFTWARE\Network Appliance\SnapManager for Exchange\Server";
        public static string CLIENT_KEY = @"SOFTWARE\Network Appliance\SnapManager for Exchange\Client";

        public static string CLIENT_NOWARN_PARTIAL_MIRROR = "NoWarnOnPartialSnapMirror";
        public static string COMPANYNAME = "Example Storage, Inc.\0";
        public static string WEB_PAGE = "http://www.vendor.example";
        public static string NOW_WEB_PAGE = "http://support.vendor.example.";
        public static string MAINFRAME_SD_ERR = "http://support.vendor.example/knowledge/docs/olio/guides/snapmanager_snapdrive_compatibility";

        public static void SetIBMBrand()
        {
            SERVER_KEY = @"SOFTWARE\IBM\SnapManager for Exchange\Server";
            CLIENT_KEY = @"SOFTWARE\IBM\SnapManager for Exchange\Client";
        }

        string m_strBaseKey;

        public SMRegHelper()
        {
        }

        public SMRegHelper(string strBase)
        {
            m_strBaseKey = strBase;
        }

        public string BaseKey
        {
            get { return m_strBaseKey; }
            set { m_strBaseKey = value; }
        }

        public void SetRegistrySetting(string strValue, object dataVal)
        {
            try
            {
                RegistryKey hklm = Registry.LocalMachine;
                // The key is opened for writing. If it does not exist, OpenSubKey returns null,
                // the next call throws, and the error is only logged.
                RegistryKey regKey = hklm.OpenSubKey(CLIENT_KEY, true);
                // The registry value kind follows the object's type, for example a string becomes
                // REG_SZ and an int becomes REG_DWORD.
                regKey.SetValue(strValue, dataVal);
                regKey.Close();
                hklm.Close();
            }
            catch(Exception exc)
            {
                Logger.Write(StringTable.GetString("SMEUICOMMON_REGISTRYWRITEF_44") + strValue + StringTable.GetString("SMEUICOMMON_DETAILS_43") + exc.Message, StringTable.GetString("SMEUICOMMON_CRITICAL_4"));
            }
        }
        
        public object GetRegistrySetting(string strValue)
        {
            try
            {
                RegistryKey hklm = Registry.LocalMachine;
                RegistryKey regKey = hklm.OpenSubKey(CLIENT_KEY);
                // GetValue returns null when the named value is absent.
                object retVal = regKey.GetValue(strValue);
                regKey.Close();
                hklm.Close();

                return retVal;
            }
            catch (Exception exc)
            {
                Logger.Write(StringTable.GetString("SMEUICOMMON_REGISTRYREADFA_42") + strValue + StringTable.GetString("SMEUICOMMON_DETAILS_43") + exc.Message, StringTable.GetString("SMEUICOMMON_CRITICAL_4"));
            }
            // Callers get null both for a missing value and for a failed read, so they cannot tell
            // the two apart.
            return null;
        }
    }
}
