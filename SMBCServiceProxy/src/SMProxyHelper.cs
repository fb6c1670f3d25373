/*
 * Holds the registry location, default port and Windows service name that the proxies use, and
 * reads the service port from this machine's registry, falling back to the default.
 */
using System;

namespace SMBCServiceProxy
{
    public  class SMProxyHelper
    {
        /// <summary>
        /// These are public, non-readonly statics, so any code can change the key path, default
        /// port or service name that later calls use.
        /// </summary>
        public static string _port_key = @"SOFTWARE\Network Appliance\SnapManager for Exchange\Server";
        public static string _port_val = @"ServicePort";
        public static string _port_def = @"810";
        public static string _svc_name = @"SnapManagerService";

        /// <summary>
        /// Returns _port_def ("810") when the subkey or value is missing, when the value is not a
        /// string (a DWORD value comes back as an int), when the string is empty, or when reading
        /// throws. Otherwise it returns the stored string as is.
        /// </summary>
        public static string ReadPortValue()
        {
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine;

                Microsoft.Win32.RegistryKey skey = key.OpenSubKey(_port_key);
                if (null == skey)
                {
                    return _port_def;
                }
                object val = skey.GetValue(_port_val);
                if (null == val || false == (val is string))
                {
                    return _port_def;
                }
                string port_val = val as string;
                if (string.IsNullOrEmpty(port_val))
                {
                    return _port_def;
                }
                return port_val;
            }
            catch (System.Exception)
            { }
            return _port_def;
        }
    }
}
