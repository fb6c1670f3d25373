/*
 * Exposes three embedded XML tree layouts as strings. Each property access reads the named
 * manifest resource again from this assembly, so nothing is cached.
 */
using System.IO;
using System.Reflection;

namespace SMEUISnapin.Resources
{
    /// <summary>
    /// The tree layouts kept as XML resources; each deserializes into SMTreeMetadata.
    /// </summary>
    internal static class SMEResources
    {
        internal static string SMBackUpTree
        {
            get { return Read("SMEUISnapin.Resources.SMBackUpTree.xml"); }
        }

        internal static string SMRestoreTree
        {
            get { return Read("SMEUISnapin.Resources.SMRestoreTree.xml"); }
        }

        internal static string SMFSRTree
        {
            get { return Read("SMEUISnapin.Resources.SMFSRTree.xml"); }
        }

        private static string Read(string strName)
        {
            // The name must match the resource's full manifest name exactly. If it doesn't, the
            // stream is null and the StreamReader constructor throws ArgumentNullException.
            using (Stream stream = typeof(SMEResources).Assembly.GetManifestResourceStream(strName))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
