/*
 * Drives a multi-page restore wizard: the constructor registers each page control under a string
 * key, sets the default restore destination to the same storage group and opens the start page.
 * When Finish is clicked, the handler checks that no operation is active on the server and, for a
 * real restore, that disk space suffices. It then builds the restore request from the page
 * controls through GetRestoreInData and then GetRestoreIndividualDatabase, and queries the server
 * layout to flag a passive database copy and confirm auto-mount. Finally it hands the request and
 * the provider's storage-group and log structures to a status dialog. State shared across these
 * steps lives in the agent, the tree provider and the base wizard's Context.
 */
namespace SMEUISnapin
{
    using SMEStrings;
    using SMEUICommon;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using System.Windows.Forms;

    public class SMERestoreWz : SMUIBaseLib.SMWizBase
    {
        /// <summary>
        /// Keys under which the page controls are registered and later fetched through the indexer;
        /// each value equals its field name, and all are distinct, so the Dictionary.Add calls in
        /// the constructor cannot collide.
        /// </summary>
        public static string RST_ARCHIVE = "RST_ARCHIVE";
        public static string RST_BKUP = "RST_BKUP";
        public static string RST_DBS = "RST_DBS";
        public static string RST_END = "RST_END";
        public static string RST_FRP = "RST_FRP";
        public static string RST_INTVER = "RST_INTVER";
        public static string RST_JOBCTRL = "RST_JOBCTRL";
        public static string RST_MNT = "RST_MNT";
        public static string RST_NSG = "RST_NSG";
        public static string RST_OPT = "RST_OPT";
        public static string RST_PATHS = "RST_PATHS";
        public static string RST_RNONEXPATHS = "RST_RNONEXPATHS";
        public static string RST_RSG = "RST_RSG";
        public static string RST_SG = "RST_SG";
        public static string RST_SIF = "RST_SIF";
        public static string RST_SOURCESVR = "RST_SOURCESVR";
        public static string RST_START = "RST_START";
        public static string RST_TEMP = "RST_TEMP";
        public static string RST_TEST = "RST_TEST";
        public static string RST_TYPE = "RST_TYPE";
        public static string RST_VER = "RST_VER";
        /// <summary>
        /// Taken from the node's m_svrSME in the constructor; supplies the server name, version
        /// data, activity check and the service proxy used on Finish.
        /// </summary>
        public SMEAgent m_Agent;
        public SMEStatusDlg m_pDlg;
        /// <summary>
        /// Never assigned in this class, yet dereferenced by CheckFreeDiskSpaceForRestore,
        /// btnFinish_Click and GetRestoreInData, so it must be set before any of them runs.
        /// </summary>
        public SMERstTreeProvider m_Provider;
        public SMEExchNode m_nodeSME;
        /// <summary>
        /// Copied once from the agent's version data at construction and later sent to the service
        /// as bOverrideEse.
        /// </summary>
        public bool bOverrideVer;

        /// <summary>
        /// One control per wizard page, created with the wizard and kept for its lifetime; the
        /// restore request is read straight from their checkboxes, radio buttons and text boxes.
        /// </summary>
        public SMEWzRestoreStart ctlRstStart = new SMEWzRestoreStart();
        public SMEWzRstSourceServer ctlRstSourceSvr = new SMEWzRstSourceServer();
        public SMEWzRstSnapInfo ctlRstSnapInfo = new SMEWzRstSnapInfo();
        public SMEWzRstArchive ctlRstArchive = new SMEWzRstArchive();
        public SMEWzRstBackup ctlRstBackup = new SMEWzRstBackup();
        public SMEWzRstDBs ctlRstDBs = new SMEWzRstDBs();
        public SMEWzRstMount ctlRstMount = new SMEWzRstMount();
        public SMEWzRstNewSG ctlRstNewSG = new SMEWzRstNewSG();
        public SMEWzRstNonExPaths ctlRstNonExPaths = new SMEWzRstNonExPaths();
        public SMEWzRstOptions ctlRstOptions = new SMEWzRstOptions();
        public SMEWzRstPaths ctlRstPaths = new SMEWzRstPaths();
        public SMEWzRstRecSG ctlRstRecSG = new SMEWzRstRecSG();
        public SMEWzRstSG ctlRstSG = new SMEWzRstSG();
        public SMEWzRstType ctlRstType = new SMEWzRstType();
        public SMEWzRstFRPSelection ctlRstFRPSel = new SMEWzRstFRPSelection();
        public SMEWzRstConcurrencyControl ctlRstJobCtrl = new SMEWzRstConcurrencyControl();
        public SMEWzRstTest ctlRstTest = new SMEWzRstTest();
        public SMEWzRstVer ctlRstVer = new SMEWzRstVer();
        public SMEWzRstTemp ctlRstTemp = new SMEWzRstTemp();
        public SMEWzRstConfirm ctlRstConfirm = new SMEWzRstConfirm();
        public SMEWzRstIntVer ctlRstIntVer = new SMEWzRstIntVer();

        public SMEExchNode Node
        {
            get
            {
                return this.m_nodeSME;
            }

            set
            {
                this.m_nodeSME = value;
            }
        }

        /// <summary>
        /// Looks up the page control registered under strKey in m_mapControls; an unknown key
        /// yields null rather than throwing, because TryGetValue sets the out value to its default
        /// when the key is absent.
        /// </summary>
        public Control this[string strKey]
        {
            get
            {
                Control control = null;
                this.m_mapControls.TryGetValue(strKey, out control);
                return control;
            }
        }

        /// <summary>
        /// Setup order matters: the node and agent are stored first, the navigation list and titles
        /// go to InitializeWizard, the controls are registered, and only then is the start page
        /// shown through its Tag metadata.
        /// </summary>
        public SMERestoreWz(SMEExchNode exNode)
        {
            this.btnFinish.Click += new EventHandler(this.btnFinish_Click);
            m_nodeSME = exNode;
            this.m_Agent = exNode.m_svrSME;
            this.bOverrideVer = this.m_Agent.m_VerData.m_bOverEseFile;
            // Default destination; GetRestoreInData reads this Context entry to choose the restore
            // type, and SameSG matches none of its branches, so the request keeps its default
            // type.
            base.Context[SMEKeyStrings.RESTORE_DEST] = SMERestoreType.SameSG;
            StringTable.GetString("SMEUISNAPIN_STR_RT_NAV1_3062");
            List<string> navigateItems = new List<string>();
            navigateItems.Add(StringTable.GetString("SMEUISNAPIN_CONFIG_START_3028"));
            navigateItems.Add(StringTable.GetString("SMEUISNAPIN_STR_RT_BK_3058"));
            navigateItems.Add(StringTable.GetString("SMEUISNAPIN_STR_RT_NAV1_3062"));
            navigateItems.Add(StringTable.GetString("SMEUISNAPIN_STR_RT_NAV2_3063"));
            navigateItems.Add(StringTable.GetString("SMEUISNAPIN_STR_RT_NAV3_3064"));
            navigateItems.Add(StringTable.GetString("SMEUISNAPIN_STR_RT_NAV6_3067"));
            navigateItems.Add(StringTable.GetString("SMEUISNAPIN_STR_RT_NAV5_3066"));
            navigateItems.Add(StringTable.GetString("SMEUISNAPIN_STR_RT_NAV4_3065"));
            navigateItems.Add(StringTable.GetString("SMEUISNAPIN_STR_RT_NAV7_3068"));
            // The nine navigation captions are passed in the order they were added above, which is
            // the order shown in the wizard.
            base.InitializeWizard(StringTable.GetString("SMEUISNAPIN_STR_RT_WZ_TITLE_3077"), StringTable.GetString("SMEUISNAPIN_STR_RT_WZ_HEADER_3076"), navigateItems);
			// Maps each RST_ key to its page control; InitializeControls receives the whole set in
			// one call.
			Dictionary<string, Control> controls = new Dictionary<string, Control>();
            controls.Add(RST_START, this.ctlRstStart);
            controls.Add(RST_SOURCESVR, this.ctlRstSourceSvr);
            controls.Add(RST_SIF, this.ctlRstSnapInfo);
            controls.Add(RST_ARCHIVE, this.ctlRstArchive);
            controls.Add(RST_BKUP, this.ctlRstBackup);
            controls.Add(RST_DBS, this.ctlRstDBs);
            controls.Add(RST_MNT, this.ctlRstMount);
            controls.Add(RST_NSG, this.ctlRstNewSG);
            controls.Add(RST_RNONEXPATHS, this.ctlRstNonExPaths);
            controls.Add(RST_OPT, this.ctlRstOptions);
            controls.Add(RST_PATHS, this.ctlRstPaths);
            controls.Add(RST_RSG, this.ctlRstRecSG);
            controls.Add(RST_SG, this.ctlRstSG);
            controls.Add(RST_TYPE, this.ctlRstType);
            controls.Add(RST_FRP, this.ctlRstFRPSel);
            controls.Add(RST_JOBCTRL, this.ctlRstJobCtrl);
            controls.Add(RST_TEST, this.ctlRstTest);
            controls.Add(RST_VER, this.ctlRstVer);
            controls.Add(RST_TEMP, this.ctlRstTemp);
            controls.Add(RST_END, this.ctlRstConfirm);
            controls.Add(RST_INTVER, this.ctlRstIntVer);
            base.InitializeControls(controls);
            // The start page's metadata travels in its Tag, so the as-cast yields null if that Tag
            // holds some other type.
            base.ShowWizardPage(this.m_mapControls[RST_START].Tag as SMUIBaseLib.SMWzPageMetadata);
        }

        /// <summary>
        /// Passes the provider's storage-group and log info, the temp path typed on the temp page,
        /// the info file path, the log-to-live count and the point-in-time choice to the agent; a
        /// false result stops Finish.
        /// </summary>
        public bool CheckFreeDiskSpaceForRestore()
        {
            return this.m_Agent.CheckFreeDiskSpaceForRestoreInternal(this.m_Provider.m_rgSGInfo, this.ctlRstTemp.textTemp.Text, this.m_Provider.m_strInfoPath, this.m_Provider.m_rgLogInfo, this.m_Provider.m_ulLogToLive, this.ctlRstType.radioPointinTime.Checked);
        }

        /// <summary>
        /// Any exception anywhere in this handler is caught at the end and only logged, so the
        /// status dialog simply does not open.
        /// </summary>
        private void btnFinish_Click(object sender, EventArgs e)
        {
            try
            {
                // Refuses to start while another operation is recorded as active for this server;
                // the user gets a message and the wizard stays open.
                if (SMEActiveOperations.IsActive(this.m_Agent.m_strServer))
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASECOMPLETE_1003"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    // Disk space is checked only for a real restore (test "No") that does not
                    // target a recovery storage group; e.g. with test "Yes" the check is skipped
                    // entirely.
                    if (this.ctlRstTest.radioTestNo.Checked && (!this.ctlRstOptions.radioRSG.Checked && !this.CheckFreeDiskSpaceForRestore()))
                    {
                        return;
                    }
                    // Only informs the user; the flow continues whatever the answer.
                    if (this.m_Provider.m_bVSSDismountMsg)
                    {
                        MessageBox.Show(StringTable.GetString("SMEUISNAPIN_YOUHAVESELECTED_1790"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    GaldaLor.SnapManager.SMEServices.SmeRestoreStorageGroupInfo pRestoreIn = null;
                    // The request is built in two stages: GetRestoreInData fills the general
                    // settings, then GetRestoreIndividualDatabase adds the checked databases and
                    // may clear point-in-time; either returning false aborts Finish.
                    if (!this.GetRestoreInData(out pRestoreIn, this.m_Provider.bArchive, false, true))
                    {
                        return;
                    }
                    else if (!this.GetRestoreIndividualDatabase(pRestoreIn))
                    {
                        return;
                    }
                    // Starts as false and is set to true only by the host scan below.
                    pRestoreIn.bPassiveDatabaseCopy = false;

                    GaldaLor.SnapManager.SMEServices.SmeLunList pLunList = null;
                    uint hr = 0;
                    // The wait cursor covers the service call and the scan that follows, and is
                    // reset before each normal exit.
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    try
                    {
                        string pVolumeList;
                        // Refreshes m_pExInfo on the agent with the current storage-group and host
                        // layout of the server; the LUN and volume outputs are not used here.
                        hr = m_Agent.ServiceProvider.exchangeAdmin.GetExchangeInfo(m_Agent.m_strServer, out m_Agent.m_pExInfo, false, out pLunList, false, out pVolumeList);
                    }
                    catch (System.ServiceModel.ProtocolException proexp)
                    {
                        // Each catch turns the failure into an HRESULT so one FAILED test below
                        // handles all of them; the generic FaultException catch must follow the
                        // typed one, which derives from it.
                        hr = (uint)Marshal.GetHRForException(proexp);
                    }
                    catch (System.ServiceModel.FaultException<GaldaLor.SnapManager.SMEServices.SmException> smexp)
                    {
                        // The service's own error code is used as-is instead of a code derived
                        // from the exception.
                        hr = (uint)smexp.Detail.ErrorCode;
                    }
                    catch (System.ServiceModel.FaultException faultexp)
                    {
                        hr = (uint)Marshal.GetHRForException(faultexp);
                    }
                    catch (System.Exception exp)
                    {
                        hr = (uint)Marshal.GetHRForException(exp);
                    }

                    string strMsg;
                    // A missing layout is treated like a failed call, because the scan below
                    // dereferences m_pExInfo.
                    if (m_Agent.m_pExInfo == null || SMEUICommon.SMEHResults.FAILED(hr))
                    {
                        strMsg = SMEErrorHandler.FormatError(hr, StringTable.GetString("SMEUISNAPIN_FAILEDTOGETEXC_399") + m_Agent.m_strServer + ".\n");
                        MessageBox.Show(strMsg, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        return;
                    }
                    //If user opts for restore to RSG or different SG, we need to check for passive database copy option
                    ulong i = 0;
                    // Set once the user accepts mounting a passive copy; it ends both the host
                    // loop and the storage-group loop.
                    bool bSkipMountOption = false;
                    for (i = 0; i < m_Agent.m_pExInfo.cSG; i++)
                    {
                        // Matches the storage-group name case-insensitively against the first
                        // selected database name, then looks for the host entry for the request's
                        // server.
                        if (pRestoreIn.strDatabaseNameList.Length > 0 && !string.IsNullOrEmpty(pRestoreIn.strDatabaseNameList[0]) &&
                                string.Compare(m_Agent.m_pExInfo.rgSG[i].strSGName, pRestoreIn.strDatabaseNameList[0], true) == 0)
                        {
                            foreach (GaldaLor.SnapManager.SMEServices.SmeExchHost pHost in m_Agent.m_pExInfo.rgSG[i].rgHost)
                            {
                                if (string.Compare(pHost.wszServer, pRestoreIn.bstrServer, true) == 0)
                                {
                                    // A non-active host means the restore targets a passive copy,
                                    // and the service is told so through the request.
                                    if (!pHost.bActive)
                                        pRestoreIn.bPassiveDatabaseCopy = true;
                                    //Just confirm before mounting database.
                                    if (!pHost.bActive && ctlRstMount.checkMount.Checked)
                                    {
                                        // OK keeps the mount choice and stops scanning; Cancel
                                        // abandons Finish before the status dialog is created.
                                        DialogResult retyn = MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CONFIRMPASSIVEDBAUTOMOUNT_4142"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                                        if (DialogResult.OK == retyn)
                                            bSkipMountOption = true;
                                        else
                                        {
                                            return;
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        if (bSkipMountOption)
                            break;
                    }
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    // The dialog receives the request, the snapshot name and the provider's
                    // storage-group, log and truncate-log structures, and keeps a reference back
                    // to this wizard through m_Launch.
                    m_pDlg = new SMEStatusDlg(this.m_Agent);
                    m_pDlg.SetType(SMEKeyStrings.TASK_TYPE_RESTORE);
                    m_pDlg.SetRestoreInData(pRestoreIn, this.m_Provider.m_strSnapShotName);
                    m_pDlg.SetRestoreStructure(this.m_Provider.m_rgSGInfo, this.m_Provider.m_rgLogInfo, this.m_Provider.m_rgTruncateLogInfo);
                    m_pDlg.m_Launch = this;
                    m_pDlg.Show();
                    m_pDlg.Activate();
                }
            }
            catch (System.Exception)
            {
                // Logs a fixed critical message only; the exception details are not recorded.
                SMUIBaseLib.Logger.Write(StringTable.GetString("SMEUISNAPIN_EXCEPTIONOCCUR_1054"), StringTable.GetString("SMEUISNAPIN_CRITICAL_256"));
            }
        }
        /// <summary>
        /// Collects the checked rows of the database grid into the request; returns false only when
        /// pRestoreIn is null, and that test comes after the grid has been read.
        /// </summary>
        public bool GetRestoreIndividualDatabase(GaldaLor.SnapManager.SMEServices.SmeRestoreStorageGroupInfo pRestoreIn)
        {
            uint cDB = 0;
            // Counts all grid rows; each row's first cell is read as a bool checkbox and its Tag
            // as the database info.
            int nSelDatabaseCount = ctlRstDBs.gridDatabase.Rows.Count;

			List<string> tmpList = new List<string>();
			List<string> tmpListEDBPath = new List<string>();
            for (int i = 0; i < nSelDatabaseCount; i++)
            {
                DataGridViewRow row = ctlRstDBs.gridDatabase.Rows[i];
                if ((bool)row.Cells[0].Value == true)
                {
                    cDB++;
                    GaldaLor.SnapManager.SMEServices.SmeDatabaseInfo rowDB = row.Tag as GaldaLor.SnapManager.SMEServices.SmeDatabaseInfo;
                    tmpList.Add(rowDB.strDatabaseDisplayName);
                    // New EDB paths are gathered only for an archive restore into a recovery
                    // storage group, so in that case the path list lines up index for index with
                    // the name list.
                    if (ctlRstSourceSvr.radioRestoreArchive.Checked == true &&
                        ctlRstOptions.radioRSG.Checked == true)
                    {
                        tmpListEDBPath.Add(rowDB.strNewEDB);
                    }
                }
            }
            if (pRestoreIn == null)
            {
                return(false);
            }

            // Example: with 3 rows and rows 0 and 2 checked, cDB is 2 and strDatabaseNameList
            // holds those two display names in grid order.
            pRestoreIn.cDBs = cDB;
            pRestoreIn.strDatabaseNameList = new string[pRestoreIn.cDBs];
            for (int i = 0; i < cDB; i++)
            {
                pRestoreIn.strDatabaseNameList[i] = tmpList[i];
            }

            pRestoreIn.strEDBPathList = null;
            // Left null unless the archive-plus-RSG case supplied paths.
            if (tmpListEDBPath.Count > 0)
            {                
                pRestoreIn.strEDBPathList = new string[pRestoreIn.cDBs];
                for (int i = 0; i < cDB; i++)
                {
                    pRestoreIn.strEDBPathList[i] = tmpListEDBPath[i];
                }
            }
            // The same archive-plus-RSG case takes the new log path typed on the databases page.
            if (ctlRstSourceSvr.radioRestoreArchive.Checked == true &&
                ctlRstOptions.radioRSG.Checked == true)
            {
                pRestoreIn.strNewLogPath = ctlRstDBs.textNewLogPath.Text;
            }
            // Restoring only part of the storage group disables point-in-time; e.g. 2 of 3
            // databases selected forces bPointToTime to false even when it was chosen.
            if (m_Provider.m_rgSGInfo.cDatabase != pRestoreIn.cDBs)
            {
                pRestoreIn.bPointToTime = false;
            }
            return (true);
        }
        /// <summary>
        /// Always creates a new request and returns true unless a remote backup is chosen whose
        /// tree node lacks "SS_DATA"; settings come from the page controls, the agent and the
        /// provider, and the destination comes from Context.
        /// </summary>
        public bool GetRestoreInData(out GaldaLor.SnapManager.SMEServices.SmeRestoreStorageGroupInfo pRestoreIn, bool bArcMode, bool bSingleMailboxMode, bool bUpdateHeader)
        {
            pRestoreIn = new GaldaLor.SnapManager.SMEServices.SmeRestoreStorageGroupInfo();

            string strinfofilepath = this.m_Provider.m_strInfoPath;
            string strMachineName = this.m_Agent.m_strServer;
            string strExchMachineName = this.m_Agent.m_VerData.m_strEseComputer;

            // On a DAG the backup location server, when known, replaces the agent's server name as
            // the target server.
            if (this.m_Agent.m_Data.m_bDAG == true)
            {
                if (this.m_Provider.m_strBackupLocationSvr != null)
                {
                    strMachineName = this.m_Provider.m_strBackupLocationSvr;
                }
            }

            // Asks the backup tree whether the selected backup is remote; if so its snapshot data
            // is copied further down.
            pRestoreIn.bUseRemoteBackup = this.ctlRstBackup.treeRestore.IsRemoteBackupToBeRestored();
            pRestoreIn.strBackupLocationSvr = this.m_Provider.m_strBackupLocationSvr;

            pRestoreIn.bDAGInternalCall = false;
            if (this.m_Agent.m_Data.m_bDAG == true)
            {
                pRestoreIn.strDAG = this.m_Agent.m_strServer;
            }

            pRestoreIn.bstrServer = strMachineName;
            pRestoreIn.bstrInfoFilePath = strinfofilepath;
            pRestoreIn.bstrTempPath = null;
            pRestoreIn.bstrEsePC = strExchMachineName;
            // A recovery-storage-group restore always uses point-in-time, ignoring the
            // restore-type page.
            if (this.ctlRstOptions.radioRSG.Checked == true)
            {
                pRestoreIn.bPointToTime = true;
            }
            else
            {
                pRestoreIn.bPointToTime = this.ctlRstType.radioPointinTime.Checked;
            }
            pRestoreIn.bVerify = this.ctlRstTest.radioTestYes.Checked;
            pRestoreIn.bCheckCurrLog = this.ctlRstTest.checkLogs.Checked;
            pRestoreIn.bRunEse = this.m_Provider.m_bEsefile;
            pRestoreIn.bOverrideEse = this.bOverrideVer;
            pRestoreIn.bCheckBackup = this.ctlRstVer.checkVerLogMetaData.Checked;
            pRestoreIn.bFastCheck = !this.ctlRstVer.checkExhVer.Checked;
            pRestoreIn.bRunEse = this.ctlRstIntVer.checkVerIntegrity.Checked;
            pRestoreIn.bRunVerifOnDest = this.ctlRstIntVer.checkVerMirror.Checked;

            // Temp path, keep-log and mount options apply only when not verifying, so with
            // verification on bMount stays false and the re-homing block below is skipped.
            if (pRestoreIn.bVerify == false)
            {
                pRestoreIn.bstrTempPath = this.ctlRstTemp.textTemp.Text;
                pRestoreIn.bKeepLog = this.ctlRstTemp.checkKeep.Checked;
                pRestoreIn.bMount = this.ctlRstMount.checkMount.Checked;
            }
            else
            {
                pRestoreIn.bstrTempPath = "nothing";
            }

            pRestoreIn.bUpdateHeader = bUpdateHeader;
            pRestoreIn.bSingleMailbox = bSingleMailboxMode;
            pRestoreIn.bArcMode = bArcMode;
            pRestoreIn.strRstrSnapshotName = this.m_Provider.m_strSnapShotName;

            // The agent's version is the default; RSG and different-SG destinations override it
            // with the version found on their pages.
            pRestoreIn.TargetExchangeVersionNum = (uint)this.m_Agent.m_Data.lSpecVersion;
            
            // pass information from user selectedRP
            if( ( pRestoreIn.bPointToTime == true ) && ( ctlRstFRPSel.textBoxRPSelected.Text != String.Empty ))
            {
                // The chosen recovery point is sent only for point-in-time restores where the
                // selection box is not empty.
                pRestoreIn.strRPLogName = ctlRstFRPSel.m_strSelectedRPLogName;
                pRestoreIn.strRPLogCreateTime = ctlRstFRPSel.m_strSelectedRP;
            }
            pRestoreIn.bCancelBackup = ctlRstVer.radioButtonCancelBackup.Checked;
            pRestoreIn.bWaitForBackup = ctlRstVer.radioButtonWaitBackup.Checked;
            pRestoreIn.bNoLocalAccessToRemoteBackup = ctlRstVer.checkBoxArchiveBkupAccess.Checked;
            // Deep-copies the remote backup descriptions from the selected node's snapshot info
            // into request-owned objects, entry by entry and volume by volume.
            if (pRestoreIn.bUseRemoteBackup == true)
            {
                TreeNode selNode = ctlRstBackup.treeRestore.SelectedNode;
                SMUIBaseLib.SMNode smNode = selNode.Tag as SMUIBaseLib.SMNode;

                object o;
                // Missing snapshot data on the node is the only case in which this method returns
                // false.
                bool value = smNode.m_Data.TryGetValue("SS_DATA", out o);
                if (value == false)
                    return false;

                GaldaLor.SnapManager.SMEServices.SmeSnapshotDirInfo smSsDirInfo = (GaldaLor.SnapManager.SMEServices.SmeSnapshotDirInfo)o;
                pRestoreIn.nSelRemoteBackup = smSsDirInfo.nSelRemoteBackup;
                pRestoreIn.nRemoteBackup = smSsDirInfo.nRemoteBackup;
                // -1 marks no selected remote backup; a selection with zero remote backups also
                // leaves the native remote-restore flag unset.
                if (pRestoreIn.nSelRemoteBackup != -1)
                {
                    if (pRestoreIn.nRemoteBackup > 0)
                    {
                        pRestoreIn.bNativeSnapVaultRestore = true;
                        // Example: nRemoteBackup 2 with 3 volumes each gives two volume-info
                        // entries, each with three copied snapshot UUIDs and storage system and
                        // volume names.
                        pRestoreIn.pRemoteBackups = new GaldaLor.SnapManager.SMEServices.SmSqlNativeRemoteVolumeInfo[pRestoreIn.nRemoteBackup];
                        for (int i = 0; i < pRestoreIn.nRemoteBackup; i++)
                        {
                            pRestoreIn.pRemoteBackups[i] = new GaldaLor.SnapManager.SMEServices.SmSqlNativeRemoteVolumeInfo();
                            pRestoreIn.pRemoteBackups[i].nVolumes = smSsDirInfo.pRemoteBackups[i].nVolumes;
                            pRestoreIn.pRemoteBackups[i].wszRetentionLevel = smSsDirInfo.pRemoteBackups[i].wszRetentionLevel;
                            pRestoreIn.pRemoteBackups[i].pRemoteVolList = new GaldaLor.SnapManager.SMEServices.SmSqlRemoteBackupVolume[pRestoreIn.pRemoteBackups[i].nVolumes];
                            for (int j = 0; j < pRestoreIn.pRemoteBackups[i].nVolumes; j++)
                            {
                                pRestoreIn.pRemoteBackups[i].pRemoteVolList[j] = new GaldaLor.SnapManager.SMEServices.SmSqlRemoteBackupVolume();
                                pRestoreIn.pRemoteBackups[i].pRemoteVolList[j].SnapshotUUID = smSsDirInfo.pRemoteBackups[i].pRemoteVolList[j].SnapshotUUID;
                                pRestoreIn.pRemoteBackups[i].pRemoteVolList[j].wszStorageSystemName = smSsDirInfo.pRemoteBackups[i].pRemoteVolList[j].wszStorageSystemName;
                                pRestoreIn.pRemoteBackups[i].pRemoteVolList[j].wszStorageVolumeName = smSsDirInfo.pRemoteBackups[i].pRemoteVolList[j].wszStorageVolumeName;
                            }
                        }
                    }
                }  
            }

            // Set Re-Homing Option
            if (this.m_Provider.bArchive || this.m_Provider.bDiffServer)
                if (pRestoreIn.bMount)
                {
                    // Re-homing applies only to archive or different-server restores that also
                    // mount; from the 2010 version on, re-homing additionally names the target
                    // database from the mount page.
                    pRestoreIn.bReHomeMailBox = this.ctlRstMount.checkRehome.Checked;
                    
                    // Specify target storage group name to restricte the restore of logCopies only to that storage group
                    if (m_Agent.m_Data.lSpecVersion >= SMEKeyStrings.EXCHANGE_VERSION_2010) 
                        if (pRestoreIn.bReHomeMailBox)
                           pRestoreIn.strTargetSGName = this.ctlRstMount.textBoxNewDBName.Text;
                }
                        

                        
            try
            {
                // Maps the wizard's destination choice to the service restore type and target
                // names; for RSG this target name replaces any set by re-homing.
                if ((SMERestoreType)base.Context[SMEKeyStrings.RESTORE_DEST] == SMERestoreType.RSG)
                {
                    pRestoreIn.eRestoreType = GaldaLor.SnapManager.SMEServices.EnumSMERestoreType.SME_RESTORE_TYPE_RSG;
                    pRestoreIn.strTargetSGName = this.ctlRstRecSG.textNewRSG.Text;
                    pRestoreIn.strTargetExchangeName = this.ctlRstRecSG.txtDestServer.Text;
                    pRestoreIn.TargetExchangeVersionNum = this.ctlRstRecSG.m_nTargetVersion;
                }
                else if ((SMERestoreType)base.Context[SMEKeyStrings.RESTORE_DEST] == SMERestoreType.DiffSG)
                {
                    pRestoreIn.eRestoreType = GaldaLor.SnapManager.SMEServices.EnumSMERestoreType.SME_RESTORE_TYPE_ALTERNATE_LOCATION;
                    pRestoreIn.strTargetSGName = this.ctlRstSG.textNewSG.Text;
                    pRestoreIn.strTargetExchangeName = this.ctlRstSG.txtDestServer.Text;
                    pRestoreIn.TargetExchangeVersionNum = this.ctlRstSG.m_nTargetVersion;
                }
                else if ((SMERestoreType)base.Context[SMEKeyStrings.RESTORE_DEST] == SMERestoreType.FileRestore)
                {
                    pRestoreIn.eRestoreType = GaldaLor.SnapManager.SMEServices.EnumSMERestoreType.SME_RESTORE_TYPE_NON_EXCHANGE_LOCATION;
                    pRestoreIn.strTargetExchangeName = this.ctlRstNonExPaths.txtDestServer.Text;
                }
            }
            catch (System.Exception)
            {
            }
            // Any exception while reading the destination pages is swallowed, and the request is
            // returned with whatever fields were set.
            return true;
        }

        /// <summary>
        /// Shows the wizard modally; ShowDialog returns only after the wizard closes.
        /// </summary>
        public void LoadWizard()
        {
            base.ShowDialog();
            this.btnNext.Select();
        }

        /// <summary>
        /// Applies the form's resources stored under "$this" while layout is suspended.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMERestoreWz));
            this.SuspendLayout();
            // 
            // SMERestoreWz
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "SMERestoreWz";
            this.ResumeLayout(false);

        }

    }
}
