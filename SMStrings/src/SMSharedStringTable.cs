/*
 * Looks up localized strings from the "SMStrings.SMSharedStringTable" resources in this assembly
 * and tracks which UI culture those lookups use. The culture setters all go through
 * SetProcessUICulture. It checks that resources exist for the requested culture, falls back to the
 * current UI culture, then the installed UI culture, then en-US, and stores the result in a shared
 * static. Lookups without an explicit culture read that stored culture through GetTableCulture.
 */
namespace SMStrings
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    using System.Threading;

    public class SMSharedStringTable
    {
        /// <summary>
        /// Filled during static initialization by GetEnUsCulture. That method sees this field still
        /// null at that point, so it builds the en-US culture.
        /// </summary>
        private static CultureInfo cultureEnUs = GetEnUsCulture();
        /// <summary>
        /// Holds the last validated culture applied by SetProcessUICulture. It is shared by all
        /// threads and stays null until the first successful set.
        /// </summary>
        private static CultureInfo cultureProcess = null;

        public static string GetString(string key, CultureInfo culture)
        {
            try
            {
                ResourceManager manager = new ResourceManager("SMStrings.SMSharedStringTable", Assembly.GetExecutingAssembly());
                string str;
                try
                {
                    // ResourceManager.GetString returns null for an unknown key rather than
                    // throwing. Any exception raised here makes the key itself the result.
                    str = manager.GetString(key, culture);
                }
                catch
                {
                    str = key;
                }
                return str;
            }
            catch (MissingSatelliteAssemblyException exception)
            {
                Console.WriteLine(exception.Message, "Unable to locate satellite Assembly: SMSharedStringTable");
                return key;
            }
        }

        public static string GetStringSvr(string key)
        {
            // Ignores the stored process culture and always asks for en-US, or for the thread's UI
            // culture if en-US cannot be built.
            return GetString(key, GetEnUsCulture());
        }

        public static string GetString(string key)
        {
            return GetString(key, GetTableCulture());
        }

        public static void InitializeCulture(CultureInfo cultureIn)
        {
            SetClientCulture(cultureIn);
        }

        public static void SetServerCulture(CultureInfo culture)
        {
            try
            {
                // This local shadows the static field of the same name, so the field is left
                // unchanged.
                CultureInfo cultureEnUs = culture;
                if (cultureEnUs == null)
                {
                    cultureEnUs = GetEnUsCulture();
                }
                SetProcessUICulture(cultureEnUs);
            }
            catch (Exception exception)
            {
                Console.WriteLine(string.Format("Unable to set server culture or locale Error:{0}", exception.Message));
            }
        }

        public static void SetClientCulture(CultureInfo cultureIn)
        {
            if (cultureIn == null)
            {
                // Null means the calling thread's current UI culture.
                cultureIn = CultureInfo.CurrentUICulture;
            }
            SetProcessUICulture(cultureIn);
        }

        public static CultureInfo ValidateAssemblyCultureWithFallback(CultureInfo cultureIn)
        {
            CultureInfo cultureEnUs = null;
            try
            {
                ResourceManager manager = new ResourceManager("SMStrings.SMSharedStringTable", Assembly.GetExecutingAssembly());
                if (cultureIn == null)
                {
                    cultureIn = CultureInfo.CurrentUICulture;
                }
                cultureEnUs = cultureIn;
                // Passing tryParents as false means only resources for exactly this culture count.
                // For example, fr-CA with only fr resources returns null here and falls back.
                if (manager.GetResourceSet(cultureEnUs, true, false) == null)
                {
                    if (manager.GetResourceSet(CultureInfo.CurrentUICulture, true, false) != null)
                    {
                        cultureEnUs = CultureInfo.CurrentUICulture;
                    }
                    else if (manager.GetResourceSet(CultureInfo.InstalledUICulture, true, false) != null)
                    {
                        cultureEnUs = CultureInfo.InstalledUICulture;
                    }
                    else
                    {
                        cultureEnUs = GetEnUsCulture();
                    }
                }
            }
            catch (Exception exception)
            {
                cultureEnUs = GetEnUsCulture();
                Console.WriteLine(string.Format("Unable to get assembly culture or locale Error:{0}", exception.Message));
            }
            finally
            {
                // Ensures the method never returns null, even after an exception.
                if (cultureEnUs == null)
                {
                    cultureEnUs = GetEnUsCulture();
                }
            }
            return cultureEnUs;
        }

        public static void SetProcessUICulture(CultureInfo cultureIn)
        {
            try
            {
                if (cultureIn == null)
                {
                    // The throw lands in the catch below, which only logs. A null argument
                    // therefore leaves both the thread and cultureProcess unchanged.
                    throw new Exception("invalid parameter for process culture");
                }
                // Names are compared case-insensitively. A repeat of the stored culture skips
                // revalidation and just reapplies it to the calling thread, since only that
                // thread's CurrentUICulture is set.
                if ((cultureProcess == null) || (string.Compare(cultureProcess.Name, cultureIn.Name, true) != 0))
                {
                    cultureIn = ValidateAssemblyCultureWithFallback(cultureIn);
                    Thread.CurrentThread.CurrentUICulture = cultureIn;
                    cultureProcess = cultureIn;
                }
                else
                {
                    Thread.CurrentThread.CurrentUICulture = cultureProcess;
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(string.Format("Unable to set process culture or locale Error:{0}", exception.Message));
            }
        }

        public static CultureInfo GetEnUsCulture()
        {
            CultureInfo currentUICulture = null;
            try
            {
                if (cultureEnUs == null)
                {
                    cultureEnUs = new CultureInfo("en-US");
                }
                currentUICulture = cultureEnUs;
            }
            catch
            {
            }
            finally
            {
                // If creating en-US failed, the calling thread's UI culture is returned instead.
                if (currentUICulture == null)
                {
                    currentUICulture = Thread.CurrentThread.CurrentUICulture;
                }
            }
            return currentUICulture;
        }

        public static CultureInfo GetTableCulture()
        {
            // Before any culture has been set, lookups use the calling thread's UI culture.
            if (cultureProcess != null)
            {
                return cultureProcess;
            }
            return Thread.CurrentThread.CurrentUICulture;
        }
    }
}
