/*
 * Builds the restore tree for the snap-in and the property lists shown for its nodes.
 * BuildTreeList calls GetBackupDataFromServer, which stores the snapshot directory info in the
 * shared m_pSnapInfo field. It then either builds every storage group with its snapshots, or, with
 * on-demand expansion on, builds only storage-group nodes that each hold a placeholder child.
 * ExpandOnDemandLoadPlaceHolder later refetches one group's details and fills its subtree through
 * BuildTreeListOfSgBackups. Snapshot nodes carry a SnapTag whose indices GetDetails and
 * ShowExtraDetails use to index back into m_pSnapInfo. GetSnapInfo fetches backup info for one
 * snapshot and fills a detail dictionary through the Show* helpers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.ManagementConsole;
using GaldaLor.SnapManager.SMEServices;
using System.Xml.Serialization;
using System.ServiceModel;
using System.Runtime.InteropServices;
using SMEStrings;
using SMEUICommon;
using SMUIBaseLib;
using Microsoft.Win32;
using System.ServiceModel.Description;

namespace SMEUISnapin
{
    /// <summary>
    /// The fields that choose the data source (bArchive, bDiffServer, m_strArchiveServer,
    /// m_strArchiveSIF, m_strSIFDir, m_bEnableRestoreHist) are only read by the tree-building code
    /// here. They therefore have to be assigned before GetRootData or ExpandOnDemandLoadPlaceHolder
    /// runs.
    /// </summary>
    public class SMERstTreeProvider : SMUIBaseLib.ISMTreeProvider
    {
        /// <summary>
        /// When true, GetBackupDataFromServer fetches from m_strArchiveServer and m_strArchiveSIF,
        /// and the root name gets no server tag. This flag is tested before bDiffServer, so it wins
        /// when both are set.
        /// </summary>
        public bool bArchive = false;
        /// <summary>
        /// Consulted only when bArchive is false. It fetches from m_strArchiveServer using
        /// m_strArchiveSIF, with the same per-group detail options as the local path.
        /// </summary>
        public bool bDiffServer = false;
        public bool m_bCheckBackup = false;
        /// <summary>
        /// Within this class, only EnableUpToMinuteOnly and EnablePointInTimeOnly write this field.
        /// </summary>
        public bool m_bPointToTime = false;
        public bool m_bVSSDismountMsg = false;
        /// <summary>
        /// Holds the result of the last fetch. It is cleared before a base-level fetch and passed
        /// by ref on detail fetches. SnapTag indices point into its rgSGDir and rgSnapShot arrays,
        /// so it must stay the object those tags were built against.
        /// </summary>
        public SmeBackupSnapshotDirInfo m_pSnapInfo = null;
        /// <summary>
        /// These three fields are the out results of GetBackupInfo. GetSnapInfo resets them to null
        /// before each call, so a failed call leaves them null and the Show* helpers skip them.
        /// </summary>
        public SmeStorageGroupInfo m_rgSGInfo = null;
        public SmeBackupLogInfo m_rgLogInfo = null;
        public SmeTruncatedLogInfoSet m_rgTruncateLogInfo = null;
        public string m_strSnapShotName;
        /// <summary>
        /// ShowTruncateLogInfo resets this total to zero on entry and then adds to it for each
        /// truncated-log entry.
        /// </summary>
        public uint m_ulLogToLive = 0;
        /// <summary>
        /// When false, snapshots with neither a local nor a remote copy are skipped while the tree
        /// is built. When true, they become SS_NO nodes with a rebuilt display name.
        /// </summary>
        public bool m_bEnableRestoreHist = false;
        public string m_strSIFDir;
        public bool m_bShow_ArcDlg = false;
        public string m_strParameter;
        public string m_strInfoPath;
        public SmeExchangeInfo m_exInfo = null;
        public string m_strServer;
        /// <summary>
        /// The archive and different-server fetch paths share these two fields.
        /// </summary>
        public string m_strArchiveServer = string.Empty;
        public string m_strArchiveSIF = string.Empty;
        public SMEAgent m_svrSME;
        public ISMList m_listView = null;
        public bool m_bEsefile;
        public string m_strBackupLocationSvr;
        public string m_strTempPath = string.Empty;
        /// <summary>
        /// Defaults to true. The agent constructor replaces it with the client configuration value
        /// for the agent's server, and true is used when no value is set.
        /// </summary>
        public bool _bEnableOnDemandExpand = true;

        #region Static members
        /// <summary>
        /// These labels are resolved from the string table once, when the type is initialized. They
        /// name the placeholder child and the two backup container nodes.
        /// </summary>
        public static string _onDemandPlaceHolderDesc = SMEStrings.StringTable.GetString("SMEUISNAPIN_NOBACKUPENU_4222");
        public static string _local_bkups = SMEStrings.StringTable.GetString("SMEUISNAPIN_LOCALBACKUPS_1120");
        public static string _archived_bkups = SMEStrings.StringTable.GetString("SMEUISNAPIN_ARCHIVEDBACKUP_1121");
        #endregion

        /// <summary>
        /// Leaves m_svrSME null. Methods that call the agent, such as GetBackupDataFromServer and
        /// GetSnapInfo, need the agent constructor or the field assigned first.
        /// </summary>
        public SMERstTreeProvider()
        {
        }

        /// <summary>
        /// Ignores its argument and reports success without changing any state.
        /// </summary>
        public Boolean Initialize(Object objInit)
        {
            return true;
        }
        /// <summary>
        /// Keeps the list view and agent, and copies the agent's server name into m_strServer,
        /// which the local fetch path uses.
        /// </summary>
        public SMERstTreeProvider(SMUIBaseLib.ISMList lstView, SMEAgent exAgent)
        {
            m_svrSME = exAgent;
            m_listView = lstView;
            this.m_strServer = exAgent.m_strServer;

            // read value from registry
            _bEnableOnDemandExpand = SMEUICommon.SMConfig.GetBoolCfgSetting(exAgent.m_strServer,
                SMEUICommon.SMEKeyStrings.CLIENT_ONDEMAND_RESTORETREE, true);
        }

        #region ISMTreeProvider overrides
        /// <summary>
        /// The tree layout metadata is delegated entirely to SMEUIMetaData's restore metadata.
        /// </summary>
        public SMUIBaseLib.SMTreeMetadata GetTreeMetadata()
        {
            return SMEUIMetaData.GetRstMetadata();
        }

        /// <summary>
        /// Returns null when BuildTreeList fails, for example on a failed fetch or empty snapshot
        /// info.
        /// </summary>
        public SMUIBaseLib.SMNode GetRootData()
        {
            SMUIBaseLib.SMNode nodeRoot = null;

            BuildTreeList(out nodeRoot);
            return nodeRoot;
        }

        public ISMList GetListView()
        {
            return m_listView;
        }

        /// <summary>
        /// Loads an embedded bitmap strip and cuts it into images of the list's ImageSize, which is
        /// 16x16 unless changed. Pure green (0,255,0) is treated as transparent.
        /// </summary>
        public ImageList GetStateImageList()
        {
            ImageList ILIcons = new ImageList();
            Color MaskColor = Color.FromArgb(0, 255, 0);
            // The resource name must match the embedded resource exactly.
            // GetManifestResourceStream returns null for an unknown name, and the Bitmap
            // constructor then throws.
            Bitmap bitmapStrip = new Bitmap(typeof(SMESnapIn).Assembly.GetManifestResourceStream("SMEUISnapin.SMTreeState.bmp"));
            ILIcons.TransparentColor = MaskColor;
            ILIcons.Images.AddStrip(bitmapStrip);
            return ILIcons;
        }

        // return imagelist for tree
        public ImageList GetImageList()
        {
            // Uses the same strip-and-mask construction as the state list, but from the tree image
            // resource.
            ImageList ILIcons = new ImageList();
            Color MaskColor = Color.FromArgb(0, 255, 0);
            Bitmap bitmapStrip = new Bitmap(typeof(SMESnapIn).Assembly.GetManifestResourceStream("SMEUISnapin.SMEImageList.bmp"));
            ILIcons.TransparentColor = MaskColor;
            ILIcons.Images.AddStrip(bitmapStrip);
            return ILIcons;
        }
        #endregion

        // if bLoadDetails is false, we load the base level of info. This typically
        // contains the SG and snap info
        public bool GetBackupDataFromServer(bool bLoadDetails, string strSgName)
        {
            // The inner catch-all blocks also take CommunicationException. This outer handler
            // therefore only sees one raised outside the three service calls, such as from
            // ValidateISnapMgr, and turns it into a warning box and false.
            try
            {
                // A base-level fetch drops the old snapshot info first. A detail fetch keeps the
                // current object and hands it to the service by ref on the local and
                // different-server paths.
                if (!bLoadDetails)
                {
                    m_pSnapInfo = null;
                }

                uint hr = HRESULT.S_OK;

                //get the snapinfo and store it in m_pSnapInfo
                if (m_svrSME.ValidateISnapMgr() == false)
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_SNAPMANAGERSER_1442"),
                        StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // There are three sources, tested in this order: archive, different server, then
                // local server. Each branch turns any exception into an HRESULT in hr, so one
                // failure check below serves all three.
                if (this.bArchive)
                {
                    hr = HRESULT.S_OK;
                    try
                    {
                        // The archive call passes a fixed true flag and neither bLoadDetails nor
                        // strSgName. It returns the snapshot info through out, so the previous
                        // object is always replaced.
                        this.m_svrSME.ServiceProvider.restore.GetSnapInfoPathsForRestoreFromArchive(
                            this.m_strArchiveServer, this.m_strArchiveSIF, out this.m_pSnapInfo, true);
                    }
                    catch (ProtocolException pex)
                    {
                        // Catch order matters, because FaultException<SmException> derives from
                        // FaultException and both derive from CommunicationException. The typed
                        // fault supplies its own ErrorCode, and every other exception is mapped
                        // with Marshal.GetHRForException.
                        hr = (uint)Marshal.GetHRForException(pex);
                    }
                    catch (FaultException<SmException> fault)
                    {
                        hr = (uint)fault.Detail.ErrorCode;
                    }
                    catch (FaultException faultException)
                    {
                        hr = (uint)Marshal.GetHRForException(faultException);
                    }
                    catch (Exception ex)
                    {
                        hr = (uint)Marshal.GetHRForException(ex);
                    }
                }
                else if (this.bDiffServer)
                {
                    hr = HRESULT.S_OK;
                    try
                    {
                        // Passes m_strArchiveSIF as the SIF location along with bLoadDetails and
                        // strSgName, so a detail fetch can be limited to one storage group by
                        // name.
                        this.m_svrSME.ServiceProvider.restore.GetSnapInfoPathsForRestore(
                            this.m_strArchiveServer, ref m_pSnapInfo, this.m_strArchiveSIF, false, bLoadDetails,
                            strSgName);
                    }
                    catch (ProtocolException pex)
                    {
                        hr = (uint)Marshal.GetHRForException(pex);
                    }
                    catch (FaultException<SmException> fault)
                    {
                        hr = (uint)fault.Detail.ErrorCode;
                    }
                    catch (FaultException faultException)
                    {
                        hr = (uint)Marshal.GetHRForException(faultException);
                    }
                    catch (Exception ex)
                    {
                        hr = (uint)Marshal.GetHRForException(ex);
                    }
                }
                else
                {
                    // The local path queries this provider's own server with the SIF directory
                    // held in m_strSIFDir.
                    string strServer = this.m_strServer;
                    hr = HRESULT.S_OK;
                    try
                    {
                        this.m_svrSME.ServiceProvider.restore.GetSnapInfoPathsForRestore(
                            strServer, ref this.m_pSnapInfo, this.m_strSIFDir, false, bLoadDetails, strSgName);
                    }
                    catch (ProtocolException pex)
                    {
                        hr = (uint)Marshal.GetHRForException(pex);
                    }
                    catch (FaultException<SmException> fault)
                    {
                        hr = (uint)fault.Detail.ErrorCode;
                    }
                    catch (FaultException faultException)
                    {
                        hr = (uint)Marshal.GetHRForException(faultException);
                    }
                    catch (Exception ex)
                    {
                        hr = (uint)Marshal.GetHRForException(ex);
                    }
                }

                // On failure, the localized prefix is followed by SmeErrors' description of the
                // code cast to int. For example, 0x80004005 becomes -2147467259.
                if (SMEHResults.FAILED(hr))
                {
                    string strMessage = StringTable.GetString("SMEUISNAPIN_FAILEDTOGETSNA_787");
                    strMessage += SmeErrors.GetErrorDescription((int)hr);
                    MessageBox.Show(strMessage,
                        StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (CommunicationException)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_THECONNECTIONWI_1659"),
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// if _bEnableOnDemandExpand is set to true then instead of fetching backups for each SG,
        /// builds SG nodes with placeholder nodes until user explicitly expands the SG node
        /// </summary>
        /// <param name="nodeRoot"></param>
        /// <returns></returns>
        public bool BuildTreeList(out SMUIBaseLib.SMNode nodeRoot)
        {
            nodeRoot = null;

            // With on-demand expansion on, only the base level is fetched here. Per-group snapshot
            // details wait until ExpandOnDemandLoadPlaceHolder asks for one group.
            bool bLoadDetails = true;
            if(_bEnableOnDemandExpand)
            {
                bLoadDetails = false;
            }

            if (false == GetBackupDataFromServer(bLoadDetails, null))
            {
                return false;
            }

            // A fetch can succeed yet leave no snapshot info, and that also yields no root.
            if (null == m_pSnapInfo)
            {
                return false;
            }

            nodeRoot = new SMNode();
            nodeRoot.m_strNodeName = m_pSnapInfo.strServer;
            nodeRoot.m_strType = SMEKeyStrings.ROOT;
            // Only the local-server case appends the agent's server tag to the root name. The
            // archive and different-server trees keep the bare server name.
            if (!this.bArchive &&
                 !this.bDiffServer /*exInfo is valid only for local server. not applicable in diff server sscase*/)
            {
                nodeRoot.m_strNodeName += " " + this.m_svrSME.ExchangeServerTag();
            }
            // Stores m_exInfo, which starts as null and is never assigned in this class, and the
            // snapshot info on the root under fixed keys.
            nodeRoot.m_Data.Add("EX_DATA", this.m_exInfo);
            nodeRoot.m_Data.Add("SSINFO_DATA", m_pSnapInfo);
            // This replaces the ROOT constant assigned a few lines above, so the root's type ends
            // up as the literal "root".
            nodeRoot.m_strType = "root";
            // The root has no DATA entry, so GetDetails returns only its name row.
            nodeRoot.m_lstList = GetDetails(nodeRoot);

            // The on-demand path stops after adding placeholder storage groups, and the full loop
            // below is skipped.
            if (_bEnableOnDemandExpand)
            {
                BuildTreeListOfSgWithPlaceholders(ref nodeRoot);
                return true;
            }

            uint i = 0;

            // cwSGs is taken as the count, so rgSGDir must hold at least that many entries.
            for (i = 0; i < m_pSnapInfo.cwSGs; i++)
            {
                SmeStorageGroupSnapshotDirInfo pSnapinfosg = m_pSnapInfo.rgSGDir[i];
                SMNode nodeSG = new SMNode();
                nodeSG.m_strNodeName = pSnapinfosg.strSG;
                nodeSG.m_Data.Add("SG_DATA", pSnapinfosg);
                // The group position is stored as a boxed uint. ExpandOnDemandLoadPlaceHolder
                // unboxes it with a uint cast, which throws if another numeric type is stored.
                nodeSG.m_Data.Add("INDEX", i);
                nodeSG.m_strType = "storagegroup";
                nodeSG.m_lstList = this.GetDetails(nodeSG);

                uint nSsPerSg = m_pSnapInfo.rgSGDir[i].cwSnapShots;
                // A group reporting more than 0x3FFFFF snapshots shows a message and is skipped
                // entirely. It is never added to the root.
                if (nSsPerSg > 0x3FFFFF)
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_SNAPMANAGERDET_1457"));
                    continue;
                }

                // Each group gets a local and an archived container. The archived one is removed
                // below if it stays empty, while the local one is kept even when empty.
                SMNode nodeLocalBkID = new SMNode { m_strNodeName = _local_bkups, m_strType = "bkupcontainer" };
                SMNode nodeArchivedBkID = new SMNode { m_strNodeName = _archived_bkups, m_strType = "bkupcontainer" };

                nodeSG.m_lstChildren.Add(nodeLocalBkID);
                nodeSG.m_lstChildren.Add(nodeArchivedBkID);

                for (uint j = 0; j < pSnapinfosg.cwSnapShots; j++)
                {
                    uint uObjIndex = 0;
                    SmeSnapshotDirInfo pSnapinfo = pSnapinfosg.rgSnapShot[j];

                    // Packs the snapshot index shifted left 8 bits with the group index in the low
                    // bits. For example, j=3 and i=2 give 0x302. The branches below rebuild this
                    // value with extra high bits.
                    uObjIndex |= (j << 8) | i;
                    SMNode nodeSS = new SMNode();
                    nodeSS.m_strNodeName = pSnapinfo.strSnapShotName;
                    nodeSS.m_Data.Add("SS_DATA", pSnapinfo);
                    nodeSS.m_Data.Add("INDEX", j);

                    // nEsefiled 1 gives SS_OK, or SS_OK_LOG_FAIL when nLogEse is 2, with
                    // 0xC0000000 ORed in; j=3, i=2 gives 0xC0000302. A value of 0 gives SS_NONE or
                    // SS_NONE_LOG_FAIL, and 2 gives SS_FAIL, both with 0x80000000. Any other value
                    // skips the snapshot.
                    if (pSnapinfo.bSnapshotExisted || pSnapinfo.bRemoteBackup)
                    {
                        if (pSnapinfo.nEsefiled == 1)
                        {
                            nodeSS.m_strType = "SS_OK";
                            uObjIndex = 0xC0000000 | (j << 8) | i;
                            if (pSnapinfo.nLogEse == 2)
                                nodeSS.m_strType = "SS_OK_LOG_FAIL";
                        }
                        else if (pSnapinfo.nEsefiled == 0)
                        {
                            nodeSS.m_strType = "SS_NONE";
                            uObjIndex = 0x80000000 | (j << 8) | i;
                            if (pSnapinfo.nLogEse == 2)
                                nodeSS.m_strType = "SS_NONE_LOG_FAIL";
                        }
                        else if (pSnapinfo.nEsefiled == 2)
                        {
                            uObjIndex = 0x80000000 | (j << 8) | i;
                            nodeSS.m_strType = "SS_FAIL";
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // back with no local snapshot ... for time line purposes
                        if (m_bEnableRestoreHist == false)
                        {
                            continue;
                        }
                        nodeSS.m_strType = "SS_NO";

                        // Drops as many leading characters as SIF_PREFIX_SNAPSHOT has and prepends
                        // DISPLAY_PREFIX_BACKLOGNAME. The snapshot name must be at least as long
                        // as that prefix, or Substring throws.
                        string nodeString = pSnapinfo.strSnapShotName;
                        int nStart = SMEKeyStrings.SIF_PREFIX_SNAPSHOT.Length;
                        int nEnd = nodeString.Length;
                        uObjIndex = (j << 8) | i;
                        nodeString = String.Format("{0}{1}", SMEKeyStrings.DISPLAY_PREFIX_BACKLOGNAME, nodeString.Substring(nStart, nEnd - nStart));
                        nodeSS.m_strNodeName = nodeString;
                    }

                    // The tag carries the same flags and both indices. GetDetails and
                    // ShowExtraDetails read sgIdx and snapIdx from it to reach this entry in
                    // m_pSnapInfo.
                    SnapTag snapTag = new SnapTag(pSnapinfo.bSnapshotExisted, pSnapinfo.bRemoteBackup, pSnapinfo.nEsefiled,
                                         j, i, uObjIndex);
                    nodeSS.m_Data.Add("DATA", snapTag);
                    // The tag has to be in m_Data before this call, because GetDetails looks for
                    // the DATA key to add the snapshot rows.
                    nodeSS.m_lstList = GetDetails(nodeSS);

                    // A snapshot with both a local and a remote copy appears twice. The original
                    // node goes under the local container and a renamed copy under the archived
                    // one.
                    if (pSnapinfo.bSnapshotExisted)
                    {
                        nodeLocalBkID.m_lstChildren.Add(nodeSS);                        
                    }

                    if (pSnapinfo.bRemoteBackup )
                    {
                        SMNode nodeSSArchive = null;
                        // The copy gets its own m_Data and m_lstList dictionaries, so renaming it
                        // leaves the local node alone. The values inside, such as the SnapTag, are
                        // the same objects.
                        CopySMNode(nodeSS, out nodeSSArchive);
                        string archiveBkupName = pSnapinfo.strSnapShotName;
                        // The archived entry is named "name(label)" when the remote retention
                        // level matches a known level. Otherwise it keeps the bare snapshot name.
                        GetRemoteBackupRetention(pSnapinfo, out archiveBkupName);
                        nodeSSArchive.m_strNodeName = archiveBkupName;

                        nodeArchivedBkID.m_lstChildren.Add(nodeSSArchive);
                    }
                }
                // make sure we have something to display
                if ((nodeArchivedBkID != null) && ((nodeArchivedBkID.m_lstChildren == null) || (nodeArchivedBkID.m_lstChildren.Count <= 0)))
                {
                    nodeSG.m_lstChildren.Remove(nodeArchivedBkID);
                }
                // display
                nodeRoot.m_lstChildren.Add(nodeSG);
            }

            return true;
        }

        public void EnableUpToMinuteOnly(bool bEnable)
        {
            // Passing true clears point-in-time mode, and passing false leaves m_bPointToTime
            // unchanged.
            if (bEnable)
                m_bPointToTime = false;
        }

        public void EnablePointInTimeOnly(bool bEnable)
        {
            m_bPointToTime = bEnable;
        }

        /// <summary>
        /// Every node gets a name row. Snapshot nodes with a valid tag also get rows for date,
        /// local and archived flags, retention, path and verification. The keys are localized
        /// labels and Dictionary.Add throws on a repeated key, so every label used here must
        /// resolve to distinct text.
        /// </summary>
        public Dictionary<string, string> GetDetails(SMUIBaseLib.SMNode node)
        {
            Dictionary<string, string> lstProps = new Dictionary<string, string>();
            string data = node.m_strNodeName;
            lstProps.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_NAME_273"), data);
           
            object objData;
            // Root, storage-group, container and placeholder nodes have no DATA entry, so they end
            // here with the name row only.
            bool bFound = node.m_Data.TryGetValue("DATA", out objData);

            if (bFound == false)
            {
                return lstProps;
            }

            EnableUpToMinuteOnly(false);

            // An object that is not a SnapTag becomes null through "as" before it reaches
            // SnapTag.IsValid.
            SnapTag tagSnap = objData as SnapTag;
            if (false == SnapTag.IsValid(tagSnap))
            {
                return lstProps;
            }

            // These indices go straight into m_pSnapInfo, so the snapshot info must be the same
            // layout the tag was built from. Otherwise the lookups read another entry or go out of
            // range.
            uint uSgIndex = tagSnap.sgIdx;
            uint uSsIndex = tagSnap.snapIdx;

            if (m_pSnapInfo.rgSGDir[uSgIndex].rgSnapShot == null)
            {
                return lstProps;
            }

            if (false == string.IsNullOrEmpty(m_pSnapInfo.rgSGDir[uSgIndex].rgSnapShot[uSsIndex].strSnapInfoPath))
            {
                // The backup time is taken from the snap info path. The extension is removed, the
                // file name is kept, and SIF_PREFIX_SNAPFILE's length is cut from its start; the
                // rest is localized as a timestamp. For example, "D:\\dir\\<prefix>T.ext" gives T.
                // The name must be at least as long as that prefix.
                StringBuilder fpath = new StringBuilder(m_pSnapInfo.rgSGDir[uSgIndex].rgSnapShot[uSsIndex].strSnapInfoPath);
                SMESvrAgentBase.PathRemoveExtension(ref fpath);
                StringBuilder wszStreamName = SMESvrAgentBase.PathFindFileName(fpath);
                int start = SMEKeyStrings.SIF_PREFIX_SNAPFILE.Length;
                int end = wszStreamName.Length;
                string datestr = wszStreamName.ToString();
                string date = datestr.Substring(start, end - start);
                string dateVal = StringTable.Localize_timestamp(date);
                lstProps.Add(StringTable.GetString("SMEUISNAPIN_BACKUPDATEANDT_1122"), dateVal);
            }

            lstProps.Add(StringTable.GetString("SMEUISNAPIN_LOCALBACKUP_3090"),
                m_pSnapInfo.rgSGDir[uSgIndex].rgSnapShot[uSsIndex].bSnapshotExisted ? StringTable.GetString("SMEUISNAPIN_YES_3094") : StringTable.GetString("SMEUISNAPIN_NO_3093"));

            if (m_pSnapInfo.rgSGDir[uSgIndex].rgSnapShot[uSsIndex].bRemoteBackup)
            {
                lstProps.Add(StringTable.GetString("SMEUISNAPIN_ARCHIVEDBACKUP_3091"), StringTable.GetString("SMEUISNAPIN_YES_3094"));
            }
            else
            {
                lstProps.Add(StringTable.GetString("SMEUISNAPIN_ARCHIVEDBACKUP_3091"), StringTable.GetString("SMEUISNAPIN_NO_3093"));
            }

            // These two arrays run in parallel, so a level's position picks its label. A retention
            // level not in the list adds no management row.
            string[] szRetentionName = { StringTable.GetString("SMEUISNAPIN_STANDARD_3056"),
                                         StringTable.GetString("SMEUISNAPIN_DAILY_3035"),
                                         StringTable.GetString("SMEUISNAPIN_WEEKLY_3079"),
                                         StringTable.GetString("SMEUISNAPIN_MONTHLY_3038") };
            EnumRetentionType[] enumRetentLevel = {EnumRetentionType.RetentNormal,
                                                  EnumRetentionType.RetentDaily,
                                                  EnumRetentionType.RetentWeekly,
                                                  EnumRetentionType.RetentMonthly};
            int i;
            for (i = 0; i < enumRetentLevel.Length; i++)
            {
                if (m_pSnapInfo.rgSGDir[uSgIndex].rgSnapShot[uSsIndex].nRetentLevel == enumRetentLevel[i])
                {
                    lstProps.Add(StringTable.GetString("SMEUISNAPIN_BACKUPMANAGEME_1249"), szRetentionName[i]);
                    break;
                }
            }

            // The remote retention labels add an hourly and an unlimited entry. They are matched
            // against nRemoteRetentLevel only for snapshots with a remote copy.
            string[] szRetentionName_backup = { StringTable.GetString("SMEUISNAPIN_HOURLY_3082"),
                                                StringTable.GetString("SMEUISNAPIN_DAILY_3035"),
                                                StringTable.GetString("SMEUISNAPIN_WEEKLY_3079"),
                                                StringTable.GetString("SMEUISNAPIN_MONTHLY_3038"), 
                                                StringTable.GetString("SMEUISNAPIN_UNLIMITED_3081")};
            EnumRemoteRetentionType[] enumRetentLevel_backup = {EnumRemoteRetentionType.RemoteRetentHourly,
                                                            EnumRemoteRetentionType.RemoteRetentDaily,
                                                            EnumRemoteRetentionType.RemoteRetentWeekly,
                                                            EnumRemoteRetentionType.RemoteRetentMonthly,
                                                            EnumRemoteRetentionType.RemoteRetentUnlimited};

            if (m_pSnapInfo.rgSGDir[uSgIndex].rgSnapShot[uSsIndex].bRemoteBackup)
            {
                for (i = 0; i < enumRetentLevel_backup.Length; i++)
                {
                    if (m_pSnapInfo.rgSGDir[uSgIndex].rgSnapShot[uSsIndex].nRemoteRetentLevel == enumRetentLevel_backup[i])
                    {
                        lstProps.Add(StringTable.GetString("SMEUISNAPIN_ARCHIVEBACKUPR_1123"), szRetentionName_backup[i]);
                        break;
                    }
                }
            }

            // The path row uses the same non-empty test as the date row above, so both appear
            // together or not at all.
            if ((m_pSnapInfo.rgSGDir[uSgIndex].rgSnapShot[uSsIndex].strSnapInfoPath != null) &&
               (!(m_pSnapInfo.rgSGDir[uSgIndex].rgSnapShot[uSsIndex].strSnapInfoPath == String.Empty)))
            {
                lstProps.Add(StringTable.GetString("SMEUISNAPIN_SNAPINFOPATH_3092"), m_pSnapInfo.rgSGDir[uSgIndex].rgSnapShot[uSsIndex].strSnapInfoPath);
            }

            // Each verification status maps 2 to the failed label and 1 to the succeeded label,
            // and any other value keeps the unverified default. The same mapping is repeated for
            // the log and archived database results.
            string strDbVerified = StringTable.GetString("SMEUISNAPIN_UNVERIFIED_3095");
            switch (m_pSnapInfo.rgSGDir[uSgIndex].rgSnapShot[uSsIndex].nEsefiled)
            {
                case 2:
                    strDbVerified = StringTable.GetString("SMEUISNAPIN_FAILED_125");
                    break;
                case 1:
                    strDbVerified = StringTable.GetString("SMEUISNAPIN_SUCCEEDED_3096");
                    break;
            }
            lstProps.Add(StringTable.GetString("SMEUISNAPIN_DATABASEVERIFI_1124"), strDbVerified);

            // The log result is worked out here but added last, after the archived database row,
            // which only snapshots with a remote copy get.
            string strLogVerified = StringTable.GetString("SMEUISNAPIN_UNVERIFIED_3095");
            switch (m_pSnapInfo.rgSGDir[uSgIndex].rgSnapShot[uSsIndex].nLogEse)
            {
                case 2:
                    strLogVerified = StringTable.GetString("SMEUISNAPIN_FAILED_125");
                    break;
                case 1:
                    strLogVerified = StringTable.GetString("SMEUISNAPIN_SUCCEEDED_3096");
                    break;
            }

            if (m_pSnapInfo.rgSGDir[uSgIndex].rgSnapShot[uSsIndex].bRemoteBackup)
            {
                string backupDbVerified = StringTable.GetString("SMEUISNAPIN_UNVERIFIED_3095");
                switch (m_pSnapInfo.rgSGDir[uSgIndex].rgSnapShot[uSsIndex].nRemoteEsefiled)
                {
                    case 2:
                        backupDbVerified = StringTable.GetString("SMEUISNAPIN_FAILED_125");
                        break;
                    case 1:
                        backupDbVerified = StringTable.GetString("SMEUISNAPIN_SUCCEEDED_3096");
                        break;
                }
                lstProps.Add(StringTable.GetString("SMEUISNAPIN_ARCHIVEDBACKUP_1125"), backupDbVerified);
            }

            lstProps.Add(StringTable.GetString("SMEUISNAPIN_LOGVERIFICATIO_1126"), strLogVerified);
            return lstProps;
        }

        /// <summary>
        /// Returns false only for an empty path or a failed agent check. A failed GetBackupInfo
        /// still returns true after filling whatever rows the null-reset results allow and showing
        /// the error.
        /// </summary>
        public bool GetSnapInfo(string wszInfoPath, bool bPIT, string strBackupLocationSvr,
                                SnapTag tagSnap, Dictionary<string, string> lstDetails)
        {
            // A null or empty path stops the call before the agent is contacted.
            if ((wszInfoPath == null) || (wszInfoPath == String.Empty))
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_INVALIDSNAPINF_1505"),
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            if (this.m_svrSME.ValidateISnapMgr())
            {
                string strName = null;
                string wszProperty = wszInfoPath;
                string strServer = this.m_svrSME.m_strServer;

                // The previous results are cleared so a failed call cannot leave stale data
                // behind. m_strBackupLocationSvr keeps the location this call used.
                this.m_rgLogInfo = null;
                this.m_rgTruncateLogInfo = null;
                this.m_rgSGInfo = null;
                this.m_strBackupLocationSvr = strBackupLocationSvr;
                UInt32 objStatus = HRESULT.S_OK;
                try
                {
                    string wszSnapInfoPath;
                    // A returned status and a caught exception both end up in objStatus, so the
                    // failure check below covers both.
                    objStatus = this.m_svrSME.ServiceProvider.backup.GetBackupInfo(wszProperty, this.m_strSnapShotName,
                        out strName, out this.m_rgSGInfo, out this.m_rgLogInfo, out this.m_rgTruncateLogInfo,
                        strServer, strBackupLocationSvr, out wszSnapInfoPath);
                }
                catch (ProtocolException pex)
                {
                    objStatus = (UInt32)Marshal.GetHRForException(pex);
                }
                catch (FaultException<SmException> fault)
                {
                    objStatus = (UInt32)fault.Detail.ErrorCode;
                }
                catch (FaultException faultException)
                {
                    objStatus = (UInt32)Marshal.GetHRForException(faultException);
                }
                catch (Exception ex)
                {
                    objStatus = (UInt32)Marshal.GetHRForException(ex);
                }

                // The detail rows are filled whatever the status was. Each helper returns early
                // when its input is null.
                ShowSnapSmeSGInfo(this.m_rgSGInfo, strName, bPIT, lstDetails);
                ShowBackupLogInfo(this.m_rgLogInfo, lstDetails);
                ShowTruncateLogInfo(this.m_rgTruncateLogInfo, lstDetails);
                ShowExtraDetails(tagSnap, lstDetails);

                // The backup server row is added only when group info arrived, using the name
                // returned through strName.
                if (this.m_rgSGInfo != null)
                {
                    lstDetails.Add(StringTable.GetString("SMEUISNAPIN_BACKUPSERVER_1127"), strName);
                }

                // The error box appears after the dictionary is filled, so the caller still gets
                // any partial rows.
                if (SMEHResults.FAILED(objStatus))
                {
                    string strMessage = StringTable.GetString("SMEUISNAPIN_FAILEDTOGETSNA_1473") + SmeErrors.GetErrorDescription((int)objStatus);
                    MessageBox.Show(strMessage, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return true;
            }
            MessageBox.Show(StringTable.GetString("SMEUISNAPIN_SNAPMANAGERSER_1442"),
                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return false;
        }

        public void ShowSnapSmeSGInfo(SmeStorageGroupInfo rgSGInfo, string bsServer, bool bPIT,
                              Dictionary<string, string> lstDetails)
        {
            if (rgSGInfo == null)
            {
                return;
            }
            // bsServer is not used any more
            if (rgSGInfo.strDataSet != null)
            {
                lstDetails.Add(StringTable.GetString("SMEUISNAPIN_DATASETNAME_1438"), rgSGInfo.strDataSet);
                lstDetails.Add(StringTable.GetString("SMEUISNAPIN_DATASETBACKUPV_3088"), rgSGInfo.nBackupVersion.ToString());
                if (rgSGInfo.nBackupID != 0)
                {
                    lstDetails.Add(StringTable.GetString("SMEUISNAPIN_DATASETREMOTE_3089"), rgSGInfo.nBackupID.ToString());
                }
            }

            long i = 0;
            string wszName = null;
            // Runs two passes over the databases. The first adds all name rows and the second adds
            // each database's paths. Labels use i+1, so the first database is numbered 1.
            // cDatabase must not exceed rgDatabase's length.
            for (i = 0; i < rgSGInfo.cDatabase; i++)
            {
                wszName = String.Format(StringTable.GetString("SMEUISNAPIN_DATABASENAME0_1128"), i + 1);
                lstDetails.Add(wszName, rgSGInfo.rgDatabase[i].strDatabaseDisplayName);
            }

            for (i = 0; i < rgSGInfo.cDatabase; i++)
            {
                wszName = String.Format(StringTable.GetString("SMEUISNAPIN_EDBPATH0_1129"), i + 1);
                lstDetails.Add(wszName, rgSGInfo.rgDatabase[i].strEDB);

                // The optional path rows are added only when the value is non-null. Unlike them,
                // the EDB path row is always added.
                if (rgSGInfo.rgDatabase[i].strSTM != null)
                {
                    wszName = String.Format(StringTable.GetString("SMEUISNAPIN_STMPATH0_1130"), i + 1);
                    lstDetails.Add(wszName, rgSGInfo.rgDatabase[i].strSTM);
                }

                if (rgSGInfo.rgDatabase[i].strPrimaryFiler != null)
                {
                    wszName = String.Format(StringTable.GetString("SMEUISNAPIN_EDBPRIMARYSTOR_1131"), i + 1);
                    lstDetails.Add(wszName, rgSGInfo.rgDatabase[i].strPrimaryFiler);
                }

                if (rgSGInfo.rgDatabase[i].strPrimaryLUNPath != null)
                {
                    wszName = String.Format(StringTable.GetString("SMEUISNAPIN_EDBPRIMARYLUNP_1132"), i + 1);
                    lstDetails.Add(wszName, rgSGInfo.rgDatabase[i].strPrimaryLUNPath);
                }

                if (rgSGInfo.rgDatabase[i].strSecondaryFiler != null)
                {
                    wszName = String.Format(StringTable.GetString("SMEUISNAPIN_EDBSEONDARYSTO_1133"), i + 1);
                    lstDetails.Add(wszName, rgSGInfo.rgDatabase[i].strSecondaryFiler);
                }

                if (rgSGInfo.rgDatabase[i].strSecondaryLUNPath != null)
                {
                    wszName = String.Format(StringTable.GetString("SMEUISNAPIN_EDBSECONDARYQT_1134"), i + 1);
                    lstDetails.Add(wszName, rgSGInfo.rgDatabase[i].strSecondaryLUNPath);
                }

                if (rgSGInfo.rgDatabase[i].strSecondarySnapshot != null)
                {
                    wszName = String.Format(StringTable.GetString("SMEUISNAPIN_EDBSECONDARYSN_1135"), i + 1);
                    lstDetails.Add(wszName, rgSGInfo.rgDatabase[i].strSecondarySnapshot);
                }
            }

            // The log folder row is always added, even when strLOG is null, which a Dictionary
            // value allows.
            lstDetails.Add(StringTable.GetString("SMEUISNAPIN_SGLOGPATH_1136"), rgSGInfo.strLOG);
        }

        public void ShowBackupLogInfo(SmeBackupLogInfo rgLogInfo, Dictionary<string, string> lstDetails)
        {
            if (rgLogInfo == null)
            {
                return;
            }

            // Adds one row per log, keeping only the file name from each full path. For example,
            // "D:\\logs\\a.log" shows as "a.log". cwLogs must not exceed rgLogPath's length.
            for (long i = 0; i < rgLogInfo.cwLogs; i++)
            {
                string wszName = String.Format(StringTable.GetString("SMEUISNAPIN_LOGNAME0_1137"), i + 1);
                string wszProperty = rgLogInfo.rgLogPath[i].strLogPath;
                // remove the folder name and display only the file name portion
                StringBuilder tmp = new StringBuilder(wszProperty);
                SMESvrAgentBase.PathStripPath(ref tmp);
                wszProperty = tmp.ToString();
                // add to the list view
                lstDetails.Add(wszName, wszProperty);
            }
        }

        public void ShowTruncateLogInfo(SmeTruncatedLogInfoSet rgTruncateLogInfo, Dictionary<string, string> lstDetails)
        {
            // The total is reset before the null check, so a null input leaves it at zero.
            m_ulLogToLive = 0;

            if (rgTruncateLogInfo == null)
            {
                return;
            }

            for (long i = 0; i < rgTruncateLogInfo.cwTruncateLogs; i++)
            {
                string wszName = String.Format(StringTable.GetString("SMEUISNAPIN_SUBSEQUENTLOGF_788"), i + 1);
                lstDetails.Add(wszName, rgTruncateLogInfo.rgTruncateLog[i].strLogFolder);

                wszName = String.Format(StringTable.GetString("SMEUISNAPIN_SUBSEQUENTNUMB_789"), i + 1);
                lstDetails.Add(wszName, rgTruncateLogInfo.rgTruncateLog[i].cwBackLogs.ToString());

                // Each entry adds its backed-up log count to the total, and then adds the
                // generation range count computed below.
                m_ulLogToLive += rgTruncateLogInfo.rgTruncateLog[i].cwBackLogs;

                UInt32 nLogToLive = 0;
                // The range count is last minus first plus one, so generations 100 to 104 give 5
                // and 7 to 7 gives 1. When both generations are zero the count is 0.
                if ((rgTruncateLogInfo.rgTruncateLog[i].lLastGen == 0) && (rgTruncateLogInfo.rgTruncateLog[i].lFirstGen == 0))
                    nLogToLive = 0;
                else
                    nLogToLive = (rgTruncateLogInfo.rgTruncateLog[i].lLastGen - rgTruncateLogInfo.rgTruncateLog[i].lFirstGen) + 1;

                m_ulLogToLive += nLogToLive;

                wszName = String.Format(StringTable.GetString("SMEUISNAPIN_SUBSEQUENTNUMB_790"), i + 1);
                string wszProperty = string.Format("{0}", nLogToLive);
                lstDetails.Add(wszName, wszProperty);
            }
        }

        public void ShowExtraDetails(SnapTag tagSnap, Dictionary<string, string> lstDetails)
        {
            // An invalid tag does nothing. For a valid tag, a missing snapshot array or entry
            // returns early, and any exception from the index lookup is swallowed.
            if (SnapTag.IsValid(tagSnap))
            {
                uint snapIndex = tagSnap.snapIdx;
                uint sgIndex = tagSnap.sgIdx;

                if (m_pSnapInfo.rgSGDir[sgIndex].rgSnapShot == null)
                {
                    return;
                }

                try
                {
                    if (null == m_pSnapInfo.rgSGDir[sgIndex].rgSnapShot[snapIndex])
                    {
                        return;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        ////-------------- REMOTE HANDLING
        public void GetRemoteBackupRetention(SmeSnapshotDirInfo ssInfo, out string strBackupName)
        {
            // The bare snapshot name is the result when no level matches. A match appends the
            // localized label in parentheses with no space, for example "snap(Daily)".
            strBackupName = ssInfo.strSnapShotName;
            string[] szRetentionName = { StringTable.GetString("SMEUISNAPIN_HOURLY_3082"),
                                         StringTable.GetString("SMEUISNAPIN_DAILY_3035"),
                                         StringTable.GetString("SMEUISNAPIN_WEEKLY_3079"),
                                         StringTable.GetString("SMEUISNAPIN_MONTHLY_3038"),
                                         StringTable.GetString("SMEUISNAPIN_UNLIMITED_3081")};
            EnumRemoteRetentionType[] enumRetentLevel = {EnumRemoteRetentionType.RemoteRetentHourly,
                                                    EnumRemoteRetentionType.RemoteRetentDaily,
                                                    EnumRemoteRetentionType.RemoteRetentWeekly,
                                                    EnumRemoteRetentionType.RemoteRetentMonthly,
                                                    EnumRemoteRetentionType.RemoteRetentUnlimited};

            for (int i = 0; i < enumRetentLevel.Length; i++)
            {
                if (ssInfo.nRemoteRetentLevel == enumRetentLevel[i])
                {
                    strBackupName = String.Format("{0}({1})", ssInfo.strSnapShotName, szRetentionName[i]);
                    break;
                }
            }
        }

        /// <summary>
        /// Copies the name and type, and builds new dictionaries from the source's data and
        /// property entries, so the values are shared but the dictionaries are not. Children are
        /// not copied. The source's m_lstList must be non-null, because the Dictionary constructor
        /// throws on null.
        /// </summary>
        public void CopySMNode(SMNode nodeFrom, out SMNode nodeTo)
        {
            nodeTo = new SMNode();
            nodeTo.m_strNodeName = nodeFrom.m_strNodeName;
            nodeTo.m_Data = new Dictionary<object, object>(nodeFrom.m_Data);
            nodeTo.m_strType = nodeFrom.m_strType;
            nodeTo.m_lstList = new Dictionary<string, string>(nodeFrom.m_lstList);
            return;
        }

        #region On demand load functionality
        /// <summary>
        /// If any child of the tree node has the placeholder type, all of its children are cleared,
        /// along with the backing SMNode's child list. ExpandOnDemandLoadPlaceHolder only adds
        /// children, so clearing first keeps the placeholder from staying beside the new
        /// containers. Any exception is swallowed.
        /// </summary>
        public void RemoveOnDemandLoadPlaceHolder(ref TreeNode node)
        {
            try
            {
                if (node == null || node.Nodes == null || 0 >= node.Nodes.Count)
                {
                    return;
                }

                bool hasPlaceHolder = false;
                foreach (TreeNode childNode in node.Nodes)
                {
                    if (childNode == null)
                    {
                        continue;
                    }
                    // The type is read through SMTree.GetSmNodeTypeEx and compared
                    // case-sensitively against the placeholder type that SMNodePlaceholder sets.
                    var childSmType = SMTree.GetSmNodeTypeEx(childNode);
                    if (false == string.IsNullOrEmpty(childSmType) &&
                        0 == string.Compare(childSmType, SMEKeyStrings.OnDemandLoadPlaceHolderNode))
                    {
                        hasPlaceHolder = true;
                    }
                }

                if (true == hasPlaceHolder)
                {
                    // This clears every child, not just the placeholder, in both the tree view and
                    // the SMNode model.
                    node.Nodes.Clear();
                    var smnode = node.Tag as SMUIBaseLib.SMNode;
                    smnode.m_lstChildren.Clear();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Works only on storage-group nodes that carry an INDEX. It refetches details for that
        /// group by name, then builds the subtree for each matching entry in the refreshed
        /// m_pSnapInfo. It returns false if any step fails.
        /// </summary>
        public bool ExpandOnDemandLoadPlaceHolder(ref TreeNode node)
        {
            if (node == null)
            {
                return false;
            }

            var smnode = node.Tag as SMUIBaseLib.SMNode;
            if (null == smnode)
            {
                return false;
            }
            // only node of type storagegroup can be queued up to have a placeholder
            if ("storagegroup" != smnode.m_strType)
            {
                // this is not a type that can have a placeholder
                return false;
            }

            object ndObj = null;
            uint sgIdx = 0;
            bool bFound = smnode.m_Data.TryGetValue("INDEX", out ndObj);
            if (false == bFound)
            {
                return false;
            }
            // This unboxing needs the uint that BuildTreeListOfSgWithPlaceholders stored. The
            // value becomes the SnapTag's group index, so it must match the group's position in
            // the refreshed rgSGDir.
            sgIdx = (uint)ndObj;

            // The group name limits the fetch on the local and different-server paths. The archive
            // path ignores it and replaces the whole snapshot info.
            if (false == GetBackupDataFromServer(true, smnode.m_strNodeName))
            {
                return false;
            }

            bool rslt = true;

            // note that there can't be duplicate storage groups
            foreach (SmeStorageGroupSnapshotDirInfo sgInfo in m_pSnapInfo.rgSGDir)
            {
                // Group names are matched case-insensitively. A failed build sets the result to
                // false but the loop still goes on to later entries.
                if (0 != string.Compare(sgInfo.strSG, smnode.m_strNodeName, true))
                {
                    continue;
                }
                if (false == BuildTreeListOfSgBackups(ref smnode, ref node, sgInfo, sgIdx))
                {
                    rslt = false;
                }
            }

            return rslt;
        }

        /// <summary>
        /// class that hydrates SMNode for a node that has a place holder
        /// </summary>
        private class SMNodePlaceholder : SMNode
        {
            /// <summary>
            /// Gives the placeholder child the shared placeholder label and the type
            /// RemoveOnDemandLoadPlaceHolder searches for.
            /// </summary>
            public SMNodePlaceholder()
            {
                m_strNodeName = SMERstTreeProvider._onDemandPlaceHolderDesc;
                m_strType = SMEKeyStrings.OnDemandLoadPlaceHolderNode;
            }
        }// class SMNodePlaceholder

        // replace subtree under storagegroup node with placeholders
        public bool BuildTreeListOfSgWithPlaceholders(ref SMNode nodeRoot)
        {
            // Needs snapshot info already fetched, as BuildTreeList does before calling here.
            if (null == m_pSnapInfo)
            {
                return false;
            }

            for (uint i = 0; i < m_pSnapInfo.cwSGs; i++)
            {
                SmeStorageGroupSnapshotDirInfo pSnapinfosg = m_pSnapInfo.rgSGDir[i];
                SMNode nodeSG = new SMNode();
                nodeSG.m_strNodeName = pSnapinfosg.strSG;

                // Only the name, type and a boxed uint position are set. The group's snapshot data
                // is not attached until expansion.
                nodeSG.m_Data.Add("INDEX", i);
                nodeSG.m_strType = "storagegroup";

                // Each group gets exactly one placeholder child.
                SMNode nodeSgChild = new SMNodePlaceholder();

                nodeSG.m_lstChildren.Add(nodeSgChild);
                // display
                nodeRoot.m_lstChildren.Add(nodeSG);
            }

            return true;
        }

        // build the backup subtree under a storagegroup node
        private bool BuildTreeListOfSgBackups(ref SMNode smNodeSg, ref TreeNode node,
                                    SmeStorageGroupSnapshotDirInfo sgInfo, uint sgIdx)
        {
            uint nSsPerSg = sgInfo.cwSnapShots;
            // The same snapshot-count limit as the full build applies. Here it returns false
            // before any container is added.
            if (nSsPerSg > 0x3FFFFF)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_SNAPMANAGERDET_1457"));
                return false;
            }

            SMNode nodeLocalBkID = new SMNode { m_strNodeName = _local_bkups, m_strType = "bkupcontainer" };
            SMNode nodeArchivedBkID = new SMNode { m_strNodeName = _archived_bkups, m_strType = "bkupcontainer" };

            // The containers are added to the existing storage-group SMNode, after any children it
            // already holds.
            smNodeSg.m_lstChildren.Add(nodeLocalBkID);
            smNodeSg.m_lstChildren.Add(nodeArchivedBkID);

            for (uint j = 0; j < sgInfo.cwSnapShots; j++)
            {
                uint uObjIndex = 0;
                SmeSnapshotDirInfo pSnapinfo = sgInfo.rgSnapShot[j];

                // Uses the same index packing as BuildTreeList, with the group index taken from
                // the node instead of the loop position.
                uObjIndex = (j << 8) | sgIdx;
                SMNode nodeSS = new SMNode();
                nodeSS.m_strNodeName = pSnapinfo.strSnapShotName;
                nodeSS.m_Data.Add("SS_DATA", pSnapinfo);
                nodeSS.m_Data.Add("INDEX", j);

                if (pSnapinfo.bSnapshotExisted || pSnapinfo.bRemoteBackup)
                {
                    if (pSnapinfo.nEsefiled == 1)
                    {
                        nodeSS.m_strType = "SS_OK";
                        uObjIndex = 0xC0000000 | (j << 8) | sgIdx;
                        if (pSnapinfo.nLogEse == 2)
                            nodeSS.m_strType = "SS_OK_LOG_FAIL";
                    }
                    else if (pSnapinfo.nEsefiled == 0)
                    {
                        nodeSS.m_strType = "SS_NONE";
                        uObjIndex = 0x80000000 | (j << 8) | sgIdx;
                        if (pSnapinfo.nLogEse == 2)
                            nodeSS.m_strType = "SS_NONE_LOG_FAIL";
                    }
                    else if (pSnapinfo.nEsefiled == 2)
                    {
                        uObjIndex = 0x80000000 | (j << 8) | sgIdx;
                        nodeSS.m_strType = "SS_FAIL";
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    // back with no local snapshot ... for time line purposes
                    if (m_bEnableRestoreHist == false)
                    {
                        continue;
                    }
                    nodeSS.m_strType = "SS_NO";

                    string nodeString = pSnapinfo.strSnapShotName;
                    int nStart = SMEKeyStrings.SIF_PREFIX_SNAPSHOT.Length;
                    int nEnd = nodeString.Length;
                    nodeString = String.Format("{0}{1}", SMEKeyStrings.DISPLAY_PREFIX_BACKLOGNAME, nodeString.Substring(nStart, nEnd - nStart));
                    nodeSS.m_strNodeName = nodeString;
                    uObjIndex = (j << 8) | sgIdx;
                }

                SnapTag snapTag = new SnapTag(pSnapinfo.bSnapshotExisted, pSnapinfo.bRemoteBackup, pSnapinfo.nEsefiled,
                                     j, sgIdx, uObjIndex);
                nodeSS.m_Data.Add("DATA", snapTag);
                nodeSS.m_lstList = GetDetails(nodeSS);

                // add this to the local backup tree
                if (pSnapinfo.bSnapshotExisted)
                {
                    nodeLocalBkID.m_lstChildren.Add(nodeSS);
                }

                // add this to the archived/remote backup tree
                if (pSnapinfo.bRemoteBackup && nodeSS.m_Data.ContainsKey("DATA"))
                {
                    // recreate attribute thing
                    SmeSnapshotDirInfo pSnapInfo2 = pSnapinfo;
                    // The remote backup count chooses the archived layout. Zero gives one entry
                    // named by retention level, and a positive count gives one copy per remote
                    // backup.
                    int nRemBackup = pSnapInfo2.nRemoteBackup;
                    SmSqlNativeRemoteVolumeInfo[] infoRemBackup = pSnapInfo2.pRemoteBackups;
                    // create a default entry
                    if (nRemBackup == 0)
                    {
                        SMNode nodeSSArchive = null;
                        CopySMNode(nodeSS, out nodeSSArchive);
                        string archiveBkupName = pSnapinfo.strSnapShotName;
                        GetRemoteBackupRetention(pSnapinfo, out archiveBkupName);
                        // add in the processed retention text to the node name
                        nodeSSArchive.m_strNodeName = archiveBkupName;

                        nodeArchivedBkID.m_lstChildren.Add(nodeSSArchive);
                    }
                    // create a remote client node for each remote backup
                    if (nRemBackup > 0)
                    {
                        for (int l = 0; l < nRemBackup; l++)
                        {
                            SMNode nodeSSArchive = null;
                            CopySMNode(nodeSS, out nodeSSArchive);
                            // name the remote client node
                            if (infoRemBackup != null)
                            {
                                // if we've got access to information about this backup node
                                if (l < pSnapInfo2.nRemoteBackup)
                                {
                                    // The retention text is appended with two spaces before the
                                    // parenthesis, and "-n" (1-based) is added when there are
                                    // several remote backups. For example, "snap", "Daily" and two
                                    // backups give "snap  (Daily)-1" and "snap  (Daily)-2".
                                    if (infoRemBackup[l].wszRetentionLevel != null)
                                    {
                                        nodeSSArchive.m_strNodeName += "  (" + infoRemBackup[l].wszRetentionLevel + ")";
                                    }

                                    if (nRemBackup > 1)
                                    {
                                        nodeSSArchive.m_strNodeName += "-";
                                        nodeSSArchive.m_strNodeName += (l + 1).ToString();
                                    }
                                    // The snapshot info's selected remote backup is set to the
                                    // current index on each pass, so it ends at the last one
                                    // processed.
                                    pSnapInfo2.nSelRemoteBackup = l;
                                    string wszVolume = string.Empty;
                                    // Joins each volume as "system:volume", separated by commas
                                    // with none after the last. For example, two volumes give
                                    // "s1:v1,s2:v2".
                                    for (int k = 0; k < infoRemBackup[l].nVolumes; k++)
                                    {
                                        wszVolume = wszVolume + infoRemBackup[l].pRemoteVolList[k].wszStorageSystemName + ":" +
                                            infoRemBackup[l].pRemoteVolList[k].wszStorageVolumeName;
                                        if (k < infoRemBackup[l].nVolumes - 1)
                                            wszVolume = wszVolume + ",";
                                    }
                                    // The row goes into the copy's own property dictionary, so the
                                    // local node and the other copies do not get it.
                                    nodeSSArchive.m_lstList.Add("SnapVault Secondary", wszVolume);
                                }
                            }
                            // Each copy is added even when no remote backup details exist, in
                            // which case it keeps the plain snapshot name.
                            nodeArchivedBkID.m_lstChildren.Add(nodeSSArchive);
                        }
                    }
                }
            }
            // make sure we have something to display
            if ((nodeArchivedBkID != null) && ((nodeArchivedBkID.m_lstChildren == null) || (nodeArchivedBkID.m_lstChildren.Count <= 0)))
            {
                smNodeSg.m_lstChildren.Remove(nodeArchivedBkID);
            }
            // Returns true even when individual snapshots were skipped for an unknown status or
            // disabled restore history.
            return true;
        }
        #endregion On demand load functionality

    }
}
