using Microsoft.ManagementConsole;
using SMUIBaseLib;using SMEStrings;
using System.Reflection;

namespace SMBCUILib
{
    internal class SMBCHelpers
    {
        public static string _dr_sites_xml = "snapmanager_dr_sites.xml";

        public static string _uri_format = "file:\\";

        public static string GetRegDataFile()
        {
            string codeBase = Assembly.GetCallingAssembly().CodeBase;
            string directoryName = System.IO.Path.GetDirectoryName(codeBase);
            string path = System.IO.Path.Combine(directoryName, _dr_sites_xml);
            // Strips the leading _uri_format, which is 6 characters. This assumes the combined
            // path starts with that prefix.
            // Under Mono the directory of "file:///dir/x.dll" reads "file:/dir", so only "file:"
            // is stripped there to keep the path rooted.
            if (path.StartsWith("file:/"))
            {
                path = path.Substring("file:".Length);
            }
            else
            {
                path = path.Substring(_uri_format.Length);
            }
            return path;
        }
    }
}
