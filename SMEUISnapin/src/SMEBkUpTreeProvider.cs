/*
 * Builds the backup tree for one server. GetRootData gets the server's storage data, either from
 * the tree filter's cached copy or from the agent's exchangeAdmin service, and keeps it in
 * m_exInfo and m_listLUN. It then turns that data into a root SMNode with one child per shown
 * storage group and one grandchild per database. Each node carries a string-to-string details
 * dictionary built by GetRootListData, GetSGListData or GetDBListData, and all three read
 * m_exInfo, so they only work after GetRootData has assigned it. GetShowDiskType and
 * GetNonDupSGDisksListString derive a group's node type and disk label, and the status helpers
 * turn protection fields into display text. Failures are logged or shown in message boxes, and the
 * caller receives null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SMEUICommon;
using SMUIBaseLib;
using System.ServiceModel;
using GaldaLor.SnapManager.SMEServices;

namespace SMEUISnapin
{
    /*
     * SMEBkUpTreeProvider
     */
    public class SMEBkUpTreeProvider : ISMTreeProvider
    {
        /// <summary>
        /// Holds the server info from the last successful GetRootData. The list-data helpers index
        /// straight into its rgSG arrays, so it must be set before any of them runs.
        /// </summary>
        public SmeExchangeInfo m_exInfo = null;
        /// <summary>
        /// Server name passed to GetExchangeInfo and used in log and error texts. Only the
        /// two-argument constructor sets it, so with the one-argument constructor it stays null.
        /// </summary>
        public string m_strServer;

        /// <summary>
        /// m_nBackUpGroups and m_GrpBackup are replaced on each successful GetRootData by the out
        /// parameters of m_svrSME.GetAllBackupGroups. The initial empty list only serves until
        /// then.
        /// </summary>
        public int m_nBackUpGroups;
        public List<List<int>> m_GrpBackup = new List<List<int>>();
        public SMEAgent m_svrSME = null;
        /// <summary>
        /// Can supply cached server info in place of a service call, decides which storage groups
        /// become nodes, and holds flags that change how node names are written. GetRootData resets
        /// those flags after every fresh fetch.
        /// </summary>
        public SMEBackupTreeFilter m_treeFilter = new SMEBackupTreeFilter();
        /// <summary>
        /// LUN list that arrives together with m_exInfo, from the same service call or from the
        /// filter.
        /// </summary>
        public SmeLunList m_listLUN;
        /// <summary>
        /// Rebuilt by each GetRootData with one flag per rgSG position. A flag is true when the
        /// group passed the filter and its type is neither SNAPSG nor LOCALSG, and false otherwise.
        /// </summary>
        public bool[] m_includedTreeSG = null;
        /// <summary>
        /// Returned unchanged by GetListView. It is null when the one-argument constructor was
        /// used.
        /// </summary>
        protected ISMList m_listView = null;

        /// <summary>
        /// The three levels returned by GetProtectionStatusLevel. These literals are shown as they
        /// are, not looked up in the string table.
        /// </summary>
        private string statusNormal = "Normal";     //SV-270
        private string statusWarning = "Warning";
        private string statusError = "Error";


        /// <summary>
        /// Keeps only the agent, so m_strServer and m_listView stay null after this constructor.
        /// </summary>
        public SMEBkUpTreeProvider(SMEAgent exAgent)
        {
            m_svrSME = exAgent;
        }
        /*
         * Initialize
         */
        public bool Initialize(object objInit)
        {
            // Ignores objInit and reports success. All real setup happens in the constructors and
            // in GetRootData.
            return true;
        }
        /*
         * SMEBkUpTreeProvider
         */
        public SMEBkUpTreeProvider(ISMList lstView, SMEAgent svrAgent)
        {
            // svrAgent must not be null, because its m_strServer is read two lines later.
            m_svrSME = svrAgent;
            m_listView = lstView;
            m_strServer = svrAgent.m_strServer;
        }
        /*
         * GetTreeMetadata
         */
        public SMTreeMetadata GetTreeMetadata()
        {
            // The metadata comes from the static SMEUIMetaData. A failure is shown to the user in
            // an error box rather than thrown, and null is returned.
            try
            {
                return SMEUIMetaData.GetBkUpMetadata();
            }
            catch (Exception exc)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTORETRIEV_1658") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_28") + exc.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }

        /*
         * GetRootData
         */
        public SMNode GetRootData()
        {
            try
            {
                // Without an agent there is no service to ask, so the failure is only logged and
                // no dialog appears.
                if (m_svrSME == null)
                {
                    SMEUICommon.Logger.Write(SMEStrings.StringTable.GetString("SMEUISNAPIN_THESMESERVERAGE_1660") + m_strServer, SMEStrings.StringTable.GetString("SMEUISNAPIN_CRITICAL_256"));
                    return null;
                }

                SmeExchangeInfo exInfo = null;
                SmeLunList lunlist = null;
                // hrRet stays 0 when no service call is made, and strError stays empty unless the
                // service fills it. Both feed the error branch below.
                UInt32 hrRet = 0;
                String strError = "";
                try
                {
                    bool isSameTreeProperties = false;

                    // When the filter reports unchanged tree properties, exInfo and lunlist are
                    // whatever it leaves in the ref arguments, and the service call is skipped.
                    if (m_treeFilter != null)
                    {
                        isSameTreeProperties = m_treeFilter.GetExchangeInfoWithFilter(ref exInfo, ref lunlist);
                    }

                    if (isSameTreeProperties == false)
                    {
                        // On a fresh fetch the proxy is validated first. GetExchangeInfo then
                        // fills exInfo, lunlist and strError through out parameters and returns
                        // its status code in hrRet.
                        m_svrSME.ValidateSmeProxy();

                        hrRet = m_svrSME.ServiceProvider.exchangeAdmin.GetExchangeInfo(m_strServer,
                                                                                        out exInfo,
                                                                                        false,
                                                                                        out lunlist,
                                                                                        false,
                                                                                        out strError);
                        // Resets the filter's active-only, passive-only, activation-preference and
                        // target-server settings to their defaults. The node-naming test below
                        // reads these same fields, so on this path bDAG groups with a known host
                        // get the host in their name.
                        if (m_treeFilter != null)
                        {
                            m_treeFilter.bActiveDBOnly = false;
                            m_treeFilter.bPassiveDBOnly = false;
                            m_treeFilter.nBackOnActivationPreference = 0;
                            m_treeFilter.strBackupTargetServer = String.Empty;
                        }

                    }
                }
                catch (System.ServiceModel.ProtocolException pEx)
                {
                    // Each exception raised while fetching becomes an hrRet code instead of being
                    // rethrown, so the check below handles every failure the same way. Codes are
                    // mapped by Marshal.GetHRForException unless the service supplied its own.
                    hrRet = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(pEx);
                }
                catch (System.ServiceModel.FaultException<SmException> exSM)
                {
                    // A FaultException<SmException> carries the service's own ErrorCode. This
                    // catch has to stand before the plain FaultException catch, which would
                    // otherwise take these exceptions.
                    hrRet = (uint)exSM.Detail.ErrorCode;
                }
                catch (FaultException fex)
                {
                    hrRet = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(fex);
                }
                catch (System.Exception ex)
                {
                    hrRet = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(ex);
                }

                // A null exInfo counts as a failure even when hrRet reports none. Text from the
                // service in strError takes precedence: strError "volume offline" gives the
                // message "\nvolume offline". Only an empty strError lets FormatError build the
                // text from hrRet and the server name.
                if (null == exInfo || SMEHResults.FAILED(hrRet))
                {
                    SMEUICommon.Logger.Write(SMEStrings.StringTable.GetString("SMEUISNAPIN_GETEXCHANGEINFO_1661") + m_strServer, SMEStrings.StringTable.GetString("SMEUISNAPIN_CRITICAL_256"));
                    String strMessage = "";
                    if (strError != "")
                    {
                        strMessage = strMessage + "\n" + strError;
                    }
                    else
                    {
                        strMessage = SMEErrorHandler.FormatError(hrRet, SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOGETEXC_259") + m_strServer);
                    }
                    MessageBox.Show(strMessage, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
                // The cached state is replaced only here, after a successful fetch. A failed call
                // returns earlier and leaves the previous m_exInfo and m_listLUN in place.
                m_exInfo = exInfo;
                m_listLUN = lunlist;

                /* update for tree Filter */
                m_treeFilter.SetExchangeInfoForFilter(exInfo, lunlist);

                // Get the groups that can be backed up
                m_svrSME.GetAllBackupGroups(m_exInfo, out m_nBackUpGroups, out m_GrpBackup, false);

                // Root Node
                Dictionary<string, string> lstDetails = null;

                // By this point the filter holds the new info for its next comparison and the
                // backup groups are refreshed. The root is named by ExchangeServerNameEx, and
                // GetRootListData can run now because m_exInfo was just assigned.
                SMNode rootNode = new SMNode();
                rootNode.m_strNodeName = m_svrSME.ExchangeServerNameEx();
                rootNode.m_strType = SMEKeyStrings.ROOT;
                GetRootListData(out lstDetails);
                rootNode.m_lstList = lstDetails;

                // Each node keeps its source object under "DATA" and its position under "INDEX".
                // The root holds the whole exInfo with index 0.
                rootNode.m_Data.Add("DATA", exInfo);
                rootNode.m_Data.Add("INDEX", 0);

                rootNode.m_strType = SMEKeyStrings.ROOT;

                #region node creation
                // Sized from cSG so every rgSG position gets a flag. The loop assumes rgSG holds
                // at least cSG entries.
                m_includedTreeSG = new bool[exInfo.cSG];
                // SG Nodes
                for (int cntrSG = 0; cntrSG < exInfo.cSG; cntrSG++)
                {
                    // add to tree only if conditions are met.
                    m_includedTreeSG[cntrSG] = true;
                    // Groups rejected by the filter get no node and a false flag. "INDEX" on later
                    // nodes keeps the rgSG position: if group 0 is skipped, the first child node
                    // has INDEX 1.
                    if (m_treeFilter.IsIncluded(exInfo.rgSG[cntrSG]) == false)
                    {
                        m_includedTreeSG[cntrSG] = false;
                        continue;
                    }
                    Dictionary<string, string> lstSGDetails = null;
                    SMNode sgNode = new SMNode();

                    string disk = null;
                    int maskIndex = 0;
                    // Supplies the node type and the disk label that goes in parentheses in the
                    // node name.
                    GetShowDiskType(exInfo.rgSG[cntrSG], out maskIndex, out disk, out sgNode.m_strType);
                    // Groups typed SNAPSG or LOCALSG still get a node, but their flag in
                    // m_includedTreeSG is cleared.
                    if (sgNode.m_strType == SMEKeyStrings.SNAPSG || sgNode.m_strType == SMEKeyStrings.LOCALSG)
                    {
                        m_includedTreeSG[cntrSG] = false;
                    }


                    // The host is added only for bDAG info with a known host and a filter left at
                    // its defaults: not active-only, no positive activation preference, no target
                    // server. Example: group "SG1", host "NODE2" and disk "LUN E:, [L:]" give
                    // "SG1\NODE2(LUN E:, [L:])"; otherwise the name is "SG1(LUN E:, [L:])".
                    if (exInfo.bDAG
                        && !String.IsNullOrEmpty(exInfo.rgSG[cntrSG].strExchHost)
                        && !m_treeFilter.bActiveDBOnly
                        && m_treeFilter.nBackOnActivationPreference <= 0
                        && String.IsNullOrEmpty(m_treeFilter.strBackupTargetServer))
                    {
                        sgNode.m_strNodeName = exInfo.rgSG[cntrSG].strSGName + "\\" + exInfo.rgSG[cntrSG].strExchHost + "(" + disk + ")";
                    }
                    else
                    {
                        sgNode.m_strNodeName = exInfo.rgSG[cntrSG].strSGName + "(" + disk + ")";
                    }

                    // The details are looked up by rgSG position, which is also the value stored
                    // as "INDEX", not the child's position in the tree.
                    GetSGListData(cntrSG, out lstSGDetails);
                    sgNode.m_lstList = lstSGDetails;

                    sgNode.m_Data.Add("DATA", exInfo.rgSG[cntrSG]);
                    sgNode.m_Data.Add("INDEX", cntrSG);

                    // DB Nodes
                    for (int cntrDB = 0; cntrDB < exInfo.rgSG[cntrSG].cDatabase; cntrDB++)
                    {
                        // One child per database up to cDatabase. Each is named by its display
                        // name, typed DBSTORE, and stores its position within its group as
                        // "INDEX".
                        Dictionary<string, string> lstDBDetails = null;
                        SMNode dbNode = new SMNode();
                        dbNode.m_strNodeName = exInfo.rgSG[cntrSG].rgDatabase[cntrDB].strDatabaseDisplayName;
                        GetDBListData(cntrSG, cntrDB, out lstDBDetails);
                        dbNode.m_lstList = lstDBDetails;

                        dbNode.m_Data.Add("DATA", exInfo.rgSG[cntrSG].rgDatabase[cntrDB]);
                        dbNode.m_Data.Add("INDEX", cntrDB);


                        dbNode.m_strType = SMEKeyStrings.DBSTORE;

                        sgNode.m_lstChildren.Add(dbNode);
                    }
                    // The group node is attached only after all its database children are added.
                    rootNode.m_lstChildren.Add(sgNode);
                }

                #endregion

                return rootNode;
            }
            catch (CommunicationException e)
            {
                //SV-281 handle communication exception 
                if (SMESnapIn.bShutdown == false)
                {
                    // Fetch errors were already turned into hrRet above, so these outer handlers
                    // catch failures from the later steps: GetAllBackupGroups, the filter update,
                    // the list helpers and node building. Dialogs are suppressed while
                    // SMESnapIn.bShutdown is set, and null is returned either way.
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_THECONNECTIONWI_1659"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception exc)
            {
                if (SMESnapIn.bShutdown == false)
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRE_260") + m_strServer + SMEStrings.StringTable.GetString("SMEUISNAPIN_NERRORDETAILS_1555") + exc.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return null;
        }

        /*
         * GetRootListData
         */
        private void GetRootListData(out Dictionary<string, string> lstDetails)
        {
            // The dictionary is created before the try, so the caller always receives a non-null
            // one. Any exception stops the filling quietly and keeps the rows added so far.
            lstDetails = new Dictionary<string, string>();
            try
            {
                // The verification computer row appears only when SMSTR.Valid accepts
                // m_svrSME.m_VerData.m_strEseComputer.
                if (SMSTR.Valid(m_svrSME.m_VerData.m_strEseComputer))
                {
                    lstDetails.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_VERIFICATIONSE_261"), m_svrSME.m_VerData.m_strEseComputer);
                }

                //Property sheet format change
                string strIndent = "     ";

                // When IsDataSetPossible is false, the whole dataset block is replaced by one row:
                // the dataset-configured key with the no string.
                if (m_exInfo.IsDataSetPossible())
                {
                    //SnapVault based protection
                    if (!String.IsNullOrEmpty(m_exInfo.strSrvrDataSet))
                    {
                        // A missing dataset name or description is shown with the not-available
                        // string rather than left out.
                        lstDetails.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_DATASETNAME_1438"), m_exInfo.strSrvrDataSet);
                    }
                    else
                    {
                        lstDetails.Add(strIndent + SMEStrings.StringTable.GetString("SMEUISNAPIN_DATASETNAME_1438"), SMEStrings.StringTable.GetString("SMEUISNAPIN_DATANOTAVAILAB_4037"));
                    }

                    if (!String.IsNullOrEmpty(m_exInfo.strDataSetDescription))
                    {
                        lstDetails.Add(strIndent + SMEStrings.StringTable.GetString("SMEUISNAPIN_DATASETDESC_4033"), m_exInfo.strDataSetDescription);
                    }
                    else
                    {
                        lstDetails.Add(strIndent + SMEStrings.StringTable.GetString("SMEUISNAPIN_DATASETDESC_4033"), SMEStrings.StringTable.GetString("SMEUISNAPIN_DATANOTAVAILAB_4037"));
                    }

                    // protection strings are per SnapVault collection... which is per SG, but previous protection policy based protection
                    // only filled the first SG...  We'll now fill the first SG that has a configured name as displayed in 
                    // protection policy item.
                    String sgNum = "";
                    // sgNum collects the names of every group that has a dataset, joined by ", ".
                    // Policy rows come only from the first such group, because
                    // bDataProtectionStatus is set after it and Dictionary.Add would throw on a
                    // repeated policy key. Example: groups A (dataset), B (none) and C (dataset)
                    // give members "A, C" and A's policy.
                    Boolean bDataProtectionStatus = false;
                    for (int cntrSG = 0; cntrSG < m_exInfo.cSG; cntrSG++)
                    {
                        if (!String.IsNullOrEmpty(m_exInfo.rgSG[cntrSG].strDataSet))
                        {
                            // The separator is added only when sgNum is non-empty. A first dataset
                            // group without a name adds nothing, while a later one adds just the
                            // separator.
                            if (!String.IsNullOrEmpty(sgNum))
                            {
                                sgNum += ", ";
                            }
                            if (!String.IsNullOrEmpty(m_exInfo.rgSG[cntrSG].strSGName))
                            {
                                sgNum += m_exInfo.rgSG[cntrSG].strSGName;
                            }
                            if (bDataProtectionStatus == false) // SV-193
                            {
                                if (!String.IsNullOrEmpty(m_exInfo.rgSG[cntrSG].strDataSetPolicy)
                                    && !bDataProtectionStatus)
                                {
                                    // Both branches show the policy name. An unsupported policy
                                    // adds one more row holding the unsupported-policy message.
                                    if (m_exInfo.bSupportedProtectionPolicy)   //SV 104
                                    {
                                        lstDetails.Add(strIndent + SMEStrings.StringTable.GetString("SMEUISNAPIN_DSPOLICYNAME_4007"), m_exInfo.rgSG[cntrSG].strDataSetPolicy);
                                    }
                                    else
                                    {
                                        lstDetails.Add(strIndent + SMEStrings.StringTable.GetString("SMEUISNAPIN_DSPOLICYNAME_4007"), m_exInfo.rgSG[cntrSG].strDataSetPolicy);
                                        lstDetails.Add(strIndent + SMEStrings.StringTable.GetString("SMEUISNAPIN_UNSUPPORTEDPOLICYERROR_4057"), SMEStrings.StringTable.GetString("SMEUISNAPIN_UNSUPPORTEDPOLICY_4058"));
                                    }
                                }
                                else
                                {
                                    // A first dataset group without a policy shows not available
                                    // and still stops later groups from adding policy rows.
                                    lstDetails.Add(strIndent + SMEStrings.StringTable.GetString("SMEUISNAPIN_DSPOLICYNAME_4007"), SMEStrings.StringTable.GetString("SMEUISNAPIN_DATANOTAVAILAB_4037"));
                                }
                                bDataProtectionStatus = true;
                            }
                        }
                    }

                    // The status rows appear only when at least one group has a dataset. The
                    // overall level comes from GetProtectionStatusLevel, and the two detail rows,
                    // indented twice, come from the string helpers.
                    if (!String.IsNullOrEmpty(sgNum))
                    {
                        lstDetails.Add(strIndent + SMEStrings.StringTable.GetString("SMEUISNAPIN_DATASETMEMBERS_4027"), sgNum);
                        lstDetails.Add(strIndent + SMEStrings.StringTable.GetString("SMEUISNAPIN_OVERALLSTATUS_4029"), GetProtectionStatusLevel(m_exInfo.strProtectionStatus, m_exInfo.bConformanceStatus, m_exInfo.bIsProtected)); //SV-270							   
                        lstDetails.Add(strIndent + strIndent + SMEStrings.StringTable.GetString("SMEUISNAPIN_PROTECTIONSTATUS_4032"), GetProtectionStatusString(m_exInfo.strProtectionStatus));
                        lstDetails.Add(strIndent + strIndent + SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFORMANTSTATUS_4031"), GetConformantStatusString(m_exInfo.bConformanceStatus));
                    }
                    else
                    {
                        lstDetails.Add(strIndent + SMEStrings.StringTable.GetString("SMEUISNAPIN_DATASETMEMBERS_4027"), SMEStrings.StringTable.GetString("SMEUISNAPIN_NONE_4028"));
                    }
                }
                else
                {
                    lstDetails.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_DATASETCONFIGU_1437"), SMEStrings.StringTable.GetString("SMEUISNAPIN_NO_3093"));
                }

                // Adds one row per named group, numbered by its rgSG position plus one through the
                // string-table format. Unnamed groups leave gaps: names A, empty and C give rows 1
                // and 3.
                for (int cntrSG = 0; cntrSG < m_exInfo.cSG; cntrSG++)
                {
                    String strSGTemp = String.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_STORAGEGROUP0_262"), cntrSG + 1);
                    if (!String.IsNullOrEmpty(m_exInfo.rgSG[cntrSG].strSGName))
                    {
                        lstDetails.Add(strSGTemp, m_exInfo.rgSG[cntrSG].strSGName);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /*
         * GetSGListData
         */
        private void GetSGListData(int nSG, out Dictionary<string, string> lstDetails)
        {
            // There is no try/catch here, so any exception propagates to GetRootData's outer
            // handler and no tree is returned.
            lstDetails = new Dictionary<string, string>();
            lstDetails.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_NAME_3169"), m_exInfo.rgSG[nSG].strSGName);
            // Adds two rows per volume, numbered from 1, read from volumeInfos[cntrLUN], so
            // volumeInfos needs at least cVolume entries. A null or empty filer or volume name
            // shows the n/a string.
            for (int cntrLUN = 0; cntrLUN < m_exInfo.rgSG[nSG].cVolume; cntrLUN++)
            {
                String strFileTemp = String.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LUNSTORAGESYST_263"), cntrLUN + 1);
                String strFileValue = ((m_exInfo.rgSG[nSG].volumeInfos[cntrLUN].strFiler != null) && (m_exInfo.rgSG[nSG].volumeInfos[cntrLUN].strFiler != String.Empty)) ? m_exInfo.rgSG[nSG].volumeInfos[cntrLUN].strFiler : SMEStrings.StringTable.GetString("SMEUISNAPIN_NA_1983");
                lstDetails.Add(strFileTemp, strFileValue);

                String strVolTemp = String.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LUNVOLUME0_264"), cntrLUN + 1);
                String strVolValue = ((m_exInfo.rgSG[nSG].volumeInfos[cntrLUN].strVolName != null) && (m_exInfo.rgSG[nSG].volumeInfos[cntrLUN].strVolName != String.Empty)) ? m_exInfo.rgSG[nSG].volumeInfos[cntrLUN].strVolName : SMEStrings.StringTable.GetString("SMEUISNAPIN_NA_1983");
                lstDetails.Add(strVolTemp, strVolValue);
            }
            String strSMInfo = String.Empty;
            // Values of eSnapMirror other than On, Off and Partial leave this row with an empty
            // string.
            if (m_exInfo.rgSG[nSG].eSnapMirror == EnumSnapMirrorStatus.SnapMirrorOn)
            {
                strSMInfo = SMEStrings.StringTable.GetString("SMEUISNAPIN_YES_3094");
            }
            else if (m_exInfo.rgSG[nSG].eSnapMirror == EnumSnapMirrorStatus.SnapMirrorOff)
            {
                strSMInfo = SMEStrings.StringTable.GetString("SMEUISNAPIN_NO_3093");
            }
            else if (m_exInfo.rgSG[nSG].eSnapMirror == EnumSnapMirrorStatus.SnapMirrorPartial)
            {
                strSMInfo = SMEStrings.StringTable.GetString("SMEUISNAPIN_PARTIAL_3170");
            }

            lstDetails.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_SNAPMIRRORCONF_1436"), strSMInfo);
            // The log, system and snapinfo paths are added as they come, including null values,
            // which Dictionary accepts.
            lstDetails.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_LOGPATH_271"), m_exInfo.rgSG[nSG].strLOG);
            lstDetails.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_SYSTEMPATH_272"), m_exInfo.rgSG[nSG].strSGSysPath);
            lstDetails.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_SNAPINFODIRECT_1439"), m_exInfo.rgSG[nSG].strSGSnapInfo);

            //Property sheet format change
            if (m_exInfo.rgSG[nSG].bDataSetEnabled)
            {
                String strIndent = "     ";
                lstDetails.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_DATASETCONFIGU_1437"), SMEStrings.StringTable.GetString("SMEUISNAPIN_YES_3094")); //Keep showing Dataset configured status
                if (!String.IsNullOrEmpty(m_exInfo.strSrvrDataSet))
                {
                    lstDetails.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_DATASETNAME_1438"), m_exInfo.strSrvrDataSet);
                }
                if (!String.IsNullOrEmpty(m_exInfo.rgSG[nSG].strDataSetPolicy))
                {
                    lstDetails.Add(strIndent + SMEStrings.StringTable.GetString("SMEUISNAPIN_DSPOLICYNAME_4007"), m_exInfo.rgSG[nSG].strDataSetPolicy);
                    if (!m_exInfo.bSupportedProtectionPolicy)   //SV 104,105
                    {
                        lstDetails.Add(strIndent + SMEStrings.StringTable.GetString("SMEUISNAPIN_UNSUPPORTEDPOLICYERROR_4057"), SMEStrings.StringTable.GetString("SMEUISNAPIN_UNSUPPORTEDPOLICY_4058"));
                    }
                }
                if (m_exInfo.bSupportedProtectionPolicy)   //SV 104,105
                {
                    lstDetails.Add(strIndent + SMEStrings.StringTable.GetString("SMEUISNAPIN_OVERALLSTATUS_4029"), GetProtectionStatusLevel(m_exInfo.strProtectionStatus, m_exInfo.bConformanceStatus, m_exInfo.bIsProtected)); //SV-270							   
                    lstDetails.Add(strIndent + strIndent + SMEStrings.StringTable.GetString("SMEUISNAPIN_PROTECTIONSTATUS_4032"), GetProtectionStatusString(m_exInfo.strProtectionStatus));
                    lstDetails.Add(strIndent + strIndent + SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFORMANTSTATUS_4031"), GetConformantStatusString(m_exInfo.bConformanceStatus));
                }
            }
            else
            {
                lstDetails.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_DATASETCONFIGU_1437"), SMEStrings.StringTable.GetString("SMEUISNAPIN_NO_3093"));
            }

            //SME-9176
            if (m_exInfo.bDAG && !String.IsNullOrEmpty(m_exInfo.rgSG[nSG].strExchHost))
            {
                foreach (SmeExchHost exHostItem in m_exInfo.rgSG[nSG].rgHost)
                {
                    if (String.Compare(exHostItem.wszServer, m_exInfo.rgSG[nSG].strExchHost, true) == 0)
                    {
                        if (exHostItem.bActive)
                            lstDetails.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_DATABASECOPY_4077"), SMEStrings.StringTable.GetString("SMEUISNAPIN_ACTIVEDATABASE_4074"));
                        else
                            lstDetails.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_DATABASECOPY_4077"), SMEStrings.StringTable.GetString("SMEUISNAPIN_PASSIVECOPYDATA_4075"));
                        if( exHostItem.nExchPreferenceNum > 0 )
                        {
                            lstDetails.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_ACTIVATIONORDER_4076"), exHostItem.nExchPreferenceNum.ToString());
                        }
                    }
                }
            }
        }

        /*
         * GetDBListData
         */
        private void GetDBListData(int nSG, int nDB, out Dictionary<string, string> lstDetails)
        {
            lstDetails = new Dictionary<string, string>();
            // Name and EDB path are always added. The STM path row is added only when
            // m_svrSME.m_Data.lSpecVersion is below EXCHANGE_VERSION_2007.
            lstDetails.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_NAME_273"), m_exInfo.rgSG[nSG].rgDatabase[nDB].strDatabaseDisplayName);
            lstDetails.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_EDBFILEPATH_274"), m_exInfo.rgSG[nSG].rgDatabase[nDB].strEDB);
            if (m_svrSME.m_Data.lSpecVersion >= SMEKeyStrings.EXCHANGE_VERSION_2007)
            {
                return;
            }
            lstDetails.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_STMFILEPATH_275"), m_exInfo.rgSG[nSG].rgDatabase[nDB].strSTM);
        }

        /*
         * GetListView
         */
        public ISMList GetListView()
        {
            // Returns the view supplied to the constructor, which may be null.
            return m_listView;
        }
        /*
         * GetStateImageList
         */
        public ImageList GetStateImageList()
        {
            // Each call creates a new ImageList that the caller owns. AddStrip cuts the embedded
            // bitmap into images of the list's ImageSize, 16×16 by default, and pure green pixels
            // become transparent. The strip width must be a multiple of the image width, or
            // AddStrip throws.
            ImageList IL = new ImageList();
            Color colorTransparent = Color.FromArgb(0, 255, 0);
            Bitmap bitmapTemp = new Bitmap(typeof(SMESnapIn).Assembly.GetManifestResourceStream("SMEUISnapin.SMTreeState.bmp"));
            IL.TransparentColor = colorTransparent;
            IL.Images.AddStrip(bitmapTemp);
            return IL;
        }
        /*
         * GetImageList
         */
        public ImageList GetImageList()
        {
            // Works like GetStateImageList but loads a different embedded strip. The order of
            // images in that bitmap decides which image each index refers to.
            ImageList IL = new ImageList();
            Color colorTransparent = Color.FromArgb(0, 255, 0);
            Bitmap bitmapTemp = new Bitmap(typeof(SMESnapIn).Assembly.GetManifestResourceStream("SMEUISnapin.SMEImageList.bmp"));
            IL.TransparentColor = colorTransparent;
            IL.Images.AddStrip(bitmapTemp);
            return IL;
        }

        public string GetProtectionStatusString(String strStatus)
        {
            // A null or empty status shows the not-available string. The six known codes map to
            // fixed English text with a case-sensitive compare, so any other code, such as
            // "LAG_ERROR" or "paused", is shown unchanged.
            String strDispStatus = SMEStrings.StringTable.GetString("SMEUISNAPIN_DSSTATUSNOTAVA_4034");
            if (!String.IsNullOrEmpty(strStatus))
            {
                if (strStatus.Equals("lag_error"))
                {
                    strDispStatus = "Lag Error";
                }
                else if (strStatus.Equals("lag_warning"))
                {
                    strDispStatus = "Lag Warning";
                }
                else if (strStatus.Equals("protected"))
                {
                    strDispStatus = "Protected";
                }
                else if (strStatus.Equals("uninitialized"))
                {
                    strDispStatus = "Uninitialized";
                }
                else if (strStatus.Equals("protection_suspended"))
                {
                    strDispStatus = "Protection Suspended";
                }
                else if (strStatus.Equals("protection_failure"))
                {
                    strDispStatus = "Protection Failure";
                }
                else
                {   //special handling
                    strDispStatus = strStatus;
                }
            }
            return strDispStatus;
        }

        public string GetProtectionStatusLevel(String pStatus, Boolean cStatus, Boolean protectedFlag)   //SV-270
        {
            // The checks run in order. Non-conformant and then not protected each return Error at
            // once, and only after both does pStatus matter. Example: with both flags true,
            // "lag_warning" gives Warning and "lag_error" gives Error, while empty, "protected" or
            // any unknown code gives Normal.
            String strStatus = statusNormal;
            if (!cStatus)   //SV-200
            {
                strStatus = statusError;
                return strStatus;
            }
            if (!protectedFlag) //SV-267
            {
                strStatus = statusError;
                return strStatus;
            }
            if (String.IsNullOrEmpty(pStatus))
            {
                return strStatus;
            }
            if (pStatus.Equals("lag_error"))
            {
                strStatus = statusError;
            }
            else if (pStatus.Equals("lag_warning") || pStatus.Equals("uninitialized")
                || pStatus.Equals("protection_suspended") || pStatus.Equals("protection_failure"))
            {
                strStatus = statusWarning;
            }
            else if (pStatus.Equals("protected"))
            {
                strStatus = statusNormal;
            }

            return strStatus;
        }

        public string GetConformantStatusString(Boolean cStatusFlag)
        {
            // The not-available default is always overwritten, so the result is one of the two
            // fixed English strings.
            String strStatus = SMEStrings.StringTable.GetString("SMEUISNAPIN_DSSTATUSNOTAVA_4034");
            if (cStatusFlag)
            {
                strStatus = "Conformant";
            }
            else
            {
                strStatus = "Non Conformant";
            }
            return strStatus;
        }
        // this function gets the disk Strings for a storage group, if included will return log and sys disks also
        public void GetNonDupSGDisksListString(SmeStorageGroupInfo pSG, ref List<String> strList, bool bIncludeLogSys)
        {
            // Appends to the caller's list without clearing it, so entries already there count as
            // duplicates too. A database disk is taken only when nLUN is neither 0 nor -1 and
            // strEDBDisk is non-empty. The duplicate test is an exact, case-sensitive linear scan
            // of the list.
            for (int cntDB = 0; cntDB < pSG.cDatabase; cntDB++)
            {
                if (pSG.rgDatabase[cntDB].nLUN != 0 &&
                    pSG.rgDatabase[cntDB].nLUN != -1 &&
                    pSG.rgDatabase[cntDB].strEDBDisk != null &&
                    pSG.rgDatabase[cntDB].strEDBDisk != String.Empty)
                {
                    bool bDupe = false;
                    for (int cntr1 = 0; cntr1 < strList.Count; cntr1++)
                    {
                        if (pSG.rgDatabase[cntDB].strEDBDisk == strList[cntr1])
                        {
                            bDupe = true;
                            break;
                        }
                    }
                    if (!bDupe)
                    {
                        strList.Add(pSG.rgDatabase[cntDB].strEDBDisk);
                    }
                }
            }
            // log  and sys frequently point to same lun, so eliminate duplicates
            if (bIncludeLogSys &&
                pSG.nLogLUN != -1 &&
                pSG.strLOGDisk != null &&
                pSG.strLOGDisk != String.Empty)
            {
                // The log disk and then the system disk are added only when bIncludeLogSys is set,
                // their LUN number is not -1 and the disk string is non-empty, and each is skipped
                // when already listed. Databases on E: with log and system on L: give [E:, L:].
                bool bDupe = false;
                for (int cntr1 = 0; cntr1 < strList.Count; cntr1++)
                {
                    if (pSG.strLOGDisk == strList[cntr1])
                    {
                        bDupe = true;
                        break;
                    }
                }

                if (!bDupe)
                {
                    strList.Add(pSG.strLOGDisk);
                }
            }

            if (bIncludeLogSys &&
                pSG.nSysLUN != -1 &&
                pSG.strSGSysDisk != null &&
                pSG.strSGSysDisk != String.Empty)
            {
                bool bDupe = false;
                for (int cntr1 = 0; cntr1 < strList.Count; cntr1++)
                {
                    if (pSG.strSGSysDisk == strList[cntr1])
                    {
                        bDupe = true;
                        break;
                    }
                }

                if (!bDupe)
                {
                    strList.Add(pSG.strSGSysDisk);
                }
            }
        }

        /*
         * GetShowDiskType
         */
        public void GetShowDiskType(SmeStorageGroupInfo pSG, out int nMaskIndex, out string strDisk, out string strSGType)
        {
            // The type is the first match among more than one volume (MULSG), local databases
            // (LOCALSG), bad databases (BADSG), and otherwise SG. A set bSnapSG then overrides
            // whichever was chosen.
            strSGType = SMEKeyStrings.SG;
            if (pSG.cVolume > 1)
            {
                strSGType = SMEKeyStrings.MULSG;
            }
            else if (pSG.bLocal_DBs)
            {
                strSGType = SMEKeyStrings.LOCALSG;
            }
            else if (pSG.bBad_DBs)  //SV-21
            {
                strSGType = SMEKeyStrings.BADSG;
            }
            else if (pSG.volumeInfos != null && pSG.volumeInfos.Length > 0)
            {
                strSGType = SMEKeyStrings.SG;
            }

            if (pSG.bSnapSG)
            {
                strSGType = SMEKeyStrings.SNAPSG;
            }
            String strDBDisks = String.Empty;

            // For groups not marked bad, the label starts with a prefix from the first volume's
            // eLunType: NtapVldNfs gives VLD, NtapVdiskFCP gives LUN, and anything else gives
            // VDISK. With no volumeInfos the prefix is empty and the label begins with a space.
            if (!pSG.bBad_DBs)
            {
                if (pSG.volumeInfos != null && pSG.volumeInfos.Length > 0)
                {
                    if (pSG.volumeInfos[0].eLunType == EnumLunType.NtapVldNfs)
                    {
                        strDBDisks = "VLD";
                    }
                    else if (pSG.volumeInfos[0].eLunType == EnumLunType.NtapVdiskFCP)
                    {
                        strDBDisks = "LUN";
                    }
                    else
                    {
                        strDBDisks = "VDISK";
                    }
                }
                //
                //Retrieve a list of all databse Disks
                //
                List<string> strDBDisksList = new List<string>();
                // The deduplicated disks follow the prefix, with the log disk in brackets, and
                // nMaskIndex is 1. An FCP volume with databases on E: and log and system on L:
                // gives "LUN E:, [L:]".
                GetNonDupSGDisksListString(pSG, ref strDBDisksList, true);

                string strDisksSeparated = string.Empty;
                for (int cntr1 = 0; cntr1 < strDBDisksList.Count; cntr1++)
                {
                    string strDiskTemp;
                    if (pSG.strLOGDisk == strDBDisksList[cntr1])
                    {
                        strDiskTemp = "[" + strDBDisksList[cntr1] + "]";
                    }
                    else
                    {
                        strDiskTemp = strDBDisksList[cntr1];
                    }
                    // The entry at index 0 starts the string, and each later entry is appended
                    // after ", ".
                    if (cntr1 <= 0)
                    {
                        strDisksSeparated = strDiskTemp;
                    }
                    else
                    {
                        strDisksSeparated += ", ";
                        strDisksSeparated += strDiskTemp;
                    }
                }

                strDisk = strDBDisks + " " + strDisksSeparated;
                nMaskIndex = 1;
                return;
            }
            // A bad group gets a string-table word, chosen by bSnapSG, followed by its disks
            // without brackets, such as the word then "E:, L:", and nMaskIndex is 4. With no disks
            // the word stands alone.
            if (pSG.bSnapSG)
            {
                strDisk = SMEStrings.StringTable.GetString("SMEUISNAPIN_LUNINSNAPSHOT_276");
            }
            else
            {
                strDisk = SMEStrings.StringTable.GetString("SMEUISNAPIN_INVALID_277");
            }

            List<string> strDBDisksList2 = new List<string>();
            GetNonDupSGDisksListString(pSG, ref strDBDisksList2, true);
            if (strDBDisksList2.Count > 0)
            {
                String strDisksSeparated2 = strDisk + " " + strDBDisksList2[0];
                for (int cntr1 = 1; cntr1 < strDBDisksList2.Count; cntr1++)
                {
                    string strDiskTemp = strDBDisksList2[cntr1];

                    strDisksSeparated2 += ", ";
                    strDisksSeparated2 += strDiskTemp;
                }

                strDisk = strDisksSeparated2;
            }
            nMaskIndex = 4;
        }
    }
}
