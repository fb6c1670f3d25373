/*
 * Looks up a localized message by key in an embedded resource set, using the current thread's
 * culture.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace SMEUICommon
{
    class ErrorStrings
    {
        public static string GetString(string key)
        {
            try
            {
                ResourceManager rm = new ResourceManager("SMEStringsTestApp.ErrorStrings", Assembly.GetExecutingAssembly());
                try
                {
                    return rm.GetString(key, Thread.CurrentThread.CurrentCulture);
                }
                catch
                {
                    // Any exception from the lookup ends here and yields null, so callers must be
                    // ready for null as well as a string.
                    return null;
                }
            }
            catch (MissingSatelliteAssemblyException ex)
            {
                Console.WriteLine(ex.Message, "Unable to locate satellite Assembly");
                return key;
            }
        }

    }
}
