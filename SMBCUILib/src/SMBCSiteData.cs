using System;
using System.Collections.Generic;

namespace SMBCUILib
{
    /// <summary>
    /// One registered business continuance site: the server name and the OS version its agent
    /// reported when the site was registered.
    /// </summary>
    [Serializable]
    public class SMBCSiteData
    {
        private string m_strServer = string.Empty;
        private string m_strVersion = string.Empty;

        public SMBCSiteData()
        {
        }

        public SMBCSiteData(string strServer, string strVersion)
        {
            m_strServer = strServer;
            m_strVersion = strVersion;
        }

        public string Server
        {
            get { return m_strServer; }
            set { m_strServer = value; }
        }

        public string Version
        {
            get { return m_strVersion; }
            set { m_strVersion = value; }
        }
    }

    /// <summary>
    /// The list of registered sites as kept in the local sites file.
    /// </summary>
    [Serializable]
    public class SMBCSiteDataList
    {
        public List<SMBCSiteData> m_lstSiteData = new List<SMBCSiteData>();
    }
}
