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
            // CodeBase is a URI, so after Combine the path still starts with the URI prefix.
            string assemblyFile = Assembly.GetCallingAssembly().CodeBase;
            string fileDir = Path.GetDirectoryName(assemblyFile);
            string pathToXMLFile = Path.Combine(
                fileDir, SMEKeyStrings.REG_FILE);

            // change the file path format from file://c:/temp to c:/temp
            // remove file://
            pathToXMLFile = pathToXMLFile.Substring(SMEKeyStrings.URI_FORMAT.Length);
            return pathToXMLFile;
        }

    }
}
