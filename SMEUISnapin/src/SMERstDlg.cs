/*
 * Restore dialog for one storage group. It lists the group's databases with checkboxes, lets the
 * user choose an up-to-the-minute or a point-in-time restore and a recovery point, and then hands
 * a filled SmeRestoreStorageGroupInfo to a modeless SMEStatusDlg that runs the job. The
 * constructor pulls the tree provider and the agent from the restore control, and SMERstDlg_Load
 * copies the provider's storage group and database data into the controls. GetRestoreInData builds
 * the request from the provider, the agent and this dialog's option fields, which
 * buttonAdvOpt_Click and buttonRecoveryPoint_Click may change first. buttonRestore_Click adds the
 * checked databases, asks the verification questions and checks live server state before
 * launching. buttonTstRestore_Click takes a shorter path through its own options dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.ServiceModel;
using GaldaLor.SnapManager.SMEServices;
using SMEUICommon;
using SMEStrings;
using SMUIBaseLib;
namespace SMEUISnapin
{
    public partial class SMERstDlg : Form
    {
        /// <summary>
        /// Read only by GetRestoreInData, where it becomes bUseRemoteBackup and decides whether
        /// remote backup volumes are copied from the selected tree node; this class itself never
        /// sets it.
        /// </summary>
        public bool bRestoreRemoteBackup = false;
        /// <summary>
        /// Modeless status dialog of the last launched restore. buttonRestore_Click disposes any
        /// previous one before it builds a new one, and both launch paths set its m_Launch back to
        /// this dialog.
        /// </summary>
        public SMEStatusDlg m_pDlg = null;
        /// <summary>
        /// The agent, the restore control, the tree provider and the Exchange node are all set once
        /// in the constructor, and every handler below assumes they are non-null.
        /// </summary>
        public SMEAgent m_Agent = null;
        public SMERestoreCtrl m_ctrlRestore = null;
        public SMERstTreeProvider m_Provider = null;
        public SMEExchNode m_exNode = null;
        /// <summary>
        /// Copied into bCheckBackup of the restore request. It starts true and only the advanced
        /// options dialog changes it.
        /// </summary>
        public bool bVerLog = true;
        /// <summary>
        /// Defaults to cancelling a running backup; buttonAdvOpt_Click sets this and bWaitForBackup
        /// from the two radio buttons of the advanced options dialog.
        /// </summary>
        public bool bCancelBackup = true;
        /// <summary>
        /// Recovery point log name and creation time picked in buttonRecoveryPoint_Click.
        /// GetRestoreInData sends them only for a point-in-time restore whose recovery point box is
        /// not empty.
        /// </summary>
        public string m_RPLogName = null;
        public string m_RPLogCreateTime = null;
        /// <summary>
        /// Start and end times returned by the recovery point selection dialog, stored alongside
        /// the chosen log.
        /// </summary>
        public string m_strStartTime = null;
        public string m_strEndTime = null;
        /// <summary>
        /// GetRestoreInData sends the inverse of this as bFastCheck, so false (the default) asks
        /// for a fast check.
        /// </summary>
        public bool bExhVer = false;

        /// <summary>
        /// Both flags are set from the advanced options dialog and copied straight into the restore
        /// request by GetRestoreInData.
        /// </summary>
        public bool bWaitForBackup = false;
        public bool bNoLocalAccessToRemoteBackup = false;//support archive local bkupdir to access remotebkup

        /// <summary>
        /// Wires the dialog to a restore control. m_Agent is taken from the provider, so
        /// ctrlRst.m_Provider must already be set. m_exNode is null when the parent of the view's
        /// scope node is not an SMEExchNode.
        /// </summary>
        public SMERstDlg(SMERestoreCtrl ctrlRst)
        {
            m_ctrlRestore = ctrlRst;
            m_Provider = ctrlRst.m_Provider;
            m_Agent = m_Provider.m_svrSME;
            m_exNode = ((Microsoft.ManagementConsole.View)m_ctrlRestore.m_parentView).ScopeNode.Parent as SMEExchNode;
            // The string table culture is set up before InitializeComponent, ahead of any of the
            // lookups the handlers below do.
            SMEStrings.StringTable.InitializeCulture(null);
            InitializeComponent();
            // Column 0 holds the database checkboxes and must stay editable; the name and EDB path
            // columns keep their designer settings.
            gridDatabase.Columns[0].ReadOnly = false;

            // Set the event handlers
            gridDatabase.CurrentCellDirtyStateChanged += new System.EventHandler(this.gridDatabase_CurrentCellDirtyStateChanged);
            // CellContentClick now has two handlers: the empty one wired by the designer and the
            // one added on the next line.
            gridDatabase.CellValueChanged += new DataGridViewCellEventHandler(gridDatabase_CellValueChanged);
            gridDatabase.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridDatabase_CellContentClick);
        }

        /// <summary>
        /// Recomputes the restore-type radios from how many databases are checked. Example: with 3
        /// rows and 2 checked, point-in-time is cleared and disabled, and if the provider is not
        /// point-to-time, up-to-the-minute is enabled and checked. With all 3 checked,
        /// point-in-time is re-enabled and, for a point-to-time provider, checked again.
        /// </summary>
        void gridDatabase_CellContentClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            try
            {
                int nCheckedDBs = 0;
                for (int j = 0; j < gridDatabase.Rows.Count; j++)
                {
                    DataGridViewRow row = gridDatabase.Rows[j];
                    // The cast assumes every checkbox cell holds a bool; SMERstDlg_Load adds every
                    // row with true, so no cell starts out null.
                    if (((bool)row.Cells[0].Value) == true)
                    {
                        nCheckedDBs++;
                    }
                }
                radioPointinTime.Enabled = true;
                if (nCheckedDBs != gridDatabase.Rows.Count)
                {
                    radioPointinTime.Checked = false;
                    radioPointinTime.Enabled = false;
                    // For a point-to-time provider, SMERstDlg_Load disabled up-to-the-minute, and
                    // this branch leaves that radio as it is.
                    if (m_Provider.m_bPointToTime == false)
                    {
                        radioUptoMin.Enabled = true;
                        radioUptoMin.Checked = true;
                    }
                }
                else
                {
                    radioPointinTime.Enabled = true;
                    if (m_Provider.m_bPointToTime)
                    {
                        radioPointinTime.Checked = true;
                    }
                }
                // The recovery point box and its button follow the final point-in-time state, so
                // they are greyed out whenever a partial selection has cleared that radio.
                textBoxRecoverPoint.Enabled = radioPointinTime.Checked;
                buttonRecoveryPoint.Enabled = radioPointinTime.Checked;
            }
            catch (Exception snapCurrentCellsDirtyStateException)
            {
                // "Failed to load the DataGridView cell changed state event handler. More details : "
                System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1793") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_503") + snapCurrentCellsDirtyStateException.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Rows that share an nSelectIndex are checked or cleared together. The clicked row matches
        /// itself and is set to its own value. Every row is given a SmeDatabaseInfo Tag in Load; a
        /// row being added (Mono raises this from Rows.Add) has none yet and is skipped.
        /// </summary>
        public void gridDatabase_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Only checkbox changes in column 0 are spread to other rows. A row whose Tag is
                // still unset, such as one that is being added in SMERstDlg_Load, is ignored.
                if (e.ColumnIndex == 0 && gridDatabase.Rows[e.RowIndex].Tag != null) // get the values of the checkbox bool value
                {
                    object val = gridDatabase[e.ColumnIndex, e.RowIndex].Value;
                    Boolean bChecked = (Boolean)val;
                    SmeDatabaseInfo info = gridDatabase.Rows[e.RowIndex].Tag as SmeDatabaseInfo;
                    SmeDatabaseInfo rcInfo;
                    // Example: rows A and B share nSelectIndex 1 and row C has 2. Unchecking A
                    // also unchecks B, and C keeps its value.
                    foreach (DataGridViewRow row in gridDatabase.Rows)
                    {
                        rcInfo = row.Tag as SmeDatabaseInfo;
                        if (rcInfo.nSelectIndex == info.nSelectIndex)
                        {
                            // Select / unselect the databases of all selected instances
                            row.Cells[0].Value = val;
                        }
                    }
                }
            }
            catch (Exception snapCurrentCellsDirtyStateException)
            {
                // "Failed to load the DataGridView cell changed event handler. More details : "
                System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1794") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_504") + snapCurrentCellsDirtyStateException.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// A checkbox edit stays uncommitted until the cell loses focus. Committing on every dirty
        /// change makes CellValueChanged fire right away, so linked rows and the radios update on
        /// the click itself.
        /// </summary>
        public void gridDatabase_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {   // Commit the value to the dataset
                gridDatabase.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            catch (Exception snapCurrentCellsDirtyStateException)
            {
                // "Failed to load the DataGridView cell value changed event handler. More details : "
                System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1794") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_505") + snapCurrentCellsDirtyStateException.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            return;
        }

        private void groupType_Enter(object sender, EventArgs e)
        {
        }

        private void panelBottom_Paint(object sender, PaintEventArgs e)
        {

        }

        private void radioUptoMin_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Keeps the recovery point box and its button usable only while point-in-time is selected.
        /// gridDatabase_CellContentClick and SMERstDlg_Load set the same pair directly.
        /// </summary>
        private void radioPointinTime_CheckedChanged(object sender, EventArgs e)
        {
            textBoxRecoverPoint.Enabled = radioPointinTime.Checked;
            buttonRecoveryPoint.Enabled = radioPointinTime.Checked;
        }

        /// <summary>
        /// Asks the agent whether the restore fits on disk. It uses the provider's storage group,
        /// info path, log list, log-to-live value and point-to-time flag (the provider's flag, not
        /// the radio), plus the temp log path from the hidden textTempLog box.
        /// </summary>
        public Boolean CheckFreeDiskSpaceForRestore()
        {
            return m_Agent.CheckFreeDiskSpaceForRestoreInternal(m_Provider.m_rgSGInfo, textTempLog.Text, m_Provider.m_strInfoPath, m_Provider.m_rgLogInfo, m_Provider.m_ulLogToLive, m_Provider.m_bPointToTime);
        }
        /// <summary>
        /// Returns Yes to continue or None to abort. The ref flags carry the answers back to the
        /// caller. Without an ESE file flag on the provider it returns Yes at once and leaves every
        /// ref unchanged.
        /// </summary>
        public DialogResult PromptForVerifyOverride(ref Boolean bOverEseFile, ref Boolean bVerDest, ref Boolean bNativeSnapVaultRestore)
        {
            DialogResult ret = DialogResult.Yes;
            if (m_Provider.m_bEsefile == false)
            {
                return ret;
            }
            // On Exchange 2010 and later, answering Yes clears bOverEseFile and any other answer
            // sets it. Either way the restore goes on.
            if (m_Agent.m_Data.lSpecVersion >= SMEKeyStrings.EXCHANGE_VERSION_2010)
            {
                if (System.Windows.Forms.MessageBox.Show
                    (SMEStrings.StringTable.GetString("SMEUISNAPIN_THISBACKUPHASNO_1797")
                    + "\n" + SMEStrings.StringTable.GetString("SMEUISNAPIN_DOYOUWISHTOVER_760"),
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Stop) == System.Windows.Forms.DialogResult.Yes)
                {
                    bOverEseFile = false;
                }
                else
                {
                    bOverEseFile = true;
                }
            }
            else
            {
                // On older versions with override off, the user must confirm with OK, otherwise
                // the restore stops.
                if (bOverEseFile == false)
                {
                    if (System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_THISBACKUP_4149"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.OK)
                    {
                        return DialogResult.None;
                    }
                    // This operation is supported only when the backup is a consistent backup.
                    // Do you wish to continue ?
                }
                else
                {
                    // This branch runs only when lSpecVersion is below 2010, so a Yes/No box
                    // follows and any answer other than Yes aborts the restore.
                    if (m_Agent.m_Data.lSpecVersion < SMEKeyStrings.EXCHANGE_VERSION_2010)
                    {
                        if (System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_THISBACKUPHASNO_1797") + SMEStrings.StringTable.GetString("SMEUISNAPIN_WARNINGANUNVERI_1798") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DOYOUWANTTOCON_761"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Stop) != System.Windows.Forms.DialogResult.Yes)
                        {
                            return DialogResult.None;
                        }
                        // This backup has no integrity check information. Ensure that the backup is a consistent backup in order to restore without an integrity check
                        // Warning: An unverified restore may create an inconsistency in Exchange. \nDo you want to continue ?
                    }
                    else
                    {
                        if (System.Windows.Forms.MessageBox.Show
                        (SMEStrings.StringTable.GetString("SMEUISNAPIN_THISBACKUPHASNO_1797")
                        + "\n" + SMEStrings.StringTable.GetString("SMEUISNAPIN_DOYOUWISHTOVER_760"),
                        SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Stop) == System.Windows.Forms.DialogResult.Yes)
                        {
                            bOverEseFile = false;
                        }
                    }
                    // This backup has no integrity check information. Ensure that the backup is a consistent backup in order to restore without an integrity check
                }
            }
            // The question about verifying the destination copies is skipped for a native
            // SnapVault restore and when the provider's destination verify status is OFF. In those
            // cases bVerDest keeps the value the caller passed in.
            if (bNativeSnapVaultRestore == false)
            {
                if (m_Provider.m_rgSGInfo.eVerifDestStatus != EnumFlexCloneDestVolumeStatus.FLEXCLONE_DEST_VOL_OFF)
                {
                    if (System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_DOYOUWISHTOVER_1490"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        bVerDest = true;
                    }
                    else
                    {
                        bVerDest = false;
                    }
                }

                // Do you wish to run verify on the backup copies created at the secondary location ?
            }
            return ret;
        }
        /// <summary>
        /// Main restore path. It validates the selection, confirms archive or single-mailbox mode,
        /// checks the temp path, builds the request, adds the checked databases, runs the
        /// verification prompts and the disk check, refreshes Exchange state to spot passive
        /// copies, and then shows the status dialog. Each failed step returns without launching.
        /// </summary>
        private void buttonRestore_Click(object sender, EventArgs e)
        {
            try
            {

                Boolean bVerDest = false;

                if (!SMSTR.Valid(textSelSG.Text))
                {
                    // Please double click on the storage group to select individual storage groups
                    System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASEDOUBLECL_757"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Archive mode is checked first, so when both modes are set only the archive
                // warning is shown.
                bool bArchive = m_ctrlRestore.m_bArcMode;
                bool bSingleMailbox = m_ctrlRestore.m_bSingleMailboxMode;

                if (bArchive)
                {
                    // "This is a restore from an archive location, which might include incremental backupset(s).\r\n" +
                    // This command can take substantial time to complete. This command cannot be cancelled once it is started, and the database will not be usable until it is done.\r\n\r\n" +
                    // "Are you sure that you want to continue?"
                    if (System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_THISISARESTOREF_1795"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return;
                    }
                }
                else if (bSingleMailbox)
                {
                    // "This is a restore from an archive location, which might include incremental backupset(s).\r\n" +
                    // This command can take substantial time to complete. This command cannot be cancelled once it is started, and the destination database will not be usable until it is done.\r\n\r\n" +
                    // "Are you sure that you want to continue?"
                    if (System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_THISISARESTOREF_1796"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return;
                    }
                }

                // Restore needs VSS or a log list, plus a storage group and a non-empty info file
                // path. If any is missing, control falls through to the "please select a backup"
                // message at the end of the method.
                if ((m_Agent.m_Data.m_bVSS) || (m_Provider.m_rgLogInfo != null))
                {
                    if (m_Provider.m_rgSGInfo != null && m_Provider.m_strInfoPath != null && m_Provider.m_strInfoPath != string.Empty)
                    {
                        // Validate that the user has access to the temp dir
                        if (!m_Agent.CheckTempPath(m_Provider.m_rgSGInfo, textTempLog.Text))
                        {
                            return;
                        }

                        // Without VSS, a share is created on the drive that holds the temp log
                        // path, and a failure there stops the restore.
                        if (!m_Agent.m_Data.m_bVSS)
                        {
                            int mShareDrvNo = SMESvrAgentBase.PathGetDriveNumber(new System.Text.StringBuilder(textTempLog.Text));
                            if (!SMHelper.SMHelper.CreateShareforRestore(mShareDrvNo, m_Agent.m_strServer))
                            {
                                return;
                            }
                        }
                        // The stored override flag is only the starting value.
                        // PromptForVerifyOverride may change it before it is copied into the
                        // request.
                        Boolean bOverEseFile = m_Agent.m_VerData.m_bOverEseFile;
                        {
                            // The dialog has already been opened. Erase the dialog.
                            if (m_pDlg != null)
                            {
                                m_pDlg.Dispose();
                                m_pDlg = null;
                            }

                            SmeRestoreStorageGroupInfo pRestoreData = null;
                            // Arguments in order: no verify, no current-log check, run ESE when
                            // the provider has an ESE file, the override flag, no keep-log, mount
                            // from the auto-mount checkbox, then archive mode, single-mailbox mode
                            // and header update. It fails only for a remote backup whose tree node
                            // lacks snapshot data.
                            if (GetRestoreInData(out pRestoreData, false, false, m_Provider.m_bEsefile,
                                                             bOverEseFile, false, checkMtAutoDB.Checked, bArchive, bSingleMailbox, true) != true)
                            {
                                return;
                            }

                            // This call also sets m_bVSSDismountMsg and may force bPointToTime
                            // off, and both results are read further down, so it has to run before
                            // the prompts and the dismount notice.
                            if (GetRestoreIndividualDatabase(pRestoreData) == false)
                                return;
                            if ((m_Provider.m_bEsefile == true))
                            {
                                if (DialogResult.Yes != PromptForVerifyOverride(ref bOverEseFile, ref bVerDest, ref pRestoreData.bNativeSnapVaultRestore))
                                {
                                    return;
                                }
                            }
                            // Written after the prompt so that the user's answer, not the stored
                            // default, reaches the request.
                            pRestoreData.bOverrideEse = bOverEseFile;
                            // Only for first time restore
                            if (pRestoreData.eRestoreType != EnumSMERestoreType.SME_RESTORE_TYPE_NORMAL)
                            {
                                if (CheckFreeDiskSpaceForRestore() == false)
                                {
                                    return;
                                }
                            }

                            // Shown when GetRestoreIndividualDatabase found some databases left
                            // unchecked on a VSS server.
                            if (m_Provider.m_bVSSDismountMsg)
                            {
                                System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_YOUHAVESELECTED_1790"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }

                            pRestoreData.bRunVerifOnDest = bVerDest;
                            pRestoreData.bPassiveDatabaseCopy = false;

                            SmeLunList pLunList = null;
                            UInt32 ulRet = 0;
                            Cursor.Current = Cursors.WaitCursor;
                            string strError;
                            try
                            {
                                // Fetches live Exchange info into m_Agent.m_pExInfo. Every kind of
                                // exception is turned into a numeric code: an SmException fault
                                // gives its own ErrorCode, and the others give the HRESULT the
                                // runtime maps for that exception. The code then goes through the
                                // same failure check as a returned error.
                                ulRet = m_Agent.ServiceProvider.exchangeAdmin.GetExchangeInfo(m_Agent.m_strServer, out m_Agent.m_pExInfo, false, out pLunList, false, out strError);
                            }
                            // SAN exceptions
                            catch (System.ServiceModel.ProtocolException pe)
                            {
                                ulRet = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(pe);
                            }
                            catch (FaultException<SmException> fe)
                            {
                                ulRet = (uint)fe.Detail.ErrorCode;
                            }
                            catch (FaultException fe)
                            {
                                ulRet = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(fe);
                            }
                            catch (Exception ge)
                            {
                                ulRet = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(ge);
                            }
                            // GetExchangeInfo returns error when DAG is off-line and no node is active.
                            // in that case m_Agent.m_pExInfo is NULL
                            if (m_Agent.m_pExInfo == null || SMEHResults.FAILED(ulRet))
                            {
                                string szMsg = SMEErrorHandler.FormatError(ulRet, SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOGETEXC_399") + m_Agent.m_strServer + ".\n");
                                System.Windows.Forms.MessageBox.Show(szMsg,
                                                        SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                                        System.Windows.Forms.MessageBoxButtons.OK,
                                                        System.Windows.Forms.MessageBoxIcon.Stop);
                                Cursor.Current = Cursors.Default;
                                return;
                            }

                            // Finds the selected storage group by case-insensitive name, then the
                            // host that matches the request's server. If that host is not active,
                            // the request is marked as a passive copy.
                            ulong i = 0;
                            bool bMountFound = false;
                            for (i = 0; i < m_Agent.m_pExInfo.cSG; i++)
                            {
                                if (String.Compare(m_Agent.m_pExInfo.rgSG[i].strSGName, this.textSelSG.Text, true) == 0)
                                {
                                    foreach (SmeExchHost sgHost in m_Agent.m_pExInfo.rgSG[i].rgHost)
                                    {
                                        if (String.Compare(sgHost.wszServer, pRestoreData.bstrServer, true) == 0)
                                        {
                                            if (!sgHost.bActive)
                                            {
                                                pRestoreData.bPassiveDatabaseCopy = true;
                                            }
                                            // A passive copy with auto-mount checked needs
                                            // confirmation. OK stops the search of both loops, and
                                            // Cancel ends the restore before the status dialog is
                                            // created.
                                            if (!sgHost.bActive && this.checkMtAutoDB.Checked)
                                            {
                                                if (System.Windows.Forms.DialogResult.OK == System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIRMPASSIVEDBAUTOMOUNT_4142"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning))
                                                {
                                                    bMountFound = true;
                                                    break;
                                                }
                                                else
                                                {
                                                    return;
                                                }
                                                // Confirm Auto-Mount of Passive Copy
                                                // Current the Highly availabe storage group you have selected has a passive copy and you have also enabled Auto-Mounting of Passive Copy. 
                                                // SnapManager for Exchange supports only restore of Active copy and does not manage the passive copy. 
                                                // The Auto-Mounting of Passive copy has to be disabled to proceed to restore the database on the active copy. 
                                                // We would like to you confirm if it is fine to disable the Auto-Mounting of passive copy in order to proceed for restore of the database on the active copy.   
                                            }
                                        }
                                    }
                                }
                                if (bMountFound == true)
                                    break;
                            }

                            Cursor.Current = Cursors.Default;

                            // The status dialog is modeless, so this handler returns while the
                            // restore is still running. m_Launch gives the status dialog a way
                            // back to this dialog.
                            m_pDlg = new SMEStatusDlg(m_Agent);
                            m_pDlg.SetType(SMEKeyStrings.TASK_TYPE_RESTORE);
                            m_pDlg.SetRestoreInData(pRestoreData, m_Provider.m_strSnapShotName);
                            m_pDlg.SetRestoreStructure(m_Provider.m_rgSGInfo, m_Provider.m_rgLogInfo, m_Provider.m_rgTruncateLogInfo);
                            m_pDlg.m_Launch = this;
                            m_pDlg.Show();
                            m_pDlg.Activate();
                        }
                        return;
                    }
                }

                System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASESELECTAB_762"));
                return;
            }
            catch (Exception ex)
            {
                // Any other exception is written to the log as critical; no message box is shown.
                SMUIBaseLib.Logger.Write(SMEStrings.StringTable.GetString("SMEUISNAPIN_CALLINGTHEREST_1052") + ex.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_CRITICAL_256"));
            }
        }

        /// <summary>
        /// Test restore. It needs a log list as well as the storage group and info path, because
        /// unlike buttonRestore_Click it has no VSS alternative. Its options come from
        /// SMETestRstOptions, and it skips the database list, the override prompts, the disk check
        /// and the Exchange host lookup.
        /// </summary>
        private void buttonTstRestore_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_Provider.m_rgSGInfo != null && m_Provider.m_rgLogInfo != null && m_Provider.m_strInfoPath != null && m_Provider.m_strInfoPath != string.Empty)
                {
                    String strBackup;
                    if (radioPointinTime.Checked)
                    {
                        // The backup label names the provider's backup and adds whether it is
                        // point-in-time, based on the radio the user has selected.
                        strBackup = String.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_0POINTINTIME_1118") /* "{0} ( Point in time )" */, m_Provider.m_strParameter);
                    }
                    else
                    {
                        strBackup = String.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_0NOTPOINTINTIM_1119") /* "{0} ( Not Point in time )" */, m_Provider.m_strParameter);
                    }
                    SMETestRstOptions rstOpt = new SMETestRstOptions(this);
                    rstOpt.textBackup.Text = strBackup;
                    rstOpt.textBackup.Enabled = false;
                    // Run-verify starts checked when the provider has an ESE file, and its label
                    // gets the verification computer's name appended.
                    rstOpt.checkRunVer.Checked = m_Provider.m_bEsefile;
                    rstOpt.checkRunVer.Text += " : " + m_Agent.m_VerData.m_strEseComputer;
                    // Checking current logs is not offered for a point-in-time test restore.
                    if (radioPointinTime.Checked)
                        rstOpt.CheckCurrentLogs.Enabled = false;
                    // Verify-mirror starts usable only when run-verify starts checked; otherwise
                    // it is also cleared.
                    if (rstOpt.checkRunVer.Checked == true)
                    {
                        rstOpt.checkVerMir.Enabled = true;
                    }
                    else
                    {
                        rstOpt.checkVerMir.Enabled = false;
                        rstOpt.checkVerMir.Checked = false;
                    }
                    if (rstOpt.ShowDialog() == DialogResult.OK)
                    {
                        SmeRestoreStorageGroupInfo pRestoreData = null;
                        bool bArchive = m_ctrlRestore.m_bArcMode;
                        bool bSingleMailbox = m_ctrlRestore.m_bSingleMailboxMode;

                        // Sends verify on, the dialog's current-log and run-verify choices, the
                        // stored override flag, no keep-log and no mount. Because
                        // GetRestoreIndividualDatabase is not called, no database list is filled
                        // in.
                        if (GetRestoreInData(out pRestoreData, true, rstOpt.CheckCurrentLogs.Checked, rstOpt.checkRunVer.Checked, m_Agent.m_VerData.m_bOverEseFile, false, false, bArchive, bSingleMailbox, true) == true)
                        {
                            pRestoreData.bRunVerifOnDest = rstOpt.checkVerMir.Checked;
                            m_pDlg = new SMEStatusDlg(m_Agent);
                            m_pDlg.SetType(SMEUICommon.SMEKeyStrings.TASK_TYPE_RESTORE);
                            m_pDlg.SetRestoreInData(pRestoreData, m_Provider.m_strSnapShotName);
                            m_pDlg.SetRestoreStructure(m_Provider.m_rgSGInfo, m_Provider.m_rgLogInfo, m_Provider.m_rgTruncateLogInfo);
                            m_pDlg.m_Launch = this;
                            m_pDlg.Show();
                            m_pDlg.Activate();
                        }
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASESELECTAB_764"));
                }
            }
            catch (Exception e1)
            {
            }
        }

        private void buttonCancel_Click_1(object sender, EventArgs e)
        {
        }

        private void checkMtAutoDB_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fills the form from the provider. The storage group name, backup name and recovery point
        /// boxes are read-only, the temp log box is hidden, and auto-mount starts checked. Each
        /// database gets a checked row whose Tag holds its SmeDatabaseInfo, which the grid handlers
        /// and GetRestoreIndividualDatabase rely on.
        /// </summary>
        private void SMERstDlg_Load(object sender, EventArgs e)
        {
            textSelSG.Text = m_Provider.m_rgSGInfo.strSGName;
            textSelSG.ReadOnly = true;

            textBoxRecoverPoint.ReadOnly = true;

            textBackup.Text = m_Provider.m_strParameter;
            textBackup.ReadOnly = true;

            // Hidden, so the temp path that CheckTempPath, the share creation and the request all
            // use cannot be edited here.
            textTempLog.Visible = false;
            radioUptoMin.Checked = true;
            checkMtAutoDB.Checked = true;
            gridDatabase.Rows.Clear();
            foreach (SmeDatabaseInfo dbInfo in m_Provider.m_rgSGInfo.rgDatabase)
            {
                int nRow = gridDatabase.Rows.Add(true, dbInfo.strDatabaseDisplayName, dbInfo.strEDB);
                // Rows.Add returns the new row's index, and the Tag is attached only after the row
                // exists. That is why gridDatabase_CellValueChanged must tolerate rows with no
                // Tag.
                if (nRow >= 0)
                {
                    gridDatabase.Rows[nRow].Tag = dbInfo;
                }
            }
            labelVerSvr.Text = m_Agent.m_VerData.m_strEseComputer;

            radioUptoMin.Checked = true;
            // A point-to-time backup forces point-in-time and disables up-to-the-minute. Otherwise
            // the up-to-the-minute default set just above stays.
            if (m_Provider.m_bPointToTime)
            {
                radioUptoMin.Enabled = false;
                radioUptoMin.Checked = false;
                radioPointinTime.Enabled = true;
                radioPointinTime.Checked = true;
            }
            textBoxRecoverPoint.Enabled = radioPointinTime.Checked;
            buttonRecoveryPoint.Enabled = radioPointinTime.Checked;
        }
        /// <summary>
        /// Builds a new restore request on every call. It returns false only when a remote backup
        /// is in use and the selected tree node has no "SS_DATA" entry, and even then pRestoreIn is
        /// already assigned but only partly filled.
        /// </summary>
        public Boolean GetRestoreInData(out SmeRestoreStorageGroupInfo pRestoreIn, Boolean bVerify, Boolean bCheckCurrLog, Boolean bRunEse,
                                            Boolean bOverrideEse, Boolean bKeepLog, Boolean bMount, Boolean bArcMode, Boolean bSingleMailboxMode, Boolean bUpdateHeader)
        {
            pRestoreIn = new SmeRestoreStorageGroupInfo();
            pRestoreIn.bUseRemoteBackup = bRestoreRemoteBackup;
            pRestoreIn.bNoLocalAccessToRemoteBackup = bNoLocalAccessToRemoteBackup;//support archive local bkupdir to access remotebkup
            if (pRestoreIn.bUseRemoteBackup == true)
            {
                TreeNode tnode = m_ctrlRestore.treeRestore.SelectedNode;
                SMNode mnode = tnode.Tag as SMNode;
                object objSSData = null;
                // The selected node of the restore tree must carry an SMNode Tag. Its snapshot
                // data supplies the remote backup selection.
                if (mnode.m_Data.TryGetValue("SS_DATA", out objSSData) != true)
                {
                    return false;
                }
                SmeSnapshotDirInfo pRBkInfo = (SmeSnapshotDirInfo)objSSData;
                pRestoreIn.nSelRemoteBackup = pRBkInfo.nSelRemoteBackup;
                pRestoreIn.nRemoteBackup = pRBkInfo.nRemoteBackup;
                // Remote volumes are copied element by element. Example: nRemoteBackup 2 with 3
                // and 1 volumes gives two new entries holding arrays of 3 and 1 new volume
                // objects, each with its own snapshot UUID, storage system and volume name.
                if (pRestoreIn.nSelRemoteBackup != -1 && pRestoreIn.nRemoteBackup > 0)
                {
                    pRestoreIn.bNativeSnapVaultRestore = true;
                    pRestoreIn.pRemoteBackups = new SmSqlNativeRemoteVolumeInfo[pRestoreIn.nRemoteBackup];
                    for (int i = 0; i < pRestoreIn.nRemoteBackup; i++)
                    {
                        pRestoreIn.pRemoteBackups[i] = new SmSqlNativeRemoteVolumeInfo();
                        pRestoreIn.pRemoteBackups[i].nVolumes = pRBkInfo.pRemoteBackups[i].nVolumes;
                        pRestoreIn.pRemoteBackups[i].wszRetentionLevel = pRBkInfo.pRemoteBackups[i].wszRetentionLevel;
                        pRestoreIn.pRemoteBackups[i].pRemoteVolList = new SmSqlRemoteBackupVolume[pRestoreIn.pRemoteBackups[i].nVolumes];
                        for (int j = 0; j < pRestoreIn.pRemoteBackups[i].nVolumes; j++)
                        {
                            pRestoreIn.pRemoteBackups[i].pRemoteVolList[j] = new SmSqlRemoteBackupVolume();
                            pRestoreIn.pRemoteBackups[i].pRemoteVolList[j].SnapshotUUID = pRBkInfo.pRemoteBackups[i].pRemoteVolList[j].SnapshotUUID;
                            pRestoreIn.pRemoteBackups[i].pRemoteVolList[j].wszStorageSystemName = pRBkInfo.pRemoteBackups[i].pRemoteVolList[j].wszStorageSystemName;
                            pRestoreIn.pRemoteBackups[i].pRemoteVolList[j].wszStorageVolumeName = pRBkInfo.pRemoteBackups[i].pRemoteVolList[j].wszStorageVolumeName;
                        }
                    }
                }
            }

            String strInfofilePath = m_Provider.m_strInfoPath;
            String strServer;
            // On a DAG, the request goes to the backup location server when one is known,
            // otherwise to the agent's server, and strDAG records the agent's server.
            if ((m_Agent.m_Data.m_bDAG) && (m_Provider.m_strBackupLocationSvr != null))
            {
                strServer = m_Provider.m_strBackupLocationSvr;
            }
            else
            {
                strServer = m_Agent.m_strServer;
            }
            //as this call is for a dagVirtual object
            if (m_Agent.m_Data.m_bDAG)
            {
                pRestoreIn.strDAG = m_Agent.m_strServer;
            }
            String strTempPath = textTempLog.Text;
            String strEsePC = m_Agent.m_VerData.m_strEseComputer;

            pRestoreIn.strBackupLocationSvr = m_Provider.m_strBackupLocationSvr;
            pRestoreIn.bDAGInternalCall = false;

            pRestoreIn.bstrServer = strServer;
            pRestoreIn.bstrInfoFilePath = strInfofilePath;
            pRestoreIn.bstrTempPath = strTempPath;
            pRestoreIn.bstrEsePC = strEsePC;
            pRestoreIn.TargetExchangeVersionNum = (uint)m_Agent.m_Data.lSpecVersion;
            // Point-in-time is taken from the radio here. GetRestoreIndividualDatabase may later
            // set it to false when only some databases are checked.
            pRestoreIn.bPointToTime = radioPointinTime.Checked;
            pRestoreIn.bVerify = bVerify;
            pRestoreIn.bCheckCurrLog = bCheckCurrLog;
            pRestoreIn.bRunEse = bRunEse;
            pRestoreIn.bOverrideEse = bOverrideEse;
            pRestoreIn.bCheckBackup = bVerLog;//Applies to consistent backups only.
            pRestoreIn.bFastCheck = !bExhVer;
            pRestoreIn.bKeepLog = bKeepLog;//For Restore only. applies to point-in-time
            pRestoreIn.bMount = bMount;
            pRestoreIn.bUpdateHeader = bUpdateHeader;
            pRestoreIn.bSingleMailbox = bSingleMailboxMode;
            pRestoreIn.bArcMode = bArcMode;
            String strRestoreSnapshotName = m_Provider.m_strSnapShotName;
            pRestoreIn.strRstrSnapshotName = strRestoreSnapshotName;
            // The chosen recovery point is sent only when point-in-time is selected and
            // buttonRecoveryPoint_Click has filled its box. Otherwise the request's log name and
            // creation time keep their defaults.
            if (pRestoreIn.bPointToTime && (textBoxRecoverPoint.Text != string.Empty))
            {
                pRestoreIn.strRPLogName = m_RPLogName;
                pRestoreIn.strRPLogCreateTime = m_RPLogCreateTime;
            }

            pRestoreIn.bCancelBackup = bCancelBackup;
            pRestoreIn.bWaitForBackup = bWaitForBackup;

            return true;
        }
        /// <summary>
        /// Collects the checked rows in grid order, copies their display names into the request,
        /// and updates the provider's dismount and up-to-the-minute state. It returns false when
        /// the user declines an empty selection or the request is null.
        /// </summary>
        public Boolean GetRestoreIndividualDatabase(SmeRestoreStorageGroupInfo pRestoreIn)
        {
            Int32 nCheckedDBs = 0;
            Int32 nRows = this.gridDatabase.RowCount;
            List<SmeDatabaseInfo> checkedDBList = new List<SmeDatabaseInfo>();
            for (int j = 0; j < nRows; j++)
            {
                if ((bool)this.gridDatabase.Rows[j].Cells[0].Value == true)
                {
                    nCheckedDBs++;
                    SmeDatabaseInfo pDBInfo = this.gridDatabase.Rows[j].Tag as SmeDatabaseInfo;
                    checkedDBList.Add(pDBInfo);
                }
            }
            // Only on VSS servers: the dismount notice in buttonRestore_Click is flagged whenever
            // at least one database is left unchecked, and cleared otherwise.
            if (m_Agent.m_Data.m_bVSS)
            {
                if (nRows > nCheckedDBs)
                {
                    m_Provider.m_bVSSDismountMsg = true;
                }
                else
                {
                    m_Provider.m_bVSSDismountMsg = false;
                }
            }
            // With nothing checked, answering Yes returns true without touching the request, so
            // cDBs and the name list stay as the request was created. This case is handled before
            // the null check below.
            if (nCheckedDBs == 0)
            {
                // No databases to restore. Hence continue with the restore? 
                if (MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_THEREARENODATAB_1799"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    return true;
                }
                return false;
            }
            if (pRestoreIn == null)
            {
                return false;
            }
            pRestoreIn.cDBs = (uint)nCheckedDBs;
            pRestoreIn.strDatabaseNameList = new string[nCheckedDBs];
            for (Int32 i = 0; i < nCheckedDBs; i++)
            {
                SmeDatabaseInfo pDBInfo = checkedDBList[i];
                pRestoreIn.strDatabaseNameList[i] = pDBInfo.strDatabaseDisplayName;
            }

            // A partial selection cannot be restored to a point in time. Example: cDatabase 3 and
            // 2 checked give cDBs 2, a list of two names, up-to-the-minute only on the provider,
            // and bPointToTime false, whatever the radio said.
            if (m_Provider.m_rgSGInfo.cDatabase != nCheckedDBs)
            {
                m_Provider.EnableUpToMinuteOnly(true);
                pRestoreIn.bPointToTime = false;
            }

            return true;
        }

        private void gridDatabase_CellContentClick_1(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// For a point-to-time backup an information message is shown first, then the selection
        /// dialog opens either way. On OK, the chosen log, its creation time and the new start and
        /// end times are stored, and the box shows the time, a dash, then the log name.
        /// </summary>
        private void buttonRecoveryPoint_Click(object sender, EventArgs e)
        {
            if (m_Provider.m_bPointToTime == true)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_THISBACKUPCANB_765"),
                SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
            SMERstFRPSelectionDlg fpSelDlg = new SMERstFRPSelectionDlg(this);
            if (fpSelDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_RPLogName = fpSelDlg.m_strSelectedRPLogName;
                m_RPLogCreateTime = fpSelDlg.m_strSelectedRP;
                textBoxRecoverPoint.Text = fpSelDlg.m_strSelectedRP + " - " + fpSelDlg.m_strSelectedRPLogName;
                m_strStartTime = fpSelDlg.m_strNewStartTime;
                m_strEndTime = fpSelDlg.m_strNewEndTime;
            }
        }

        /// <summary>
        /// Advanced options are copied into the fields that GetRestoreInData reads only when the
        /// user presses OK. Cancel keeps the previous values.
        /// </summary>
        private void buttonAdvOpt_Click(object sender, EventArgs e)
        {
            SMERstAdvOptions advOptDlg = new SMERstAdvOptions(this);
            if (advOptDlg.ShowDialog() == DialogResult.OK)
            {
                bVerLog = advOptDlg.checkVerLog.Checked;
                bExhVer = advOptDlg.checkExhVer.Checked;
                bCancelBackup = advOptDlg.radioButtonCancelBackup.Checked;
                bWaitForBackup = advOptDlg.radioButtonWaitBackup.Checked;
                bNoLocalAccessToRemoteBackup = advOptDlg.checkBoxArchiveBkupAccess.Checked;
            }
        }
    }
}
