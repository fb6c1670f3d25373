/*
 * Stores the registered sites as one XML-serialized SMBCSiteDataList in a single file. Every
 * change reads the whole file, edits the list and rewrites the file, all under one static lock.
 * The lock is a Monitor, so SaveBCSites and RemoveServer can call LoadBCSites while already
 * holding it. FindSite gives the case-insensitive match that both changes and IsRegistered rely
 * on.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace SMBCUILib
{
    /// <summary>
    /// Keeps the registered business continuance sites in the local sites file named by
    /// SMBCHelpers.GetRegDataFile. Server names compare without regard to case.
    /// </summary>
    public class SMBCRegSiteManager
    {
        /// <summary>
        /// Guards the file only against threads of this process; it is reentrant for the same
        /// thread.
        /// </summary>
        private static object m_lock = new object();

        /// <summary>
        /// Returns the saved sites; a missing file gives an empty list.
        /// </summary>
        public static SMBCSiteDataList LoadBCSites()
        {
            lock (m_lock)
            {
                string strFile = SMBCHelpers.GetRegDataFile();
                if (!File.Exists(strFile))
                {
                    return new SMBCSiteDataList();
                }
                XmlSerializer serializer = new XmlSerializer(typeof(SMBCSiteDataList));
                using (FileStream stream = new FileStream(strFile, FileMode.Open, FileAccess.Read))
                {
                    // If deserialization yields no list, an empty one is used, and a missing inner
                    // list is created so callers can add to it.
                    SMBCSiteDataList list = serializer.Deserialize(stream) as SMBCSiteDataList;
                    if (list == null)
                    {
                        list = new SMBCSiteDataList();
                    }
                    if (list.m_lstSiteData == null)
                    {
                        list.m_lstSiteData = new System.Collections.Generic.List<SMBCSiteData>();
                    }
                    return list;
                }
            }
        }

        /// <summary>
        /// The file is read again on every call, so the answer reflects the latest save.
        /// </summary>
        public static bool IsRegistered(string strServer)
        {
            return FindSite(LoadBCSites(), strServer) != null;
        }

        /// <summary>
        /// Adds the site to the file; a site already registered under that name is replaced.
        /// </summary>
        public static void SaveBCSites(SMBCSiteData siteData)
        {
            // A null site or one without a server name is ignored silently.
            if (siteData == null || string.IsNullOrEmpty(siteData.Server))
            {
                return;
            }
            lock (m_lock)
            {
                // Loading inside the lock keeps another save from slipping in between the read and
                // the write.
                SMBCSiteDataList list = LoadBCSites();
                SMBCSiteData existing = FindSite(list, siteData.Server);
                // Only the first match is removed, and the new entry is appended at the end.
                // Example: with A, B, C saved, saving "b" gives A, C, b.
                if (existing != null)
                {
                    list.m_lstSiteData.Remove(existing);
                }
                list.m_lstSiteData.Add(siteData);
                WriteSites(list);
            }
        }

        /// <summary>
        /// Removes every entry matching case-insensitively. The file is rewritten even when nothing
        /// matched, which creates it if it was missing.
        /// </summary>
        public static void RemoveServer(string strServer)
        {
            lock (m_lock)
            {
                SMBCSiteDataList list = LoadBCSites();
                SMBCSiteData existing = FindSite(list, strServer);
                while (existing != null)
                {
                    list.m_lstSiteData.Remove(existing);
                    existing = FindSite(list, strServer);
                }
                WriteSites(list);
            }
        }

        /// <summary>
        /// Returns the first match and skips null entries; a null or empty name never matches.
        /// </summary>
        private static SMBCSiteData FindSite(SMBCSiteDataList list, string strServer)
        {
            if (list == null || list.m_lstSiteData == null || string.IsNullOrEmpty(strServer))
            {
                return null;
            }
            foreach (SMBCSiteData site in list.m_lstSiteData)
            {
                if (site != null && string.Compare(site.Server, strServer, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return site;
                }
            }
            return null;
        }

        private static void WriteSites(SMBCSiteDataList list)
        {
            string strFile = SMBCHelpers.GetRegDataFile();
            XmlSerializer serializer = new XmlSerializer(typeof(SMBCSiteDataList));
            // FileMode.Create truncates an existing file before the list is written.
            using (FileStream stream = new FileStream(strFile, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(stream, list);
            }
        }
    }
}
