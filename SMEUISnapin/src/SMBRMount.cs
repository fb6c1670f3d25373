/*
 * Keeps a string-to-string map of mount entries in memory and saves it to, or loads it from, one
 * XML file. Add and Remove change only the in-memory map. Changes are kept on disk only after
 * Serialize runs, and saved entries appear in the map only after Deserialize. Each method catches
 * every exception and discards it, so callers get no error signal.
 */
using System;
using System.Xml;

namespace SMEUISnapin
{
    public class SMBRMount
    {
        /************************************************************
         * Member Variables
        ***********************************************************/
        public SerializableDictionary<String, String> m_SmbrMountMap = new SerializableDictionary<String, String>();
        /// <summary>
        /// A relative file name used by both Deserialize and Serialize, so the two must name the
        /// same file for saved mounts to load back.
        /// </summary>
        private String SmbrMountFile = "SMBRMountMap.xml";

        /************************************************************
         * De-Serialize Method
        ***********************************************************/
        public void Deserialize()
        {
            try
            {
                XmlTextReader p_SmbrMountReader = new XmlTextReader(SmbrMountFile);
                // A null resolver keeps the reader from fetching external resources such as DTDs
                // while it parses.
                p_SmbrMountReader.XmlResolver = null;
                // Requires a root element named Mounted, which is the root Serialize writes. Any
                // other root throws, and the map is left as it was.
                p_SmbrMountReader.ReadStartElement("Mounted");
                m_SmbrMountMap.ReadXml(p_SmbrMountReader);
                p_SmbrMountReader.Close();
            }
            catch(Exception e)
            {
                String tmp = e.Message;
            }
        }

        /************************************************************
         * Serialize Method
        ***********************************************************/
        public void Serialize()
        {
            try
            {
                // Creates or overwrites the file. A null encoding makes the writer use UTF-8.
                XmlTextWriter p_SmbrMountWriter = new XmlTextWriter(SmbrMountFile, null);
                p_SmbrMountWriter.Formatting = System.Xml.Formatting.Indented;
                p_SmbrMountWriter.WriteStartElement("Mounted");
                m_SmbrMountMap.WriteXml(p_SmbrMountWriter);              // Dictionary class has WriteXml method to serialize the contents
                p_SmbrMountWriter.WriteEndElement();
                p_SmbrMountWriter.Close();
            }
            catch(Exception e)
            {
                String tmp = e.Message;
            }
        }

        /************************************************************
         * Add Method
        ***********************************************************/
        public void Add(String keyMount, String valueSnapName)
        {
            try
            {
                // Any exception from the map's Add is discarded, so a rejected entry goes
                // unreported.
                m_SmbrMountMap.Add(keyMount,valueSnapName);
            }
            catch (Exception e)
            {
                String tmp = e.Message;
            }
        }

        /************************************************************
         * Remove Method
        ***********************************************************/
        public void Remove(String keyMount)
        {
            try
            {
                m_SmbrMountMap.Remove(keyMount);
            }
            catch(Exception e)
            {
                String tmp = e.Message;
            }
        }
    }
}
