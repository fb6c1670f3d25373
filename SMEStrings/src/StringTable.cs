/*
 * Looks up localized strings from the assembly's StringTable resources and manages which UI
 * culture those lookups use. Callers pick a culture through InitializeCulture, SetClientCulture or
 * SetServerCulture; all of them go through SetProcessUICulture, which checks that resources exist
 * for that culture, falls back if not, and caches the result in cultureProcess. GetString(key)
 * then reads that cached culture through GetTableCulture, while GetStringSvr always uses en-US. A
 * DWORD read from the local machine registry can switch lookups into a debug form that tags each
 * string with its culture and key.
 */
using System;
using System.Resources;
using System.Reflection;
using System.Reflection.Emit;
using System.Globalization;
using System.Threading;
namespace SMEStrings
{
    public class StringTable
    {
        /*
         * REGISTRY OPERATIONS
         * 
         * SMEClient Cfg utils
         */
        static string CLIENT_KEY = @"SOFTWARE\Network Appliance\SnapManager for Exchange\Client";

        /// <summary>
        /// Reads a DWORD from the fixed client key under HKEY_LOCAL_MACHINE and returns it as uint.
        /// A missing value gives 0. Any exception gives 3, including a missing key, where
        /// OpenSubKey returns null and the GetValue call throws. The szSvr argument does not affect
        /// which registry is read.
        /// </summary>
        public static uint GetDWORDCfgSetting(string szSvr, string strValue)
        {
            int result = 0;
            Microsoft.Win32.RegistryKey regKey = null;
            Microsoft.Win32.RegistryKey rkLocalMachine = null;
            try
            {
                /*
                 * just use the local registry, as the services run locally. 
                 */
                rkLocalMachine = Microsoft.Win32.Registry.LocalMachine;
                regKey = rkLocalMachine.OpenSubKey(CLIENT_KEY);
                Object o = regKey.GetValue(strValue);
                if (o != null)
                {
                    // REG_DWORD values come back boxed as int, so this unboxing works for them;
                    // any other value type throws and ends up as 3.
                    result = (int)o;
                }
            }
            catch (Exception ce)
            {
                result = 3;
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
                if (rkLocalMachine != null)
                {
                    rkLocalMachine.Close();
                }
            }
            return (uint)result;
        }
        // Get a string from the resource file for this culture
        public static string GetString(string key, CultureInfo culture)
        {

            ResourceManager rm;
            string result;

            // The registry is read on every lookup, so a change to EnableDebug takes effect on the
            // next call without a restart.
            uint iDebug = GetDWORDCfgSetting("SMEServer", "EnableDebug");
            try
            {
                rm = new ResourceManager("SMEStrings.StringTable", Assembly.GetExecutingAssembly());

                try
                {
                    // If this throws, the key itself is returned. A lookup that does not throw but
                    // finds nothing is passed on as it is.
                    result = rm.GetString(key, culture);
                }
                catch
                {
                    // if the string cannot be loaded fall back to the key as passed in
                    result = key;
                }
                // With EnableDebug set to 2, the string is prefixed with its culture and key. For
                // example, culture fr-FR, key Hello and text Bonjour give "fr-FR:Hello:Bonjour".
                if (iDebug == 2)
                {
                    result = culture.ToString() + ":" + key + ":" + result;
                }


            }
            // return the key if satellite assembly is not found
            catch (MissingSatelliteAssemblyException e)
            {
                Console.WriteLine(e.Message, "Unable to locate satellite Assembly");
                result = key;
            }
            return result;
        }
        public static string GetStringSvr(string key)
        {
            // Ignores the process culture and always looks up en-US, or the thread's UI culture if
            // en-US cannot be built.
            return GetString(key, GetEnUsCulture());
        }
        public static string GetString(string key)
        {
            return GetString(key, GetTableCulture());
        }
        /*
         * This call will not read from the I18N settings file as the C# Framework will pick the current culture of the thread
         * Here we will just  use for English stuff
         */
        static CultureInfo cultureEnUs = GetEnUsCulture();
        /// <summary>
        /// The culture last chosen by SetProcessUICulture. It stays null until the first successful
        /// call, and until then GetTableCulture uses the thread's UI culture.
        /// </summary>
        static CultureInfo cultureProcess = null;

        public static void InitializeCulture(CultureInfo cultureIn)
        {
            SetClientCulture(cultureIn);
            return;

        }
        public static void SetServerCulture(CultureInfo culture)
        {
            try
            {
                CultureInfo cultureIn = culture;
                // A null culture means en-US here, whereas SetClientCulture treats null as the
                // current UI culture.
                if (cultureIn == null)
                {
                    cultureIn = GetEnUsCulture();
                }
                SetProcessUICulture(cultureIn);
            }
            catch (Exception e)
            {
                Console.WriteLine(String.Format("Unable to set server culture or locale Error:{0}", e.Message));
            }

        }
        public static void SetClientCulture(CultureInfo cultureIn)
        {
            if (cultureIn == null)
            {
                cultureIn = CultureInfo.CurrentUICulture;

            }
            SetProcessUICulture(cultureIn);
        }
        /// <summary>
        /// Calls GetResourceSet with tryParents false, so only a resource set for exactly that
        /// culture counts, not one for its parent. Each fallback candidate is checked the same way,
        /// and en-US is returned without any check. The finally block makes sure the result is
        /// never null.
        /// </summary>
        public static CultureInfo ValidateAssemblyCultureWithFallback(CultureInfo cultureIn)
        {
            // fallback order: requested, UI language, OS installed, en-US
            CultureInfo result = null;
            try
            {
                ResourceManager rm = new ResourceManager("SMEStrings.StringTable", Assembly.GetExecutingAssembly());
                if (cultureIn == null)
                {
                    cultureIn = CultureInfo.CurrentUICulture;
                }
                result = cultureIn;
                if (rm.GetResourceSet(result, true, false) == null)
                {

                    if (rm.GetResourceSet(CultureInfo.CurrentUICulture, true, false) != null)
                    {
                        result = CultureInfo.CurrentUICulture;
                    }
                    else if (rm.GetResourceSet(CultureInfo.InstalledUICulture, true, false) != null)
                    {
                        result = CultureInfo.InstalledUICulture;
                    }
                    else
                    {
                        result = GetEnUsCulture();
                    }

                }
            }
            catch (Exception e)
            {
                result = GetEnUsCulture();
                Console.WriteLine(String.Format("Unable to get assembly culture or locale Error:{0}", e.Message));
            }
            finally
            {
                if (result == null)
                {
                    result = GetEnUsCulture();
                }
            }

            return result;
        }
        public static void SetProcessUICulture(CultureInfo cultureIn)
        {
            try
            {
                if (cultureIn == null)
                {
                    throw new Exception("invalid parameter for process culture");
                }
                // Names are compared case-insensitively. When the name matches the cached culture,
                // validation is skipped and the cached object is reapplied, so a culture that fell
                // back earlier keeps its fallback.
                if ((cultureProcess == null) || (String.Compare(cultureProcess.Name, cultureIn.Name, true) != 0))
                {
                    //validate for a assembly since we have to be careful 
                    cultureIn = ValidateAssemblyCultureWithFallback(cultureIn);
                    // Only the calling thread's UI culture is changed. Other threads keep their
                    // own, but GetString(key) still uses cultureProcess for them.
                    Thread.CurrentThread.CurrentUICulture = cultureIn;
                    cultureProcess = cultureIn;
                }
                else
                {
                    Thread.CurrentThread.CurrentUICulture = cultureProcess;
                }

            }
            catch (Exception e)
            {
                // Any failure, including a null argument, is only written to the console, and the
                // thread culture and cache stay as they were.
                Console.WriteLine("Unable to set process culture or locale Error:{0}", e.Message);
            }
        }
        public static CultureInfo GetEnUsCulture()
        {
            CultureInfo result = null;
            try
            {
                // Built lazily and cached. If construction fails, the finally block returns the
                // thread's UI culture instead.
                if (cultureEnUs == null)
                {
                    cultureEnUs = new CultureInfo("en-US");
                }
                result = cultureEnUs;
            }
            catch
            {
            }
            finally
            {
                if (result == null)
                {
                    result = Thread.CurrentThread.CurrentUICulture;
                }
            }
            return result;
        }
        public static CultureInfo GetTableCulture()
        {
            if (cultureProcess != null)
            {
                return cultureProcess;
            }
            else
            {
                return Thread.CurrentThread.CurrentUICulture;
            }
        }

        /// <summary>
        /// Expects text shaped like A-B-C_T. For ja-JP it returns C-A-B_T; for any other culture it
        /// returns the same order. Any further '_' sections, or any date parts after the third, are
        /// dropped. Fewer than two sections or three date parts throws IndexOutOfRangeException.
        /// </summary>
        public static string Localize_timestamp(string strSmeTimeStamp)
        {
            string localized_timestamp = strSmeTimeStamp;
            String[] tokens = localized_timestamp.Split('_');
            String[] Dateparts = tokens[0].Split('-');
            // The choice rests on the thread's UI culture, not on cultureProcess, and ToString
            // gives the culture name, such as ja-JP.
            String localized_date = Thread.CurrentThread.CurrentUICulture.ToString();
            if (localized_date.Equals("ja-JP"))
            {
                localized_timestamp = (Dateparts[2]) + '-' + (Dateparts[0]) + '-' + (Dateparts[1]) + '_';
                localized_timestamp = localized_timestamp + tokens[1];
            }
            else
            {
                localized_timestamp = (Dateparts[0]) + '-' + (Dateparts[1]) + '-' + (Dateparts[2]) + '_';
                localized_timestamp = localized_timestamp + tokens[1];
            }

            return localized_timestamp;

        }
    }
}
