using System;
using System.Reflection;
using System.IO;
using SMEUICommon;

namespace SMEUISnapin
{
    public static class SMEHelper
    {
        /// <summary>
        /// This method gets the name of the file that contains
        /// the list of SME servers that need to be shown on 
        /// the bottom of the MMC.
        /// </summary>
        /// <returns>FQ File Name.</returns>
        public static string GetRegDataFile()
        {
            string assemblyFile = Assembly.GetCallingAssembly().CodeBase;
            // The URI becomes a local path first (file:///c:/temp to c:\temp, file:///tmp to /tmp).
            string fileDir = Path.GetDirectoryName(new Uri(assemblyFile).LocalPath);
            string pathToXMLFile = Path.Combine(
                fileDir, SMEKeyStrings.REG_FILE);

            return pathToXMLFile;
        }

    }
}
