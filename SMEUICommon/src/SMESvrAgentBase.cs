/*
 * Holds the connection state and shared helpers a UI wizard uses to work with the snapshot
 * service. It routes the connection to a server, an alternate host or a passive cluster node,
 * reads cluster and directory data, maps file paths and disk IDs against LUN lists, groups storage
 * groups for backup and fetches recovery points. The connect methods set m_Provider, and most of
 * the other instance methods either call the service through it or read the m_Data and
 * m_ClusterData that earlier calls filled. Recovery point lookups keep a cache for each storage
 * group in m_SGRecoveryPoint and m_rgRecoveryPoint, so GetRecoveryPoints asks the server only for
 * the parts of a time range the cache does not already cover. Timestamps move between a
 * month-day-year display form and a YYYYMMDDhhmmss form whose string order is time order. Static
 * helpers wrap shell path functions and map remote retention types to and from localized text.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using SMHelper;
using SMEStrings;
using System.DirectoryServices;
using System.ServiceModel;
using System.Runtime.InteropServices;
using System.Threading;
using GaldaLor.SnapManager.SMEServices;

namespace SMEUICommon
{
    /// <summary>
    /// 1) remove dependece of agents 
    /// 2) Move all common parts of source code from agents into UICommon, changes name from CSMERecSvrAgent etc to
    /// SMESvrAgentBase
    /// </summary>
    public class SMESvrAgentBase
    {
        #region class_memebers

        /// <summary>
        /// Only GetINtapSnapMgrInterface reads this flag. When it is true and the service reports a
        /// passive node, that node goes into m_strPassiveNode so later connects use it. When it is
        /// false, the passive node is stored only in m_Data.
        /// </summary>
        public bool m_bConnectToPassiveCCRNode;
        /// <summary>
        /// Alternate connection target. When SMSTR.Valid accepts it and no passive-node routing
        /// applies, both connect methods connect here instead of to their argument, while
        /// m_strServer still keeps the argument.
        /// </summary>
        public String m_host = String.Empty;
        /// <summary>
        /// The server name last passed to the constructor or to a connect method. LoadClusterInfo,
        /// ValidateSmeProxy and CheckSnapMirror address the service with it, even when the actual
        /// connection went to m_host or to the passive node.
        /// </summary>
        public String m_strServer;
        /// <summary>
        /// LoadClusterInfo fills this with the active node and the node list. FormatClusterNodes
        /// and IsConnectedtoCCRPassiveNode read it.
        /// </summary>
        public SMEClusterData m_ClusterData = new SMEClusterData();
        /// <summary>
        /// Receives the CCR and DAG flags, the host name and the version values returned by the
        /// service calls in LoadClusterInfo, ValidateSmeProxy and GetINtapSnapMgrInterface.
        /// </summary>
        public SMEData m_Data = new SMEData();
        public SMEVerificationData m_VerData = new SMEVerificationData();
        public SMEVerificationData m_VerDataOld;
        public SMEMountPointData m_MPData = new SMEMountPointData();
        public SMEMountPointData m_MPDataOld;
        public uint m_hr = SMEHResults.E_FAIL;
        /// <summary>
        /// The service proxy. It is set by ConnecttoServer, ConnecttoServerEx, the two validation
        /// methods or the ServiceProvider setter, and it stays null until one of them succeeds.
        /// Every method that calls the service needs it set first.
        /// </summary>
        public GaldaLor.SnapManager.SMEServices.SMEServiceProvider m_Provider;
        public ManualResetEvent signal;
        /// <summary>
        /// This flag, together with an m_strPassiveNode that SMSTR.Valid accepts, makes both
        /// connect methods route to the passive node. GetINtapSnapMgrInterface sets or clears the
        /// two fields together.
        /// </summary>
        public bool m_bIsConnectedToCCRPassiveNode;
        public String m_strPassiveNode = String.Empty;
        #endregion

        #region new_members
        //used by server side recovery

        /// <summary>
        /// We use below code because we access in Restore wizard, which support three instances. So, we want to 
        /// keep each wizard works on its own instance. So, in the Restore wizard and all sub dialogs use 
        /// the same sme service proxy.
        /// </summary>
        public List<SmeSGRecoveryPoint> m_rgRecoveryPoint;     // cache recovery points

        /// <summary>
        /// Both bounds are in the month-day-year_hh.mm.ss form. GetRecoveryPoints rewrites them
        /// before each server query, and they are also the bounds it passes when it seeds the cache
        /// through LoadRecoveryPointInfo.
        /// </summary>
        public string m_strNewStartTime;                      // since SME server can't handle recovery point exactly, 
        public string m_strNewEndTime;                        // so we call server with wider range then break into query range
        /// <summary>
        /// A lower bound in YYYYMMDDhhmmss form. When it is set, GetRecoveryPoints rejects any
        /// range that starts earlier and shows m_strSmeBackupTimeStamp in the error message.
        /// </summary>
        public string m_strBackupTimeStampCmp;
        public string m_strSmeBackupTimeStamp;
        /// <summary>
        /// The cache entry for the storage group being browsed. Its dictRPLogInfo maps each listed
        /// recovery point text to a log file name, and strBeginTime and strEndTime (YYYYMMDDhhmmss)
        /// bound the span already fetched from the server.
        /// </summary>
        public SmeSGRecoveryPoint m_SGRecoveryPoint;

        #endregion

        #region path_fns_from_agent_code

        /// <summary>
        /// CharSet.Auto binds the wide-character export on NT-based Windows. The caller sizes
        /// lpszVolumePathName and passes its capacity, in characters, as cchBufferLength.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetVolumePathName([In] StringBuilder lpszFileName, [Out] StringBuilder lpszVolumePathName, [In] uint cchBufferLength);
        //SMEGetVolumePathName is an UICommon implementation of the first parameter is Directoy. it's better to be in SMWin32Adapter
        //Below are exactly the same as code in CSMERecSvrAgent code (Plus PathFindFileName is added).
        // We have not used CSMERecSvrAgent::SMEWin32Ex directly because we don't want to reference an aegnt from UICommon,
        // If we have UICommon being a standalone UICommon project, we don't really need to duplicate the SMEWIn32Ex class in UICommon.

        public static bool PathIsUNC(StringBuilder lpszPath)
        {
            // Each Path helper in this region passes its arguments unchanged to the SMWin32Adapter
            // method of the same name with a leading underscore. A ref parameter lets that method
            // hand back a different StringBuilder, so callers must use their variable after the
            // call rather than an earlier alias.
            return SMWin32Adapter._PathIsUNC(lpszPath);
        }
        public static StringBuilder PathFindExtension(StringBuilder lpszPath)
        {
            return SMWin32Adapter._PathFindExtension(lpszPath);
        }
        public static bool PathAppend(ref StringBuilder lpszPath, StringBuilder pszMore)
        {
            return SMWin32Adapter._PathAppend(ref lpszPath, pszMore);
        }
        public static void PathRemoveBackslash(ref StringBuilder lpszPath)
        {
            SMWin32Adapter._PathRemoveBackslash(ref lpszPath);
        }
        public static bool PathIsDirectory(StringBuilder lpszPath)
        {
            return SMWin32Adapter._PathIsDirectory(lpszPath);
        }
        public static void PathAddBackslash(ref StringBuilder lpszPath)
        {
            SMWin32Adapter._PathAddBackslash(ref lpszPath);
        }
        public static bool PathSearchAndQualify(StringBuilder lpszPath, out StringBuilder lpszFullyQualifiedPath, UInt32 cchFullyQualifiedPath)
        {
            return SMWin32Adapter._PathSearchAndQualify(lpszPath, out lpszFullyQualifiedPath, cchFullyQualifiedPath);
        }
        public static bool PathIsRoot(StringBuilder pszPath)
        {
            return SMWin32Adapter._PathIsRoot(pszPath);
        }
        public static int PathGetDriveNumber(StringBuilder pszPath)
        {
            return SMWin32Adapter._PathGetDriveNumber(pszPath);
        }
        public static bool PathRemoveFileSpec(ref StringBuilder pszPath)
        {
            return SMWin32Adapter._PathRemoveFileSpec(ref pszPath);
        }
        public static void PathRemoveExtension(ref StringBuilder pszPath)
        {
            SMWin32Adapter._PathRemoveExtension(ref pszPath);
        }
        public static StringBuilder PathFindFileName(StringBuilder pszPath)
        {
            return SMWin32Adapter._PathFindFileName(pszPath);
        }

        public static void PathStripPath(ref StringBuilder pszPath)
        {
            SMWin32Adapter._PathStripPath(ref pszPath);
        }

        #endregion

        #region util_fns_from_recslvr_cpp

        /// <summary>
        /// Searches the directory configuration for database availability groups
        /// </summary>
        /// <param name="exDAGList">receives one entry per DAG found</param>
        public void GetDAGList(out List<SmeDAG> exDAGList)
        {
            exDAGList = new List<SmeDAG>();

            // Binds to rootDSE to read configurationNamingContext, then searches that
            // configuration partition. DirectorySearcher's default scope is the whole subtree, so
            // availability group objects are found at any depth.
            DirectoryEntry rDse = new DirectoryEntry(SMECommonHelper.GetLdapPath("rootDSE"));
            string rootDNS = (string)rDse.Properties["configurationNamingContext"].Value;
            string dAddress = SMECommonHelper.GetLdapPath(rootDNS);
            DirectoryEntry aE = new DirectoryEntry(dAddress);
            DirectorySearcher dSearcher = new DirectorySearcher(aE);

            dSearcher.Filter = "(objectCategory=msExchMDBAvailabilityGroup)";
            SearchResultCollection r = dSearcher.FindAll();
            foreach (SearchResult sr in r)
            {
                SmeDAG exData = new SmeDAG();
                // An entry without a name attribute is still added and keeps the default value of
                // strName.
                if (sr.Properties.Contains("name"))
                {
                    exData.strName = (string)sr.Properties["name"][0];
                }
                exDAGList.Add(exData);
            }
        }

        /// <summary>
        /// Searches the directory configuration for database availability groups without an IP address
        /// </summary>
        /// <param name="exDataList">receives one entry per IP-less DAG found, with its member nodes</param>
        public void GetIPLessDAGList(out List<SmeExchangeData> exDataList)
        {
            exDataList = new List<SmeExchangeData>();

            // Uses the same rootDSE lookup and configuration search as GetDAGList. Only groups
            // judged IP-less that also carry the back-link attribute reach the list.
            DirectoryEntry rDse = new DirectoryEntry(SMECommonHelper.GetLdapPath("rootDSE"));
            string rootDNS = (string)rDse.Properties["configurationNamingContext"].Value;
            string dAddress = SMECommonHelper.GetLdapPath(rootDNS);
            DirectoryEntry aE = new DirectoryEntry(dAddress);
            DirectorySearcher dSearcher = new DirectorySearcher(aE);

            dSearcher.Filter = "(objectCategory=msExchMDBAvailabilityGroup)";
            SearchResultCollection r = dSearcher.FindAll();
            foreach (SearchResult sr in r)
            {
                SmeExchangeData exData = new SmeExchangeData();
                if (sr.Properties.Contains("name"))
                {
                    exData.strServerName = (string)sr.Properties["name"][0];
                }
                if (sr.Properties.Contains("distinguishedName"))
                {
                    exData.strDistinguishedName = (string)sr.Properties["distinguishedName"][0];
                }

                // Only the first value of the IPv4 address attribute is tested. The group counts
                // as IP-less when that value, trimmed, is empty or equals the one fixed address
                // compared below. A group without the attribute is never IP-less.
                if (sr.Properties.Contains("msExchMDBAvailabilityGroupIPv4Addresses"))
                {
                    string s = (string)sr.Properties["msExchMDBAvailabilityGroupIPv4Addresses"][0];
                    exData.bIsIPLessDAG = (s.Trim().Equals("255.255.255.255") || s.Trim().Equals(String.Empty));
                }
                else
                {
                    exData.bIsIPLessDAG = false;
                }

                if (exData.bIsIPLessDAG && sr.Properties.Contains("msExchMDBAvailabilityGroupBL"))
                {
                    string bl = String.Empty;
                    // One node is produced per back-link value. Each value is a distinguished
                    // name, and the node name is the text between its first '=' and its first ','.
                    // For example, CN=NODE1,CN=Servers,... gives NODE1.
                    int nCount = sr.Properties["msExchMDBAvailabilityGroupBL"].Count;
                    exData.clusterNodes = new string[nCount];
                    int i = 0;
                    while (i != nCount)
                    {
                        bl = (string)sr.Properties["msExchMDBAvailabilityGroupBL"][i];
                        string nodename = bl.Substring(bl.IndexOf('=', 0) + 1, bl.IndexOf(',', 0) - bl.IndexOf('=', 0) - 1);
                        exData.clusterNodes[i++] = string.Copy(nodename);
                    }
                    exDataList.Add(exData);
                }
            }
        }

        /// <summary>
        /// Writes into wszDisk the strVLD of the entry that is the longest case-insensitive prefix
        /// of wszFilePath, and returns true if any entry matched. wszDisk stays unchanged when
        /// nothing matches. A null list shows an error box and returns false.
        /// </summary>
        public bool GetDiskNameFromFilePath(string wszFilePath, SmeLunList pVldList, ref string wszDisk)
        {
            bool fRetVal = false;

            if (pVldList != null)
            {
                int len = wszFilePath.Length;
				// iMax holds the longest matched entry length so far, so the result does not
				// depend on the order of entries in the list.
				int iMax = 0;
                for (UInt32 i = 0; i < pVldList.cwVLDs; i++)
                {
                    string wszCandidate = wszFilePath;        // this is a hack
                    string strReference = pVldList.rgVLDInfo[i].strVLD;
                    int lenTmp = pVldList.rgVLDInfo[i].strVLD.Length;

                    // An entry no longer than the path is compared with the path's leading
                    // characters of the same length. For a longer entry, the whole path is
                    // compared with the entry minus one trailing backslash, so the path C:\src
                    // matches the entry C:\src\.
                    if (lenTmp <= len)
                    {
                        wszCandidate = wszFilePath.Substring(0, lenTmp);
                    }
                    // C:\VLD is in rgVLDInfo but while querying REAL SIS return C:\src\
                    else
                    {
                        if (pVldList.rgVLDInfo[i].strVLD[lenTmp - 1] == '\\')
                        {
                            StringBuilder vld = new StringBuilder(pVldList.rgVLDInfo[i].strVLD);
                            PathRemoveBackslash(ref vld);
                            strReference = vld.ToString();
                        }
                    }

					// Starting with longest matching drive caputre the matching drive
					//  C:\x\Foo - will match C:\x, but we want to return the correct longest match of C:\X
					if(strReference.ToLower() == wszCandidate.ToLower())
					{
						fRetVal = true;
						// Entries C:\ and C:\x\ both match the path C:\x\Foo, with lengths 3 and
						// 5. wszDisk ends as C:\x\ whichever entry comes first.
						if(iMax < lenTmp)
						{
							iMax = lenTmp;
							wszDisk = pVldList.rgVLDInfo[i].strVLD;
						}
					}
                }
            }
            else
            {
                MessageBox.Show(StringTable.GetString("SMEUICOMMON_INVALIDDISKLIS_40"), StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return fRetVal;
        }
        //copied from recovery wizard
        public static String GetCCRPassiveNode(SmeClusterNodes nodes)
        {
            if (nodes == null || nodes.cNodeCount <= 0 || nodes.NodeName == null || nodes.NodeName.Length <= 0)
                return String.Empty;

            // Returns the first node whose name differs from strActiveNode, ignoring case. For
            // nodes A and B with active node a, the result is B. The result is empty when every
            // node matches. cNodeCount must not exceed NodeName.Length.
            for (int i = 0; i < nodes.cNodeCount; i++)
            {
                string nodeName = nodes.NodeName[i];
                if (nodeName.ToLower() != nodes.strActiveNode.ToLower())
                    return nodeName;
            }

            return String.Empty;
        }

        //copied from CSMERecSvrAgent, it was working by assumption, because variables are
        // initialized in the other place and does not get reset
        public string FormatClusterNodes()
        {
            // Returns null when the cluster data or its list is missing, and empty text for an
            // empty list. Otherwise every node is followed by a newline, so N1 and N2 give
            // "N1\nN2\n".
            if (m_ClusterData == null || m_ClusterData.m_lstNodes == null)
                return null;
            String strNodes = String.Empty;
            int len = m_ClusterData.m_lstNodes.Count;
            for (int i = 0; i < len; i++)
            {
                strNodes = strNodes + m_ClusterData.m_lstNodes[i] + "\n";
            }
            return strNodes;
        }

        public bool IsConnectedtoCCRPassiveNode()
        {
            // Returns true only when m_Data marks a CCR setup and the connected host differs from
            // the active node, ignoring case. Both names must be non-null once m_bIsCCR is set.
            if (m_Data.m_bIsCCR == false)
                return false;
            if (m_Data.strExchHost.ToLower() == m_ClusterData.m_strActiveNode.ToLower())
                return false;
            return true;
        }

        //copied from recslvr, only changes GetLastError to appropriate version
        //should be in SMWIn32Adapter?
        public bool ReplaceFilePathWithNewDrive(String wszFilePath, String wszOldDrive, String wszNewDrive, ref String wszNewFilePath)
        {
            // Maps wszFilePath from the old volume to the new one and returns the result through
            // wszNewFilePath. A false result means an empty drive argument or an old volume not
            // found in the path, and wszNewFilePath is then left unchanged.
            StringBuilder wszTemp = new StringBuilder();
            int nOldLen = wszOldDrive.Length;
            int nNewLen = wszNewDrive.Length;

            if (nNewLen <= 0 || nOldLen <= 0)
            {
                return false;
            }

            // Replace the first char if there is only one char
            // designate the drive
            if (nOldLen == 1 && nNewLen == 1)
            {
                // When both drives are single letters, only the first character is swapped, so
                // D:\db\x.edb with D and E becomes E:\db\x.edb. No other checks are made on this
                // path.
                wszTemp = new StringBuilder(wszFilePath);
                wszTemp[0] = wszNewDrive[0];

                wszNewFilePath = wszTemp.ToString();
                return true;
            }

            StringBuilder wszOldVol = new StringBuilder((int)SMEKeyStrings.MAX_PATH);
            StringBuilder wszNewVol = new StringBuilder((int)SMEKeyStrings.MAX_PATH);

            // make sure drive ends with a slash
            // since we want to replace soely path.
            if (nOldLen <= 3)
            {
                // Up to three characters count as a drive root and are rebuilt as the first letter
                // plus ":\", so D, D: and D:\ all give D:\. Longer values are mount-point paths
                // and only get a trailing backslash.
                wszOldVol.Append(wszOldDrive[0]);
                wszOldVol.Append(':');
                wszOldVol.Append('\\');
            }
            else
            {
                wszOldVol = new StringBuilder(wszOldDrive);
                PathAddBackslash(ref wszOldVol);
            }

            if (nNewLen <= 3)
            {
                wszNewVol.Append(wszNewDrive[0]);
                wszNewVol.Append(':');
                wszNewVol.Append('\\');
            }
            else
            {
                wszNewVol = new StringBuilder(wszNewDrive);
                PathAddBackslash(ref wszNewVol);
            }

            bool fAddBack = false;
            // MAX_PATH does not associate with length of drive
            StringBuilder wszTempPath = new StringBuilder(SMEKeyStrings.SME_MAX_PATH);
            wszTempPath = new StringBuilder(wszFilePath);

            // A directory path without a trailing backslash gets one, so a path equal to the old
            // mount point itself still contains the volume text with its backslash and matches.
            // fAddBack removes the backslash again at the end.
            if (PathIsDirectory(wszTempPath))
            {
                int len = wszTempPath.Length;
                if (len >= 1)
                {
                    if (wszTempPath[len - 1] != '\\')
                    {
                        PathAddBackslash(ref wszTempPath); ;
                        fAddBack = true;
                    }
                }
            }

            // The whole path is lowercased before matching. Only the inserted new volume keeps its
            // case, so D:\Data\db.edb with D: and E:\ gives E:\data\db.edb.
            string oldFilePath = wszTempPath.ToString().ToLower();

			if(SMSTR.Valid(wszOldVol.ToString()))
			{
				// The containment check runs only when SMSTR.Valid accepts the old volume text.
				if(oldFilePath.IndexOf(wszOldVol.ToString().ToLower()) == -1)	// 0 is what is expected
					return false;
			}
            // String.Replace substitutes every occurrence of the old volume text, not only a
            // leading one.
            oldFilePath = oldFilePath.Replace(wszOldVol.ToString().ToLower(), wszNewVol.ToString());
            wszTempPath = new StringBuilder(oldFilePath);

            if (fAddBack)
            {
                PathRemoveBackslash(ref wszTempPath);
            }

            wszNewFilePath = wszTempPath.ToString();
            return true;
        }

        public void GetNonDupSGDisksListString(SmeStorageGroupInfo pSG, ref List<string> strList, bool bIncludeLogSys)
        {
            // Appends to strList and keeps whatever it already holds. A database disk counts only
            // when its nLUN is neither 0 nor -1 and strEDBDisk is not empty.
            for (int i = 0; i < pSG.cDatabase; i++ )
            {
                if ((pSG.rgDatabase[i].nLUN != 0)
                    && (pSG.rgDatabase[i].nLUN != -1)
                    && (null != pSG.rgDatabase[i].strEDBDisk)
                    && (pSG.rgDatabase[i].strEDBDisk != String.Empty))
                {
                    // Duplicates are skipped by exact, case-sensitive comparison, so the list
                    // keeps first-seen order.
                    bool bFound = false;
                    for (int j = 0; j < strList.Count; j++)
                    {
                        if (pSG.rgDatabase[i].strEDBDisk == strList[j])
                        {
                            bFound = true;
                            break;
                        }
                    }
                    if (!bFound)
                        strList.Add(pSG.rgDatabase[i].strEDBDisk);
                }
            }

            // The log disk and the system disk are added only when bIncludeLogSys is set, their
            // LUN is not -1 and the name is not empty. Unlike database disks, a LUN of 0 is
            // accepted here, and duplicates are skipped in the same way.
            if (bIncludeLogSys && pSG.nLogLUN != -1
                && pSG.strLOGDisk != null
                && pSG.strLOGDisk != String.Empty)
            {
                bool bFound = false;
                for (int k = 0; k < strList.Count; k++)
                {
                    if (pSG.strLOGDisk == strList[k])
                    {
                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                    strList.Add(pSG.strLOGDisk);
            }

            if (bIncludeLogSys && pSG.nSysLUN != -1
                && pSG.strSGSysDisk != null
                && pSG.strSGSysDisk != String.Empty)
            {
                bool bFound = false;
                for (int l = 0; l < strList.Count; l++)
                {
                    if (pSG.strSGSysDisk == strList[l])
                    {
                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                    strList.Add(pSG.strSGSysDisk);
            }
        }

        // Actually there is no way to ensure pSG has a valid entry ...
        // Thus caution should be taken -- beware
        public void GetShowDiskType(SmeStorageGroupInfo pSG, out int nMaskIndex, out string strDisk, out string strSGType)
        {
            // The type label follows a fixed precedence: more than one volume, then local
            // databases, then bad databases, then any volume info. With none of these, strSGType
            // stays null.
            strSGType = null;

            if (pSG.cVolume > 1)
            {
                // Multi-Disk SG
                strSGType = SMEKeyStrings.MULSG;
            }
            else if (pSG.bLocal_DBs)
            {
                strSGType = SMEKeyStrings.LOCALSG;
            }
            else if (pSG.bBad_DBs)
            {
                strSGType = SMEKeyStrings.BADSG;
            }
            else if (pSG.volumeInfos != null && pSG.volumeInfos.Length > 0)
            {
                strSGType = SMEKeyStrings.SG;
            }

            String strPreFix = String.Empty;
            int nIndex;
            // For a healthy group, the prefix comes from the LUN type of the first volume.
            // nMaskIndex 1 marks this case.
            if (!pSG.bBad_DBs)
            {
                if (pSG.volumeInfos != null && pSG.volumeInfos.Length > 0)
                {
                    if (pSG.volumeInfos[0].eLunType == EnumLunType.NtapVldNfs)
                    {
                        strPreFix = "VLD";
                    }
                    else if (pSG.volumeInfos[0].eLunType == EnumLunType.NtapVdiskFCP || pSG.volumeInfos[0].eLunType == EnumLunType.NtapVdiskISCSI)
                    {
                        strPreFix = "LUN";
                    }
                    else
                        strPreFix = "VDISK";
                }

                // The disks are joined with ", " and the log disk is put in brackets. For an FCP
                // or iSCSI vdisk with disks E:\ and L:\, where L:\ is the log disk, the text is
                // "LUN E:\, [L:\]".
                List<String> strSG = new List<String>();
                GetNonDupSGDisksListString(pSG, ref strSG, true);
                string strTmp = String.Empty;
                for (nIndex = 0; nIndex < strSG.Count; nIndex++)
                {
                    String wsz;
                    if (pSG.strLOGDisk == strSG[nIndex])
                        wsz = "[" + strSG[nIndex] + "]";
                    else
                        wsz = strSG[nIndex];
                    if (nIndex == 0)
                        strTmp = wsz;
                    else
                    {
                        strTmp += ", ";
                        strTmp += wsz;
                    }
                }
                strDisk = strPreFix + " " + strTmp;
                nMaskIndex = 1;
            }
            else
            {
                // For bad databases strPreFix is never set, so a non-empty disk list gives "
                // Invalid E:\, F:\" with a leading space. An empty list keeps the localized
                // invalid text. nMaskIndex 4 marks this case.
                strDisk = StringTable.GetString("SMEUICOMMON_INVALID_5");
                List<String> strSG = new List<String>();
                GetNonDupSGDisksListString(pSG, ref strSG, true);

                if (strSG.Count > 0)
                {
                    String strTmp = "Invalid " + strSG[0];
                    for (nIndex = 1; nIndex < strSG.Count; nIndex++)
                    {
                        String wsz = strSG[nIndex];
                        strTmp += ", ";
                        strTmp += wsz;
                    }
                    strDisk = strPreFix + " " + strTmp;
                }
                nMaskIndex = 4;
            }
        }

        public bool GetDrivePathByID(int nUniqueDiskID, SmeLunList pVldList, out string wszDisk)
        {
            // The localized unknown text is the output on every false return. The first entry
            // whose nUniqueDiskID matches supplies the path.
            wszDisk= StringTable.GetString("SMEUICOMMON_UNKNOWN_6");
            if (nUniqueDiskID == -1 || pVldList == null)
            {
                return false;
            }

            for (uint i = 0; i < pVldList.cwVLDs; i++)
            {
                if (nUniqueDiskID == pVldList.rgVLDInfo[i].nUniqueDiskID)
                {
                    wszDisk = pVldList.rgVLDInfo[i].strVLD;
                    return true;
                }
            }

            return false;
        }

        public bool GetFilerPathByID(int nUniqueDiskID, SmeLunList pVldList, out string strFilerPathForLun)
        {
            strFilerPathForLun = String.Empty;

            try
            {
                strFilerPathForLun= StringTable.GetString("SMEUICOMMON_UNKNOWN_6");

                // A -1 ID or a null list returns false while the output still holds the localized
                // unknown text.
                if (nUniqueDiskID == -1 || pVldList == null)
                {
                    return false;
                }

                for (uint i = 0; i < pVldList.cwVLDs; i++)
                {
                    if (nUniqueDiskID == pVldList.rgVLDInfo[i].nUniqueDiskID)
                    {
                        // For the first entry with a matching ID, the server and the filer path
                        // are joined by ':' when both are present, so f1 and /vol/v1/lun give
                        // f1:/vol/v1/lun. If either one is missing, the other is returned alone.
                        string strTemp = strFilerPathForLun = pVldList.rgVLDInfo[i].strServer;
                        string strFilerPath = pVldList.rgVLDInfo[i].strFilerPath;
                        strFilerPathForLun = strTemp;

                        // join above to make it as filername:path
                        if (!string.IsNullOrEmpty(strTemp) && !string.IsNullOrEmpty(strFilerPath))
                        {
                            strFilerPathForLun = strFilerPathForLun + ":";
                        }
                        strFilerPathForLun = strFilerPathForLun + strFilerPath;
                        return true;
                    }
                }
            }
            catch { /* we don't care.. */}

            // Any exception while reading the list ends here and returns false. strFilerPathForLun
            // then holds whatever was assigned last.
            return false;
        }

        /// <summary>
        /// This returns the unique disk ID of a volume path, or -1. A drive root of at most three
        /// characters is matched by drive number and anything else by its full path, ignoring case.
        /// A match that is not a GaldaLor disk also gives -1. With no list at all, the plain drive
        /// number is returned instead.
        /// </summary>
        public int VolumePathGetDriveNumber_UniqueID(string wszVolumePath, SmeLunList pVldList)
        {
            if (wszVolumePath == null || wszVolumePath == String.Empty)
            {
                MessageBox.Show(StringTable.GetString("SMEUICOMMON_INVALIDINPUTNU_131"), StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }

            // A three-character template whose first character is replaced by the path's first
            // character. Any path of up to three characters, such as E or E:, is therefore read as
            // the root E:\.
            StringBuilder wszDriveLetterBuf = new StringBuilder(" :\\");
            if (pVldList == null)
            {
                if (wszVolumePath.Length <= 3)
                {
                    wszDriveLetterBuf[0] = wszVolumePath[0];
                    return PathGetDriveNumber(wszDriveLetterBuf);
                }
                return PathGetDriveNumber(new StringBuilder(wszVolumePath));
            }

            int nUniqueDiskID = -1;
            for (uint i = 0; i < pVldList.cwVLDs; i++)
            {
                // For a short path this branch always leaves the iteration through continue or
                // break. Only longer paths reach the full-path comparison below, which needs an
                // exact match ignoring case, not a prefix.
                if (wszVolumePath.Length <= 3)
                {
                    wszDriveLetterBuf[0] = wszVolumePath[0];
                    int nDrive = PathGetDriveNumber(wszDriveLetterBuf);
                    if (nDrive != pVldList.rgVLDInfo[i].nDriveNumber)
                        continue;

                    // this was a mount point, it's no good to return drivenumber
                    // so notify user this is not galdalor disk
                    if (!pVldList.rgVLDInfo[i].bGaldaLorDisk)
                    {
                        break;
                    }

                    nUniqueDiskID = pVldList.rgVLDInfo[i].nUniqueDiskID;
                    break;
                }

                if (wszVolumePath.ToLower() == pVldList.rgVLDInfo[i].strVLD.ToLower())
                {
                    // this was a mount point, it's no good to return drivenumber
                    // so notify user this is not galdalor disk
                    if (!pVldList.rgVLDInfo[i].bGaldaLorDisk)
                    {
                        break;
                    }

                    nUniqueDiskID = pVldList.rgVLDInfo[i].nUniqueDiskID;
                    break;
                }
            }

            return nUniqueDiskID;
        }

        #endregion

        /// <summary>
        /// Only stores the server name. No connection exists until a connect method is called.
        /// </summary>
        public SMESvrAgentBase(String strServer)
        {
            m_strServer = strServer;
        }

        /// <summary>
        /// This was copied directly from SMEAgent
        /// </summary>
        /// <returns></returns>
        public uint ConnecttoServerEx(string strServer)
        {
            uint hRslt = SMEHResults.S_OK;

            try
            {
                // Routing order: the passive node when GetINtapSnapMgrInterface marked it, else
                // m_host if valid, else strServer. m_strServer keeps the requested name in every
                // case.
                m_strServer = strServer;

                if (m_bIsConnectedToCCRPassiveNode && SMSTR.Valid(m_strPassiveNode))
                {
                    strServer = m_strPassiveNode; // Server = ccr passive node
                    // Now, access methods are handling appropriately
                    // 1. In case of ccr full access method, no replacement of exchange name is done.
                    // 2. In case of cm access methods, exchange name will be updated to passive node name (from service) to
                    // update it at registry
                    // 3. For lion lib code first replace (active node) from passive node roughly and then in end replace with
                    // active node name

                    // Note: in case of E2k, ConnectedToCCRPassiveNode is always false
                }
                else if (SMSTR.Valid(m_host))
                    strServer = m_host;

                // This variant asks the factory for a non-interactive provider.
                m_Provider = SMEServiceFactory.GetServiceProviderNonInteractive(strServer);
            }
            catch (Exception ex)
            {
                // A failure becomes E_FAIL unless the exception's Data holds an "hr" entry, which
                // must be a boxed UInt32 for the cast to succeed. m_Provider keeps its previous
                // value because the assignment never ran.
                hRslt = SMEHResults.E_FAIL;
                
                Logger.Write(StringTable.GetString("SMEUICOMMON_CREATIONOFTHEP_11"), StringTable.GetString("SMEUICOMMON_CRITICAL_4"));
                if (ex.Data.Contains("hr"))
                {                    
                    hRslt = (UInt32)ex.Data["hr"];
                }                
                Logger.Write(StringTable.GetString("SMEUICOMMON_CREATIONOFPROV_12") + Convert.ToString(hRslt));

            }
            return hRslt;
        }
        /// <summary>
        /// Exposes m_Provider. GetBackupSubJobs and DoGetRecoveryPoint call the service through
        /// this property.
        /// </summary>
        public GaldaLor.SnapManager.SMEServices.SMEServiceProvider ServiceProvider
        {
            get { return m_Provider; }
            set { m_Provider = value; }
        }

        public uint ConnecttoServer(string strServer)
        {
            // Uses the same routing and error mapping as ConnecttoServerEx, but gets the provider
            // from SMEServiceFactory.GetServiceProvider.
            uint hRslt = SMEHResults.S_OK;
            try
            {
                m_strServer = strServer;

                if (m_bIsConnectedToCCRPassiveNode && SMSTR.Valid(m_strPassiveNode))
                {
                    strServer = m_strPassiveNode; // Server = ccr passive node
                    // Now, access methods are handling appropriately
                    // 1. In case of ccr full access method, no replacement of exchange name is done.
                    // 2. In case of cm access methods, exchange name will be updated to passive node name (from service) to
                    // update it at registry
                    // 3. For lion lib code first replace (active node) from passive node roughly and then in end replace with
                    // active node name

                    // Note: in case of E2k, ConnectedToCCRPassiveNode is always false
                }
                else if (SMSTR.Valid(m_host))
                    strServer = m_host;

                m_Provider = SMEServiceFactory.GetServiceProvider(strServer);
            }
            catch (Exception ex)
            {
                hRslt = SMEHResults.E_FAIL;

                Logger.Write(StringTable.GetString("SMEUICOMMON_CREATIONOFTHEP_11"), StringTable.GetString("SMEUICOMMON_CRITICAL_4"));
                if (ex.Data.Contains("hr"))
                {
                    hRslt = (UInt32)ex.Data["hr"];
                }
                Logger.Write(StringTable.GetString("SMEUICOMMON_CREATIONOFPROV_12") + Convert.ToString(hRslt));
            }
            return hRslt;
        }

        //copied from CSMERecSvrAgent.
        public void ValidateSmeProxyNoConnect()
        {
            // Rebuilds the proxy from the current proxy's server name and event setting, so
            // m_Provider must already be set. The re-configuration flag that the factory returns
            // is ignored here.
            bool fNeedConfigAgain = false;

            // Initialize proxy weird..  We can't test the connection here because the service might not know 
            // anything about the server because it was never configured.  ValidateSME launched will connect once 
            // the server is configured.  Any time we validate it, it means that we can go forward with the configuration 
            // so ignore the connection.
            m_Provider = SMEServiceFactory.GetServiceProviderForValidation(m_Provider.serverName, m_Provider.bNoRegisterEvents, ref fNeedConfigAgain);
        }

        public void ValidateSmeProxy()
        {
            bool fNeedConfigAgain = false;

            // Initialize proxy weird..  We can't test the connection here because the service might not know 
            // anything about the server because it was never configured.  ValidateSME launched will connect once 
            // the server is configured.  Any time we validate it, it means that we can go forward with the configuration 
            // so ignore the connection.
            m_Provider = SMEServiceFactory.GetServiceProviderForValidation(m_Provider.serverName, m_Provider.bNoRegisterEvents, ref fNeedConfigAgain);
            // When the factory reports that the server must be configured again, VerifySmeLaunch2
            // refills the upgrade version, host, MSCS and spec version fields of m_Data. Errors
            // are not returned: each catch keeps only the message, and reason is logged in every
            // case, empty after a successful call.
            if (fNeedConfigAgain)
            {
                string reason = String.Empty;
                try
                {

                    m_Provider.configure.VerifySmeLaunch2(m_strServer, out m_Data.lUpgradeVersion, out m_Data.strExchHost,
                        false, out m_Data.bMSCS, out m_Data.strMSCSNode, out m_Data.lSpecVersion);
                }
                catch (ProtocolException pe)
                {
                    int err = Marshal.GetHRForException(pe);
                    reason = pe.Message;
                }
                catch (FaultException<SmException> fe)
                {
                    int err = fe.Detail.ErrorCode;
                    reason = fe.Message;
                }
                catch (FaultException fe)
                {
                    int err = Marshal.GetHRForException(fe);
                    reason = fe.Message;
                }
                catch (Exception e)
                {
                    Marshal.GetHRForException(e);
                    reason = e.Message;
                }
                Logger.Write(reason);
            }
        }

        // THIS FUNCTION is almost an exact replica of original CSMERecSvrAgent::GetINtapSnapMgrInterface code
        // Note that this code  implies bCheckCCR is valid ONLY in case of exchange 2007!!! (codify here)
        //

        public uint GetINtapSnapMgrInterface(string strExchangeName, bool bCheckCCR)
        {
            uint hRslt;

            // A failed connection returns its code at once. Without bCheckCCR the method stops
            // after connecting and returns S_OK.
            hRslt = this.ConnecttoServer(strExchangeName);
            if (hRslt != SMEHResults.S_OK)
                return hRslt; //connection failed

            if (!bCheckCCR)
                return hRslt;

            // Logic of original plugin procedure (replicated here)
            //1. Get Exchange version
            //2. If E2007, invoke the proxy GetCCRPassiveNode
            //3. If call succeeds, do what's below:

            if (m_Provider == null)
            {
                // invalid state, should never reach here - please investigate...
                string err = StringTable.GetString("SMEUICOMMON_SNAPMANAGERINI_51");
                // hRslt still holds the S_OK from the connect, so this path reports success.
                return hRslt;
            }

            string strServer = strExchangeName;
            string strCCRPassiveNode = null;
            bool bIsCCR = false;

            hRslt = SMEHResults.S_OK;

            try
            {
                // The service reports whether the server is CCR and which node is passive. Any
                // failure becomes the returned HRESULT.
                m_Provider.configure.GetCCRPassiveNode(strServer, out strCCRPassiveNode, out bIsCCR);
            }
            catch (ProtocolException pe)
            {
                hRslt = (uint)Marshal.GetHRForException(pe);
            }
            catch (FaultException<SmException> fe)
            {
                hRslt = (uint)fe.Detail.ErrorCode;
            }
            catch (FaultException fe)
            {
                hRslt = (uint)Marshal.GetHRForException(fe);
            }
            catch (Exception e)
            {
                hRslt = (uint)Marshal.GetHRForException(e);
            }

            // When a valid passive node comes back, it is stored in m_Data. It goes into the
            // routing fields only when m_bConnectToPassiveCCRNode is set, so that the next connect
            // call goes to it. No reconnection happens here.
            if (bIsCCR && SMSTR.Valid(strCCRPassiveNode))
            {
                // CCR passive node
                m_Data.m_bIsCCR = true;
                m_Data.m_strCCRPassiveNode = strCCRPassiveNode;

                // Need to connect to CCR passive node. However, this will be done after user confirms the action
                if (m_bConnectToPassiveCCRNode == true)
                {
                    m_bIsConnectedToCCRPassiveNode = true;
                    m_strPassiveNode = m_Data.m_strCCRPassiveNode;
                    m_strServer = strExchangeName;
                }
            }
            else if (bIsCCR)
            {
                // Non CCR node
                m_Data.m_bIsCCR = true;
                // A CCR server without a passive node clears the routing fields, so later connects
                // go to m_host or to the requested server again.
                m_Data.m_strCCRPassiveNode = String.Empty;

                m_bIsConnectedToCCRPassiveNode = false;
                m_strPassiveNode = String.Empty;

                m_strServer = strExchangeName;

            }
            else
            {
                // A non-CCR server leaves m_Data and the routing fields as they were.
                return hRslt;
            }

            return hRslt;
        }


        public void LoadClusterInfo()
        {
            try
            {
                uint dwErr = 0;
                SmeClusterNodes pCluster_Nodes = null;
                try
                {
                    // Reads the cluster nodes of m_strServer. The same call sets m_Data.m_bIsCCR
                    // and m_Data.m_bDAG through its out parameters.
                    m_Provider.exchangeAdmin.GetExchangeClusterNodes(m_strServer, out pCluster_Nodes, out m_Data.m_bIsCCR, out m_Data.m_bDAG);
                }
                catch (ProtocolException pe)
                {
                    dwErr = (uint)Marshal.GetHRForException(pe);
                }
                catch (FaultException<SmException> fe)
                {
                    dwErr = (uint)fe.Detail.ErrorCode;
                }
                catch (FaultException fe)
                {
                    dwErr = (uint)Marshal.GetHRForException(fe);
                }
                catch (Exception e)
                {
                    dwErr = (uint)Marshal.GetHRForException(e);
                }

                // A service error is shown as a warning and the node list stays as it was. A new
                // list replaces the old one, so a second connect does not list the nodes twice.
                if (SMEHResults.FAILED(dwErr))
                {
                    // The service error code is formatted into the warning text.
                    string msg = SMEErrorHandler.FormatError(dwErr, StringTable.GetString("SMEUICOMMON_FAILEDTORETRIE_13"));
                    MessageBox.Show(msg, StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // if strActive Clustername is null then return
                    if (pCluster_Nodes == null)
                        return;

                    m_ClusterData.m_strActiveNode = pCluster_Nodes.strActiveNode;
                    m_ClusterData.m_lstNodes.Clear();

                    // cNodeCount must not exceed NodeName.Length.
                    for (int i = 0; i < pCluster_Nodes.cNodeCount; i++)
                    {
                        m_ClusterData.m_lstNodes.Add(pCluster_Nodes.NodeName[i]);
                    }
                }
            }
            catch (Exception)
            {
                // Any other exception, such as a null m_Provider, ends in the same warning but
                // without an error code.
                MessageBox.Show(StringTable.GetString("SMEUICOMMON_FAILEDTORETRIE_13"), StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// this is the first copy moved over from Backup UI code
        /// </summary>
        /// <param name="pExInfo"></param>
        /// <param name="setList"></param>
        /// <param name="lTestIndex"></param>
        /// <param name="bVolumeOnly"></param>
        public void GroupingBackupDatabasesRecusive(SmeExchangeInfo pExInfo, List<int> setList, int lTestIndex, bool bVolumeOnly)
        {
  
            // Walks depth first. Every storage group that shares a volume ID with the group at
            // lTestIndex and is not yet flagged is appended to setList, flagged in bTempFlag and
            // then searched from in turn, so shared volumes are followed transitively. The caller
            // must clear bTempFlag first, as GetAllBackupGroups does.
            bool bFoundTestDBLCR = false;
            if (pExInfo.rgSG[lTestIndex].strSGName.IndexOf(SMEKeyStrings.SGNAME_LCR_TAILER) != -1)
                bFoundTestDBLCR = true;

            for (int i = 0; i < pExInfo.cSG; i++)
            {
                if (i != lTestIndex)
                {
                    if (!bVolumeOnly)
                    {
                        // Unless bVolumeOnly is set, a candidate joins only when its name contains
                        // the SGNAME_LCR_TAILER marker exactly when the test group's name does.
                        // The XOR is true for a mismatch.
                        bool bCandidateIsLCR = pExInfo.rgSG[i].strSGName.IndexOf(SMEKeyStrings.SGNAME_LCR_TAILER) 
                                                    == -1 ? false : true;
                        if (bCandidateIsLCR ^ bFoundTestDBLCR)              // throw away not matching LCR status
                            continue;
                    }

                    bool bFound = false;
                    for (int j = 0; j < pExInfo.rgSG[i].cVolume; j++)
                    {
                        for (int k = 0; k < pExInfo.rgSG[lTestIndex].cVolume; k++)
                        {
                            if (pExInfo.rgSG[lTestIndex].volumeInfos[k].nVolumeID == pExInfo.rgSG[i].volumeInfos[j].nVolumeID)
                            {
                                if (!(pExInfo.rgSG[i].bTempFlag))
                                {
                                    setList.Add(i);
                                    pExInfo.rgSG[i].bTempFlag = true;
                                    GroupingBackupDatabasesRecusive(pExInfo, setList, i, bVolumeOnly);
                                }
                                // bFound stops the volume scan of this candidate after the first
                                // shared ID, whether or not the candidate was newly added.
                                bFound = true;
                                break;
                            }
                        }
                        if (bFound == true)
                            break;
                    }
                }
            }
        }

        public void GetAllBackupGroups(SmeExchangeInfo pExInfo, out int nGroupSet, out List<List<int>> pGroupList, bool bVolumeOnly)
        {

            // Splits the storage groups into sets connected through shared volumes. Group 0 on
            // volume 1, group 1 on volumes 1 and 2, group 2 on volume 2 and group 3 on volume 3
            // give [0, 1, 2] and [3], with nGroupSet 2. The flags stay set afterwards.
            pGroupList = new List<List<int>>();
            nGroupSet = 0;
            for (int i = 0; i < pExInfo.cSG; i++)
            {
                pExInfo.rgSG[i].bTempFlag = false;
            }

            for (int i = 0; i < pExInfo.cSG; i++)
            {
                if (pExInfo.rgSG[i].bTempFlag == false)
                {
                    List<int> setList = new List<int>();

                    // The seed group is flagged before the walk so the walk cannot add it to its
                    // own set a second time.
                    pExInfo.rgSG[i].bTempFlag = true;
                    setList.Add(i);
                    GroupingBackupDatabasesRecusive(pExInfo, setList, i, bVolumeOnly);
                    pGroupList.Add(setList);
                    nGroupSet++;
                }
            }
        }

        public void GetBackupSubJobs(out List<List<string>> pSubJobBkList, ref SmeBackupInfo pBkInfo,
            bool[] pCheck, SmeExchangeInfo pExInfo, bool bUseServerCall)
        {
            // pCheck must have at least cSG entries.
            pSubJobBkList = new List<List<string>>();

            if (pExInfo == null)
            {
                throw new Exception("Invalid parameter, failed to get exchange storage group information for selection and processing");
            }

            List<List<string>> pSubJobBkList_FromServer = new List<List<string>>();

            List<string> tmpList = new List<string>();

            try
            {
                List<int> setList = new List<int>();
                int i;
                for (i = 0; i < pExInfo.cSG; i++)
                {
                    if (pCheck[i])
                        setList.Add(i);
                }

                // pBkInfo is filled with the checked group names even when the server path later
                // fails. In a DAG, a group that has a host is named name\host.
                pBkInfo.cSGs = (UInt32)setList.Count;
                pBkInfo.rgSgName = new String[pBkInfo.cSGs];

                int j;
                for (j = 0; j < pBkInfo.cSGs; j++)
                {
                    if (pExInfo.bDAG && !String.IsNullOrEmpty(pExInfo.rgSG[setList[j]].strExchHost))
                    {
                        pBkInfo.rgSgName[j] = pExInfo.rgSG[setList[j]].strSGName + "\\" + pExInfo.rgSG[setList[j]].strExchHost;
                    }
                    else
                    {
                        pBkInfo.rgSgName[j] = pExInfo.rgSG[setList[j]].strSGName;
                    }
                }

                // Throwing here reuses the catch below to fall back to a single group.
                if (!bUseServerCall)
                    throw new Exception("Server call to find grouping disabled (powershell?) just assume 1 group");

                // Each backup result from GetBackupProgress becomes one sub-job that holds its
                // storage group names. A null or empty result, or any exception, empties the
                // server list.
                SmeBackupAllResults pSGBkOutput = null;
                ServiceProvider.backup.GetBackupProgress(pBkInfo, pExInfo, out pSGBkOutput);
                if (pSGBkOutput == null || pSGBkOutput.rgBkResult.Length == 0)
                    throw new Exception("Unexpected empty backup results");

                // create as many groups as backup results
                foreach (SmeBackupResult b in pSGBkOutput.rgBkResult)
                {
                    // set up this group
                    foreach (SmeBackupStorageGroupResult s in b.rgSgResult)
                    {
                        tmpList.Add(s.strSGName);
                    }
                    pSubJobBkList_FromServer.Add(tmpList);
                    tmpList = new List<string>();

                }
            }
            catch
            {
                pSubJobBkList_FromServer.Clear();
            }

            // assume one group if server get completely failed
            if (pSubJobBkList_FromServer.Count == 0)
            {
                // Fallback: one sub-job holding the plain name of every checked group, without the
                // DAG host suffix used in rgSgName.
                tmpList.Clear();
                int i;
                for (i = 0; i < pExInfo.cSG; i++)
                {
                    if (pCheck[i])
                        tmpList.Add(pExInfo.rgSG[i].strSGName);
                }
                pSubJobBkList_FromServer.Add(tmpList);
            }

            // pass out the subjoblist after it is all finished
            pSubJobBkList = pSubJobBkList_FromServer;
        }

        // to avoid heavy copy overhead
        public List<int> GetBackupGroup(int nSGID, List<List<int>> pGroupList)
        {
            // Returns the stored list itself, not a copy, so changes to the result also change
            // pGroupList. If the ID is in several groups, the last one wins. Null means the ID is
            // in none.
            List<int> pSetReturn = null;

            int nCountGroup = pGroupList.Count;
            for (int i = 0; i < nCountGroup; i++)
            {
                int nCountSG = pGroupList[i].Count;
                for (int j = 0; j < nCountSG; ++j)
                {
                    if (nSGID == pGroupList[i][j])
                    {
                        pSetReturn = pGroupList[i];
                    }
                }
            }

            return pSetReturn;
        }

        public bool IsNFSDriveInBackupConfig(SmeExchangeInfo exInfo, out string strErr, List<string> lstSelSGs)
        {
            strErr = null;

            // A null info returns false with strErr null.
            if (exInfo == null)
                return false;

            // The SnapInfo folder's own type is checked first, then each selected group, matched
            // by exact name. The first NFS hit writes its message into strErr and returns true.
            if (exInfo.eInfoVDType == EnumLunType.NtapVldNfs)
            {
                strErr = String.Format(SMEStrings.StringTable.GetString("SMEUICOMMON_SNAPINFODIRECT_132"), exInfo.strSnapInfoFolder); 
                return true;
            }


            for (int i = 0; i < exInfo.cSG; i++)
            {
                bool bFound = false;
                foreach (String item in lstSelSGs)
                {
                    if (item == exInfo.rgSG[i].strSGName)
                    {
                        bFound = true;
                        break;
                    }
                }
                if (bFound)
                {
                    if (exInfo.rgSG[i].eSIFVDType == EnumLunType.NtapVldNfs)
                    {
                        strErr = String.Format(SMEStrings.StringTable.GetString("SMEUICOMMON_SNAPINFODIRECT_132"), exInfo.rgSG[i].strSGNewSnapInfo);                            
                        return true;
                    }
                    else if (exInfo.rgSG[i].bSGOnNFSVLD)
                    {
                        strErr = String.Format(SMEStrings.StringTable.GetString("SMEUICOMMON_STORAGEGROUP0I_133"), exInfo.rgSG[i].strSGName);                        
                        return true;
                    }
                }
            }
            return false;
        }

        // copied isn itno smeuicommon
        public void GetSelectedStorageGroups(ref bool[] bSelSGs, List<String> lstSGs, List<String> lstExchHosts, SmeExchangeInfo exInfo)
        {
            // Does nothing unless bSelSGs already has one slot per group.
            if (bSelSGs == null || bSelSGs.Length != exInfo.cSG)
                return;

            bool bSameCount = false;
            if (lstExchHosts.Count == lstSGs.Count)
                bSameCount = true;

            // A slot is set true when the group's name is in lstSGs. When lstExchHosts has the
            // same count and both hosts are present, the host at the same index must also match,
            // and the scan continues after a host mismatch. Names SG1, SG1 with hosts h1, h2
            // select a group SG1 on h2 through the second entry.
            for (int h = 0; h < exInfo.cSG; h++)
            {
                int iIndex = 0;
                bool bfound = false;
                foreach (string s in lstSGs)
                {
                    if (s == exInfo.rgSG[h].strSGName)
                    {
                        if (bSameCount && exInfo.rgSG[h].strExchHost != null && lstExchHosts[iIndex] != null)
                        {
                            if (exInfo.rgSG[h].strExchHost == lstExchHosts[iIndex])
                            {
                                bfound = true;
                                break;
                            }
                        }
                        else
                        {
                            bfound = true;
                            break;
                        }
                    }
                    iIndex++;
                }
                bSelSGs[h] = bfound;
            }
        }

        public bool CheckSnapMirror(bool[] pCheck, SmeExchangeInfo exInfo, out string strMsg)
        {
            strMsg = null;

            // A warning is due when any checked group, or the info as a whole, is not
            // SnapMirrorOn.
            bool bExistNotMirrroed = false;
            for (int i = 0; i < exInfo.cSG; i++)
            {
                if (pCheck[i] == true)
                {
                    if (exInfo.rgSG[i].eSnapMirror != EnumSnapMirrorStatus.SnapMirrorOn)
                    {
                        bExistNotMirrroed = true;
                        break;
                    }
                }
            }

            if (!bExistNotMirrroed && exInfo.eSnapMirror_Info != EnumSnapMirrorStatus.SnapMirrorOn)
                bExistNotMirrroed = true;

            if (bExistNotMirrroed)
            {
                UInt32 dwNoMirErr = 1;
                // A non-zero config value for m_strServer suppresses the warning. A false return
                // with strMsg set asks the caller to confirm, and true leaves strMsg null.
                dwNoMirErr = SMConfig.GetDWORDCfgSetting(m_strServer, SMRegHelper.CLIENT_NOWARN_PARTIAL_MIRROR);

                if (dwNoMirErr == 0)
                {
                    strMsg = StringTable.GetString("SMEUICOMMON_WARNINGNOTALLL_134") + "\n\n" +
                        StringTable.GetString("SMEUICOMMON_YOUSHOULDCONFI_135") + "\n\n" +
                        StringTable.GetString("SMEUICOMMON_DOYOUWANTTOCONT_137");
                    return false;
                }
            }
            return true;
        }

        public string GetTimeStampForCompare(string strSmeTimeStamp)
        {
            // Null input gives null.
            if (strSmeTimeStamp == null)
            {
                return null;
            }

            // strSmeTimeStamp format is: June_15_2007_02.08.11(".v2t"), june 15 2007 02 hours 08 minutes 11 seconds
            // But RestoreWizard can set strSmeTimeStamp to Unknown
            if (strSmeTimeStamp.Length > 19)
            {
                // Input longer than 19 characters, such as the Unknown text, gives null.
                return null;
            }

            string s = strSmeTimeStamp;
            // Rebuilds MM-DD-YYYY_hh.mm.ss as YYYYMMDDhhmmss, whose string order is time order, so
            // the recovery point code compares bounds with CompareTo. Input lacking '_', '-' or
            // '.' parts throws.
            string[] parts = s.Split('_');
            string[] partsOfDate = parts[0].Split('-');  //month-day-year
            string[] partsOfTime = parts[1].Split('.');  //HH.MM.SS
            string strTimeStamp = partsOfDate[2] + partsOfDate[0] + partsOfDate[1];
            strTimeStamp += partsOfTime[0] + partsOfTime[1] + partsOfTime[2];
            return strTimeStamp;
        }

        public string ConvertToSmeTimeStamp(string strYYYYMMDDHHMMSS)
        {
            if (strYYYYMMDDHHMMSS == null)
            {
                return null;
            }

            // strSmeTimeStamp format is: June_15_2007_02.08.11(".v2t"), june 15 2007 02 hours 08 minutes 11 seconds
            string year = strYYYYMMDDHHMMSS.Substring(0, 4);
            string month = strYYYYMMDDHHMMSS.Substring(4, 2);
            string day = strYYYYMMDDHHMMSS.Substring(6, 2);
            string hours = strYYYYMMDDHHMMSS.Substring(8, 2);
            string minutes = strYYYYMMDDHHMMSS.Substring(10, 2);
            string seconds = strYYYYMMDDHHMMSS.Substring(12, 2);
            string strTmpSmeTimeStampCmp = String.Format("{0}-{1}-{2}_{3}.{4}.{5}", month, day, year,
                hours, minutes, seconds);

            return strTmpSmeTimeStampCmp;
        }

        public DateTime GetDateTime(string strSmeTimeStamp)
        {
            if (strSmeTimeStamp == null)
            {
                // Null gives the current time. Otherwise the text is parsed like
                // GetTimeStampForCompare but into numbers, so a non-numeric part or an impossible
                // date throws.
                return DateTime.Now;
            }

            string s = strSmeTimeStamp;
            string[] parts = s.Split('_');
            string[] partsOfDate = parts[0].Split('-');  //month-day-year
            string[] partsOfTime = parts[1].Split('.');  //HH.MM.SS

            int nMonth = Convert.ToInt32(partsOfDate[0]);
            int nDay = Convert.ToInt32(partsOfDate[1]);
            int nYear = Convert.ToInt32(partsOfDate[2]);
            int nHours = Convert.ToInt32(partsOfTime[0]);
            int nMinutes = Convert.ToInt32(partsOfTime[1]);
            int nSeconds = Convert.ToInt32(partsOfTime[2]);
            DateTime time = new DateTime(nYear, nMonth, nDay, nHours, nMinutes, nSeconds);
            return time;
        }

        public List<string> LoadRecoveryPointInfo(string strSGName, string strNewStartTime, string strNewEndTime)
        {
            try
            {
                // Looks up the cache entry by case-insensitive name and makes it
                // m_SGRecoveryPoint.
                bool fFoundSGNameInPoint = false;

                //find SGRecoveryPoint from cache
                if (m_rgRecoveryPoint != null)
                {
                    for (int i = 0; i < m_rgRecoveryPoint.Count; i++ )
                    {
                        if (m_rgRecoveryPoint[i].strSGName != null && strSGName != null)
                        {
                            if (m_rgRecoveryPoint[i].strSGName.ToLower() == strSGName.ToLower())
                            {
                                m_SGRecoveryPoint = m_rgRecoveryPoint[i];
                                fFoundSGNameInPoint = true;
                                break;
                            }
                        }
                    }
                }

                if (!fFoundSGNameInPoint)
                {
                    //not found
                    m_SGRecoveryPoint = new SmeSGRecoveryPoint();
                    m_SGRecoveryPoint.strSGName = strSGName;
                    // A miss starts a new cache holding only this group, drops entries cached for
                    // other groups, and returns null.
                    m_rgRecoveryPoint = new List<SmeSGRecoveryPoint>();
                    m_rgRecoveryPoint.Add(m_SGRecoveryPoint);
                }
                else
                {
                    List<string> lstRPs = new List<string>();

                    // On a hit, the SME-form bounds are converted, and the cached points inside
                    // them are collected and sorted as text. An entry without a dictionary yields
                    // an empty list.
                    string strNewStartTimeCmp = GetTimeStampForCompare(strNewStartTime);
                    string strEndTimeCmp = GetTimeStampForCompare(strNewEndTime);
                    AddCachedRecoveryPointToList(lstRPs, strNewStartTimeCmp, strEndTimeCmp);

                    // sort the recovery points in the order.
                    lstRPs.Sort();
                    return lstRPs;
                }
            }
            catch (Exception e)
            {
                // Any exception is shown and also gives null.
                MessageBox.Show(StringTable.GetString("SMEUICOMMON_CATCHANERRORWH_47")
                    + StringTable.GetString("SMEUICOMMON_DETAILS_16") + e.Message, StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }

        //--------------------------------------------------------------------------
        // Function : GetRecoveryPoints
        //
        // Parameters:
        //      strServer           filer name of the backup volume
        //      strInfoPath         path to snapinfo folder in the backup volume
        //      strSGName           storage group name
        //      date                date selected by user
        //      startTime           start time of recovery point range
        //      endTime             end time of recovery points range
        //--------------------------------------------------------------------------
        public List<string> GetRecoveryPoints(string strServer, string strSGName, string strInfoPath, System.DateTime date, DateTime startTime, DateTime endTime)
        {
            List<string> lstRPs = new List<string>();
            try
            {
                // compose startTime time to compare
                string strDateCmp = String.Format("{0:d4}{1:d2}{2:d2}", date.Year, date.Month, date.Day);
                // Both ends become YYYYMMDDhhmmss built from the chosen date and the two times of
                // day. The d8 specifier does not change the date string, which is inserted as it
                // is.
                string strStartTimeCmp = String.Format("{0:d8}{1:d2}{2:d2}{3:d2}", strDateCmp, startTime.Hour, startTime.Minute, startTime.Second);
                string strEndTimeCmp = String.Format("{0:d8}{1:d2}{2:d2}{3:d2}", strDateCmp, endTime.Hour, endTime.Minute, endTime.Second);
                // An end before the start is rejected. The message names the cached range when one
                // exists, otherwise the user's range.
                if (strEndTimeCmp.CompareTo(strStartTimeCmp) < 0)
                {
                    if (m_SGRecoveryPoint.strBeginTime != null && m_SGRecoveryPoint.strBeginTime != string.Empty &&
                        m_SGRecoveryPoint.strEndTime != null && m_SGRecoveryPoint.strEndTime != string.Empty)
                    {
                        // cached time range is not valid...
                        MessageBox.Show(string.Format(SMEStrings.StringTable.GetString("SMEUICOMMON_INVALIDTIMERAN_48"),
                            ConvertToSmeTimeStamp(m_SGRecoveryPoint.strBeginTime), ConvertToSmeTimeStamp(m_SGRecoveryPoint.strEndTime)),
                            SMEStrings.StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // user specified invalid time range...
                        MessageBox.Show(StringTable.GetString("SMEUICOMMON_INVALIDTIMERAN_7"),
                           StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return null;
                }

                DateTime dateTime1 = new DateTime(date.Year, date.Month, date.Day, startTime.Hour, startTime.Minute, startTime.Second);
                DateTime dateTime2 = new DateTime(date.Year, date.Month, date.Day, endTime.Hour, endTime.Minute, endTime.Second);

                // A span longer than four hours asks for confirmation, and No aborts with null.
                dateTime1 = dateTime1.AddHours(4);
                if (dateTime1 < dateTime2)
                {
                    if (MessageBox.Show(StringTable.GetString("SMEUICOMMON_YOUHAVESPECIFI_9"),
                        StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    {
                        return null;
                    }
                }

                // user specified end time can't less than snapinfo backup time
                if (m_strBackupTimeStampCmp != null && strStartTimeCmp.CompareTo(m_strBackupTimeStampCmp) < 0)
                {
                    // A start before the SnapInfo backup time is rejected, because no recovery
                    // points exist before it.
                    MessageBox.Show(string.Format(SMEStrings.StringTable.GetString("SMEUICOMMON_YOUCANONLYVIEW_49"), m_strSmeBackupTimeStamp),
                        SMEStrings.StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }

                // When nothing is cached yet, the cache is seeded. A miss there creates an empty
                // entry and returns null, and lstRPs then keeps the empty list it already holds.
                if (m_SGRecoveryPoint == null)
                {
                    lstRPs = LoadRecoveryPointInfo(strSGName, m_strNewStartTime, m_strNewEndTime) ?? lstRPs;
                }

                // A request inside the cached span is served from the cache alone, with no server
                // call.
                if (m_SGRecoveryPoint.dictRPLogInfo != null && m_SGRecoveryPoint.strBeginTime != null && m_SGRecoveryPoint.strEndTime != null &&
                    m_SGRecoveryPoint.strBeginTime.CompareTo(strStartTimeCmp) <= 0 && m_SGRecoveryPoint.strEndTime.CompareTo(strEndTimeCmp) >= 0)
                {
                    // this recovery point range is inside cached recovery point range
                    AddCachedRecoveryPointToList(lstRPs, strStartTimeCmp, strEndTimeCmp);
                }
                else
                {
                    // When the cached span lies strictly inside the request, the server is queried
                    // for the part before the cache and the part after it, with the cached points
                    // added between them, giving three pieces in time order.
                    if (m_SGRecoveryPoint.dictRPLogInfo != null && m_SGRecoveryPoint.strBeginTime != null && m_SGRecoveryPoint.strEndTime != null &&
                        m_SGRecoveryPoint.strBeginTime.CompareTo(strStartTimeCmp) > 0 && m_SGRecoveryPoint.strEndTime.CompareTo(strEndTimeCmp) < 0)
                    {
                        // query ranges of left and right side, the call SME server
                        m_strNewStartTime = ConvertToSmeTimeStamp(strStartTimeCmp);
                        m_strNewEndTime = ConvertToSmeTimeStamp(m_SGRecoveryPoint.strBeginTime);
                        DoGetRecoveryPoint(strServer, strInfoPath, m_strNewStartTime, m_strNewEndTime, ref lstRPs);

                        AddCachedRecoveryPointToList(lstRPs, m_SGRecoveryPoint.strBeginTime, m_SGRecoveryPoint.strEndTime);

                        m_strNewStartTime = ConvertToSmeTimeStamp(m_SGRecoveryPoint.strEndTime);
                        m_strNewEndTime = ConvertToSmeTimeStamp(strEndTimeCmp);
                        DoGetRecoveryPoint(strServer, strInfoPath, m_strNewStartTime, m_strNewEndTime, ref lstRPs);
                    }
                    else
                    {
                        string strTime1 = String.Format("{0:d2}-{1:d2}-{2:d4}", date.Month, date.Day, date.Year);

                        // Handles partial overlap. If the request start falls inside the cached
                        // span, cached points up to the cached end are added and the query starts
                        // at the cached end; otherwise it starts at the request start. The end
                        // side mirrors this. A cache of 10:00 to 12:00 and a request of 11:00 to
                        // 13:00 add the cached 11:00 to 12:00 and query 12:00 to 13:00.
                        if (m_SGRecoveryPoint.dictRPLogInfo != null)
                        {
                            // query ranges of left and right side, the call SME server
                            if (m_SGRecoveryPoint.strBeginTime == null || m_SGRecoveryPoint.strBeginTime.CompareTo(strStartTimeCmp) > 0)
                            {
                                m_strNewStartTime = ConvertToSmeTimeStamp(strStartTimeCmp);
                            }
                            else if (m_SGRecoveryPoint.strEndTime == null || m_SGRecoveryPoint.strEndTime.CompareTo(strStartTimeCmp) <= 0)
                            {
                                m_strNewStartTime = ConvertToSmeTimeStamp(strStartTimeCmp);
                            }
                            else
                            {
                                m_strNewStartTime = ConvertToSmeTimeStamp(m_SGRecoveryPoint.strEndTime);
                                AddCachedRecoveryPointToList(lstRPs, strStartTimeCmp, m_SGRecoveryPoint.strEndTime);
                            }

                            if (m_SGRecoveryPoint.strEndTime == null || m_SGRecoveryPoint.strEndTime.CompareTo(strEndTimeCmp) < 0)
                            {
                                m_strNewEndTime = ConvertToSmeTimeStamp(strEndTimeCmp);
                            }
                            else if (m_SGRecoveryPoint.strBeginTime == null || m_SGRecoveryPoint.strBeginTime.CompareTo(strEndTimeCmp) >= 0)
                            {
                                m_strNewEndTime = ConvertToSmeTimeStamp(strEndTimeCmp);
                            }
                            else
                            {
                                m_strNewEndTime = ConvertToSmeTimeStamp(m_SGRecoveryPoint.strBeginTime);
                                AddCachedRecoveryPointToList(lstRPs, m_SGRecoveryPoint.strBeginTime, strEndTimeCmp);
                            }
                        }
                        else
                        {
                            // With no cached points, the whole request is queried, its bounds
                            // written in the SME form month-day-year_hh.mm.ss.
                            this.m_strNewStartTime = String.Format("{0:d8}_{1:d2}.{2:d2}.{3:d2}", strTime1, startTime.Hour, startTime.Minute, startTime.Second);
                            this.m_strNewEndTime = String.Format("{0:d8}_{1:d2}.{2:d2}.{3:d2}", strTime1, endTime.Hour, endTime.Minute, endTime.Second);
                        }

                        // call SME service server
                        DoGetRecoveryPoint(strServer, strInfoPath, m_strNewStartTime, m_strNewEndTime, ref lstRPs);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(StringTable.GetString("SMEUICOMMON_ANERROROCCURRE_50")
                    + StringTable.GetString("SMEUICOMMON_DETAILS_15") + e.Message, StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            return lstRPs;
        }

        private void DoGetRecoveryPoint(string strServer, string strInfoPath, string strNewStartTime, string strNewEndTime, ref List<string> lstRPs)
        {
            // Returns quietly on null input. A start that is not before the end shows an internal
            // error and adds nothing.
            if (strNewStartTime == null || strNewEndTime == null || lstRPs == null)
            {
                return;
            }

            string strNewStartTimeCmp = GetTimeStampForCompare(strNewStartTime);
            string strNewEndTimeCmp = GetTimeStampForCompare(strNewEndTime);

            SmeFRPLogInfo pFRPs = null;
            if (strNewStartTimeCmp.CompareTo(strNewEndTimeCmp) < 0)
            {
                int err = 0;
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // Service failures here are only shown to the user; they are not returned to
                    // the caller.
                    ServiceProvider.restore.GetRecoveryPointsWithServer(strServer, strInfoPath, strNewStartTime, strNewEndTime, out pFRPs);
                }
                catch (ProtocolException pe)
                {
                    err = Marshal.GetHRForException(pe);
                }
                catch (FaultException<SmException> fe)
                {
                    err = fe.Detail.ErrorCode;
                }
                catch (FaultException fe)
                {
                    err = Marshal.GetHRForException(fe);
                }
                catch (Exception e)
                {
                    err = Marshal.GetHRForException(e);
                }
                // The cursor is reset after every catch, because each catch keeps only its
                // error code; a failed call is reported, leaves pFRPs null and nothing is added.
                Cursor.Current = Cursors.Default;
                if (err != 0)
                {
                    MessageBox.Show(SMEErrorHandler.FormatError((uint)err, StringTable.GetString("SMEUICOMMON_ANERROROCCURRE_50")),
                        StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show(StringTable.GetString("SMEUICOMMON_INTERNALERRORS_10"),
                    StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Each returned log becomes one entry "time  ---  log name". The entry is stored in
            // dictRPLogInfo and appended to lstRPs. The dictionary keys ignore case, and a
            // repeated key overwrites the earlier value.
            if (pFRPs != null && pFRPs.cLogs > 0)
            {
                if (m_SGRecoveryPoint.dictRPLogInfo == null)
                {
                    m_SGRecoveryPoint.dictRPLogInfo = new
                        Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                }

                string strTimeRange;
                if (pFRPs.rgLogInfo[0] != null && pFRPs.rgLogInfo[0].strLogFile != null && pFRPs.rgLogInfo[0].strCreateTime != null)
                {
                    // The first entry points at the generation before the first log. The name's
                    // three-character prefix and four-character extension are dropped, the rest is
                    // read as hex and decremented, then written back as 5 uppercase hex digits for
                    // names of at most 12 characters, else 8. E000001A.log gives E0000019.
                    int nLen = pFRPs.rgLogInfo[0].strLogFile.Length;
                    strTimeRange = pFRPs.rgLogInfo[0].strLogFile.Substring(3, nLen - 7);
                    UInt64 nLogGenNext = Convert.ToUInt64(strTimeRange, 16);
                    nLogGenNext--;
                    if (nLen <= 12)
                        strTimeRange = String.Format("{0:x5}", nLogGenNext);
                    else
                        strTimeRange = String.Format("{0:x8}", nLogGenNext);
                    strTimeRange = strTimeRange.ToUpper();
                    
                    // overriding the setting with the generation prior to this one
                    string strLogFile = pFRPs.rgLogInfo[0].strLogFile.Substring(0, 3) + strTimeRange;
                    strTimeRange = pFRPs.rgLogInfo[0].strCreateTime + "  ---  " + strLogFile;

                    m_SGRecoveryPoint.dictRPLogInfo[strTimeRange] = strLogFile;
                    lstRPs.Add(strTimeRange);
                }

                for (int i = 1; i < pFRPs.cLogs; i++)
                {
                    if (pFRPs.rgLogInfo[i] != null && pFRPs.rgLogInfo[i].strLogFile != null && pFRPs.rgLogInfo[i].strCreateTime != null &&
                        pFRPs.rgLogInfo[i - 1] != null && pFRPs.rgLogInfo[i - 1].strLogFile != null)
                    {
                        // Each later entry pairs a log's creation time with the previous log's
                        // name. TrimEnd with the characters of ".log" strips any trailing run of
                        // those characters, which removes the extension.
                        strTimeRange = pFRPs.rgLogInfo[i].strCreateTime + "  ---  " + pFRPs.rgLogInfo[i - 1].strLogFile;
                        strTimeRange = strTimeRange.TrimEnd(".log".ToCharArray());
                        m_SGRecoveryPoint.dictRPLogInfo[strTimeRange] = pFRPs.rgLogInfo[i - 1].strLogFile;
                        lstRPs.Add(strTimeRange);
                    }
                }

                if (pFRPs.rgLogInfo[pFRPs.cLogs - 1].strModifiedTime != null)
                {
                    // The last log is also listed under its modification time and its own name,
                    // but only if that time is not after the queried end. It is cached in the
                    // dictionary either way.
                    strTimeRange = pFRPs.rgLogInfo[pFRPs.cLogs - 1].strModifiedTime + "  ---  " + pFRPs.rgLogInfo[pFRPs.cLogs - 1].strLogFile;
                    strTimeRange = strTimeRange.TrimEnd(".log".ToCharArray());
                    m_SGRecoveryPoint.dictRPLogInfo[strTimeRange] = pFRPs.rgLogInfo[pFRPs.cLogs - 1].strLogFile;
                    string strLastTimeCmp = GetTimeStampForCompare(pFRPs.rgLogInfo[pFRPs.cLogs - 1].strModifiedTime);
                    if (strLastTimeCmp.CompareTo(strNewEndTimeCmp) <= 0)
                        lstRPs.Add(strTimeRange);
                }

                // The cached span grows to cover the query: the begin moves down to the query
                // start.
                if (m_SGRecoveryPoint.strBeginTime == null || strNewStartTimeCmp.CompareTo(m_SGRecoveryPoint.strBeginTime) < 0)
                {
                    m_SGRecoveryPoint.strBeginTime = strNewStartTimeCmp;
                }

                // The end moves up to the last log's backup time. A null cached end compares lower
                // than any string, so the first result always sets it.
                string strBackupTimeCmp = GetTimeStampForCompare(pFRPs.rgLogInfo[pFRPs.cLogs - 1].strBackupTime);
                if (strBackupTimeCmp.CompareTo(m_SGRecoveryPoint.strEndTime) > 0)
                {
                    m_SGRecoveryPoint.strEndTime = strBackupTimeCmp;
                }
            }
        }

        private void AddCachedRecoveryPointToList(List<string> lstRPs, string strStartTimeCmp, string strEndTimeCmp)
        {
            // Needs a current cache entry that has a dictionary; otherwise nothing is added.
            if (lstRPs == null || strStartTimeCmp == null || strEndTimeCmp == null || m_SGRecoveryPoint == null || m_SGRecoveryPoint.dictRPLogInfo == null)
            {
                return;
            }

            // copy cached recovery point info which are in specified range into lstRPs
            foreach (KeyValuePair<string, string> pair in m_SGRecoveryPoint.dictRPLogInfo)
            {
                string strTime = pair.Key;
                // Only the leading 19 timestamp characters of a key are compared.
                if (strTime.Length > 19)
                {
                    // strTime is formatted as: June-12-2007_10:18:20   --- E000003a.log, we only care about June-12-2007_10:18:20
                    strTime = strTime.Substring(0, 19);
                }
                string strTimeCmp = GetTimeStampForCompare(strTime);
                // Both bounds are inclusive. Keys are appended in dictionary order, so the caller
                // must sort them if it needs time order.
                if ((strTimeCmp.CompareTo(strStartTimeCmp) >= 0 && strTimeCmp.CompareTo(strEndTimeCmp) <= 0))
                {
                    lstRPs.Add(pair.Key);
                }
            }
        }

        //duplicate code from CSMERemoteEnumerationAgent.cpp

        public static string RemoteRetentionType(EnumRemoteRetentionType type)
        {
            // Maps the enum to its localized label. Any other value gives an empty string.
            string ret = String.Empty;
            if (type == EnumRemoteRetentionType.RemoteRetentDaily)
            {
                ret = StringTable.GetString("SMEUICOMMON_DAILY_30");                
            }
            else if (type == EnumRemoteRetentionType.RemoteRetentHourly)
            {
                ret = StringTable.GetString("SMEUICOMMON_HOURLY_31");                
            }
            else if (type == EnumRemoteRetentionType.RemoteRetentMonthly) 
            {
                ret = StringTable.GetString("SMEUICOMMON_MONTHLY_32");                
            }
            else if (type == EnumRemoteRetentionType.RemoteRetentUnlimited)
            {
                ret = StringTable.GetString("SMEUICOMMON_UNLIMITED_33");                
            }
            else if (type == EnumRemoteRetentionType.RemoteRetentWeekly)
            {
                ret = StringTable.GetString("SMEUICOMMON_WEEKLY_34");                
            }
            return ret;
        }

        public static List<string> RemoteRetentionTypes() 
        {
            List<string> types = new List<string>();
            // The five labels, in daily, hourly, monthly, unlimited and weekly order.
            // IsValidRemoteRetention and RemoteRetentionType(string) compare against the same five
            // keys.
            types.AddRange(new string[] 
                { 
                  StringTable.GetString("SMEUICOMMON_DAILY_30"), 
                  StringTable.GetString("SMEUICOMMON_HOURLY_31"), 
                  StringTable.GetString("SMEUICOMMON_MONTHLY_35"), 
                  StringTable.GetString("SMEUICOMMON_UNLIMITED_33"), 
                  StringTable.GetString("SMEUICOMMON_WEEKLY_34")
                });

            return types; 
        }

        public static bool IsValidRemoteRetention(string type) 
        {
            // type must not be null, because it is lowercased first. The comparison against the
            // five labels ignores case.
            type = type.ToLower();

            ///Addition of those to the below set of "valid" scenario strings needs to be done here as well
            string strDaily = StringTable.GetString("SMEUICOMMON_DAILY_30").ToLower();
            string strHourly = StringTable.GetString("SMEUICOMMON_HOURLY_31").ToLower();
            string strMonthly = StringTable.GetString("SMEUICOMMON_MONTHLY_35").ToLower();
            string strUnlimited = StringTable.GetString("SMEUICOMMON_UNLIMITED_33").ToLower();
            string strWeekly = StringTable.GetString("SMEUICOMMON_WEEKLY_34").ToLower();

            if (type != strDaily && type != strHourly && type != strMonthly &&
                type != strUnlimited && type != strWeekly) 
            {
                return false;
            }
            return true;
        }

        public static EnumRemoteRetentionType RemoteRetentionType(string type) 
        {
            // Daily is the result for null, empty and unmatched text alike, so an unknown label
            // never fails.
            EnumRemoteRetentionType RetType = EnumRemoteRetentionType.RemoteRetentDaily;

            if(string.IsNullOrEmpty(type))
            {
                return RetType;
            }

            if (StringTable.GetString("SMEUICOMMON_DAILY_30").ToLower() == type.ToLower())
            {
                RetType = EnumRemoteRetentionType.RemoteRetentDaily;
            }
            else if (StringTable.GetString("SMEUICOMMON_HOURLY_31").ToLower() == type.ToLower()) 
            {
                RetType = EnumRemoteRetentionType.RemoteRetentHourly;
            }
            else if (StringTable.GetString("SMEUICOMMON_MONTHLY_35").ToLower() == type.ToLower()) 
            {
                RetType = EnumRemoteRetentionType.RemoteRetentMonthly;
            }
            else if (StringTable.GetString("SMEUICOMMON_UNLIMITED_33").ToLower() == type.ToLower()) 
            {
                RetType = EnumRemoteRetentionType.RemoteRetentUnlimited;
            } 
            else if (StringTable.GetString("SMEUICOMMON_WEEKLY_34").ToLower() == type.ToLower()) 
            {
                RetType = EnumRemoteRetentionType.RemoteRetentWeekly;
            }

            return RetType;
        }
    }
}
