/*
 * Plain data holders with public fields and no behavior, covering ESE utility verification
 * options, mount point choices, server facts and cluster membership. Fields without an initializer
 * start at the type default, so most strings begin as null, while m_strCCRPassiveNode and
 * m_strActiveNode begin empty.
 */
namespace SMEUICommon
{
    public class SMEVerificationData
    {
        public bool m_bEseUtilThrottlingEnabled = false;
        public int m_nEseUtilThrottling = 0;
        public string m_strEseComputer;
        public string m_strExchEsePath;
        public bool m_bOverEseFile = false;
        /// <summary>
        /// Defaults to -1 rather than 0.
        /// </summary>
        public long m_ulEseutilVersion = -1;
    }

    public class SMEMountPointData
    {
        public bool m_bUseMP;
        public bool m_bUseDrvIfAvail;
        public string m_strMountPointDir;
    }

    public class SMEData
    {
        public ulong lUpgradeVersion = 0;
        public string strExchHost;
        public bool bMSCS = false;
        public string strMSCSNode;
        public ulong lSpecVersion = 0;
        public bool m_bVSS;
        public string strReportFolder;
        public string strReportFolderOld;
        public int m_nSMEVersion;
        public bool m_bExchange55;
        public bool m_bAllowLocal = false;
        public bool m_bIsCCR = false;
        public bool m_bDAG = false;
        public string m_strCCRPassiveNode = string.Empty;
    }

    public class SMEClusterData
    {
        public string m_strActiveNode = string.Empty;
        /// <summary>
        /// Created up front so callers can add node names without checking for null.
        /// </summary>
        public System.Collections.Generic.List<string> m_lstNodes = new System.Collections.Generic.List<string>();
    }
}
