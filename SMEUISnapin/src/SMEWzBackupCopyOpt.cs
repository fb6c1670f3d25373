using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using SMEUICommon;
using SMUIBaseLib;
using SMEStrings;

namespace SMEUISnapin
{
    /// <summary>
    /// User control of the ResultOptions wizard page.
    /// </summary>
    public partial class SMEWzBackupCopyOpt : UserControl, SMUIBaseLib.ISMWizardPage
    {
        /// <summary>
        /// Wizard
        /// </summary>
        protected SMWizBase m_smWz;

        public SMEBackupWz m_Wizard;
        public SMEAgent m_Agent;
        public SMEBkUpTreeProvider m_Provider;

        public SMEWzRstBkupData m_pageData = new SMEWzRstBkupData();
        /// <summary>
        /// Host name to checked state. InitializeCopyBkControls may replace it by ref, and the
        /// servers dialog rewrites it in place.
        /// </summary>
        public Dictionary<string, bool> m_lstCopyBkHosts = new Dictionary<string, bool>();
        /// <summary>
        /// Passed by ref to the duplicate-copy check; once true, that check is skipped for the rest
        /// of this page's life.
        /// </summary>
        bool m_bSecondaryCopyBkExtraWarned;
        // For Secondary Copy Backup feature.
        bool m_bSecondaryCopyBkSupported;
        /// <summary>
        /// Gates the server picker controls, while m_bSecondaryCopyBkSupported gates the saved
        /// request key. Both stay false until InitializeCopyBkControls runs.
        /// </summary>
        bool m_bSecondaryCopyBkServersSupported;

        /// <summary>
        /// Constructor to initialize the page.
        /// </summary>
        public SMEWzBackupCopyOpt()
        {
            // Must precede InitializeComponent, which applies the page's localized resources.
            SMEStrings.StringTable.InitializeCulture(null);
            InitializeComponent();
            SMWzPageMetadata wzPage = new SMWzPageMetadata(this);
            // ActionNext, ActionBack and IsNextSet read the metadata back from Tag, so Tag must
            // not be reused for anything else.
            this.Tag = wzPage;
        }
        #region Public properties
        /// <summary>
        /// Interface to access Restore Wizard
        /// </summary>
        public SMEWzRstBkupData WzPageData
        {
            get
            {
                return m_pageData;
            }

            set
            {
                m_pageData = value;
            }

        }


        #endregion Public properties
        #region ISMWizardPage Implementation

        /// <summary>
        /// Runs each time the page is shown and needs Initialize to have set m_Agent.
        /// </summary>
        public void OnActivatePage()
        {
            // Initialize the delete retention controls.
            SMEBkCopyRemote.InitializeDeleteRetention(ref comboxDelExcess, ref comboxDelOlder, ref rdbtnDelExcess, ref rdbtnDelOlder, m_Agent.m_strServer, true);
        }

        public SMWizBase WzBase
        {
            get
            {
                return m_smWz;
            }
            set
            {
                m_smWz = value;
            }
        }

        /// <summary>
        /// Gets the wizard page navigation test.
        /// </summary>
        /// <value></value>
        public string NavigationID
        {
            get
            {
                return StringTable.GetString("SMEUISNAPIN_BACKUPORVERIFY_4002");
            }
        }

        /// <summary>
        /// Gets the Title to appear of in top section of wizard page.
        /// </summary>
        /// <value></value>
        public string PageTitle
        {
            get
            {
                return StringTable.GetString("SMEUISNAPIN_BACKUPORVERIFY_1230");
            }
        }

        /// <summary>
        /// Gets a value indicating whether to show the Help button on wizard.
        /// </summary>
        /// <value></value>
        public bool ShowHelp
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to show the Back button.
        /// </summary>
        /// <value></value>
        public bool ShowBack
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to show the Next button.
        /// </summary>
        /// <value></value>
        public bool ShowNext
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to show the Finish button.
        /// </summary>
        /// <value></value>
        public bool ShowFinish
        {
            get
            {

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to show the Cancel button.
        /// </summary>
        /// <value></value>
        public bool ShowCancel
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Method called from wizard to initialize
        /// </summary>
        /// <param name="smWz">this</param>
        public void Initialize(SMWizBase smWz)
        {

            m_smWz = smWz;
            // Only an SMEBackupWz works here: for any other wizard the cast gives null and the
            // next line throws.
            m_Wizard = m_smWz as SMEBackupWz;
            m_Provider = m_Wizard.m_Provider;
            m_Agent = m_Wizard.m_Agent;

        }


        /// <summary>
        /// Method called from wizard when Next, Back, Finish, Cancel are clicked.
        /// If true, wizard will proceed. If false, wizard will remain in its place.
        /// </summary>
        public bool ValidatePageSettings()
        {

            // The duplicate-copy prompt applies only to a DAG with copy backup checked. The warned
            // flag is tested first and passed by ref, so once it is true the prompt is skipped.
            // Returning false keeps the wizard on this page.
            if (!m_bSecondaryCopyBkExtraWarned &&
                chkboxCopyBackup.Checked &&
                m_Agent.m_Data.m_bDAG &&
                !SMEBkCopyRemote.IsContinueOnDuplicateCopyBackups(ref m_bSecondaryCopyBkExtraWarned,
                                                                  m_Wizard.m_lstSelSGs,
                                                                  m_Wizard.m_lstExchHosts,
                                                                  this))
            {
                return false;
            }

            // Settings are written to the server's configuration during validation, so a failed
            // write also keeps the wizard on this page.
            if (!SaveSettings()) return false;

            return true;
        }

        public bool SaveSettings()
        {
           string delRetention;
            // Set the secondary copy backup delete on local registry store on active server.
            if (chkboxDeleteExpiredBackups.Enabled && chkboxDeleteExpiredBackups.Checked)
            {
                delRetention = "7";
                if (rdbtnDelExcess.Checked)
                    delRetention = comboxDelExcess.Text;
                else
                    delRetention = comboxDelOlder.Text;

                // The combo text is passed as typed; rdbtnDelExcess.Checked tells which of the two
                // modes it belongs to.
                if (!SMEBkCopyRemote.SetRegistrySecondaryCopyBkDelete(this,
                                                          m_Agent.m_strServer,
                                                          false, // speciifes the active server
                                                          rdbtnDelExcess.Checked,
                                                          delRetention))
                {
                    // A failure here stops before the host list and the request key are written.
                    return false;
                    // don't want to save the setting if we can't save the registry setting locally
                }
            }

            // Set the secondary copy backup on the local registry store on active server.
            if (chkboxCopyBackup.Enabled &&
                chkboxCopyBackup.Checked &&
                txboxCopyBackupServers.Enabled &&
                !SMEBkCopyRemote.SetRegistrySecondaryCopyBkHosts(this,
                                                      m_Agent.m_strServer,
                                                      true,
                                                      m_lstCopyBkHosts))
            {
                // The host list is written only while its text box is enabled; a failure here
                // leaves the request key below unwritten.
                return false;
            }

            // Save to the registry the secondary copy backup setting for future wizard instances.
            uint newCopyBackupSetting = 0;

            // The key falls back to 0 unless a new backup is being created with the option enabled
            // and supported; Convert.ToUInt32 maps the checkbox to 1 or 0.
            if (m_Wizard.ctlBkOptions.radioCreateBackUp.Checked && chkboxCopyBackup.Enabled && m_bSecondaryCopyBkSupported)
            {
                newCopyBackupSetting = Convert.ToUInt32(chkboxCopyBackup.Checked);
            }
            // Written on every successful save, even when 0, so later wizard instances start from
            // this choice.
            SMEUICommon.SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEUICommon.SMEKeyStrings.CLIENT_CPBK_REQUEST_KEY,
                                        newCopyBackupSetting);
            return true;
        }


        /// <summary>
        /// Next button is clicked - carry out accordingly.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                // Returning from inside try still runs finally, so the cursor is reset on every
                // path.
                if (!ValidatePageSettings())
                {
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;
                SMWzPageMetadata currPage = this.Tag as SMWzPageMetadata;
                //disable the backup all  option if a backup is selected
                if (m_Wizard.ctlBkOptions.radioCreateBackUp.Checked == true)
                {
                    //the all option is not valid with the backup option so uncheck
                    if (m_Wizard.ctlBkMgmtGroup.radioAll.Checked == true)
                        m_Wizard.ctlBkMgmtGroup.radioStandard.Checked = true;

                    // The selection is moved off radioAll before hiding it, so a hidden button is
                    // never the one left checked.
                    m_Wizard.ctlBkMgmtGroup.radioAll.Visible = false;
                }
                else
                {
                    m_Wizard.ctlBkMgmtGroup.radioAll.Visible = true;
                }

                currPage.m_panelCurrent.Visible = false;
                m_smWz.AddtoWizard(this, m_Wizard.ctlBkMgmtGroup);
            }
            catch (Exception ex)
            {
                // Any failure while validating, saving or moving to the next page lands here and
                // leaves the wizard on this page.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1845") +
                        StringTable.GetString("SMEUISNAPIN_DETAILS_542")
                         + ex.Message,
                        StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                         MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Back button is clicked - carry out accordingly.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata currPage = this.Tag as SMWzPageMetadata;
            // hide the control so that history back works correctly
            currPage.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(currPage.m_wzPrev, true);
        }

        /// <summary>
        /// Cancel button is clicked - carry out accordingly.
        /// </summary>
        /// <returns></returns>
        public bool ActionCancel()
        {
            return true;
        }

        /// <summary>
        /// Finish button is clicked - carry out accordingly.
        /// </summary>
        /// <returns></returns>
        public bool ActionFinish()
        {
            return true;
        }

        /// <summary>
        /// Internal helper to determine if next page is available to navigate to.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMWzPageMetadata currPage = this.Tag as SMWzPageMetadata;
                if (currPage == null)
                    return false;
                if (currPage.m_wzNext == null)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Help button is clicked - bring up appropriate help.
        /// </summary>
        /// <returns></returns>
        public void ActionHelp()
        {
            string strMsg = StringTable.GetString("SMEUISNAPIN_PLEASEREFERTO_4158");
            SmeExceptionHandler.ShowMsg(this,
                        strMsg,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
            System.Windows.Forms.Help.ShowHelp(this, SMEUICommon.SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-C4A5BEA2-7558-40F6-AB5C-8C59498DF906.html");
        }

        #endregion ISMWizardPage Implementation

        #region Private methods

        /// <summary>
        /// Wired to tableRst.Paint in the designer code; removing it needs that hookup removed too.
        /// </summary>
        private void tableRst_Paint(object sender, PaintEventArgs e)
        {

        }


        #endregion Private methods

        #region configure secondary backup

        private void chkboxCopyBackup_CheckedChanged(object sender, EventArgs e)
        {
            bool enable = chkboxCopyBackup.Checked;
            chkboxCopyBkArchive.Enabled = enable;

            // Gets the delete checkbox state as it was before the reset below.
            SMEBkCopyRemote.EnableCopyBkDeleteRetention(enable, chkboxDeleteExpiredBackups.Checked,ref rdbtnDelExcess,ref rdbtnDelOlder, ref comboxDelExcess, ref comboxDelOlder, ref chkboxDeleteExpiredBackups);

            // Server selection stays disabled when servers are unsupported, whatever the checkbox
            // says.
            bool enableServerCtls = m_bSecondaryCopyBkServersSupported ? enable : false;
            SMEBkCopyRemote.EnableCopyBkServers(enableServerCtls, ref lblCopyBackupServers, ref btnCopyBackupServers, ref txboxCopyBackupServers);
            if (!enable)
            {
                // When the delete box was checked, unchecking it fires
                // chkboxDeleteExpiredBackups_CheckedChanged, which disables the retention radios
                // and combos.
                chkboxDeleteExpiredBackups.Checked = enable;
                chkboxCopyBkArchive.Checked = enable;
            }
        }

        /// <summary>
        /// This needs to be followed up by call to LockDownControl in case some of the controls should be locked down.
        /// </summary>
        public void InitializeControl()
        {
            InitializeCopyBkControls();
        }

        /// <summary>
        /// Return delete retention amt in GB, -1 if unspecified. Beware: data loss may occur if attempt to delete all!
        /// </summary>
        /// <returns></returns>
        public float GetSecondaryCopyBkDeleteAmt()
        {
            // -1 means no deletion. It is forced back to -1 whenever a secondary copy is not
            // selected, whatever the controls hold.
            float backupDeleteAmt = -1;
            bool unitsGB = false;

            SMEBkCopyRemote.GetCopyBkDelRetention(ref unitsGB, ref backupDeleteAmt, chkboxDeleteExpiredBackups,
                rdbtnDelExcess,comboxDelExcess, comboxDelOlder);

            // We are not doing deletion of the original backup.
            if (!IsSecondaryCopyBkSelected())
            {
                backupDeleteAmt = -1;
            }

            return backupDeleteAmt;
        }

        /// <summary>
        /// A checked but disabled box counts as not requested.
        /// </summary>
        public bool GetCopyBackupRequested() { return chkboxCopyBackup.Enabled && chkboxCopyBackup.Checked; }

        public bool IsSecondaryCopyBkSelected()
        {
            // Also requires radioCreateBackUp on ctlBkOptions.
            return m_Wizard.ctlBkOptions.radioCreateBackUp.Checked && GetCopyBackupRequested();
        }

        public bool GetCopyBackupArchiveToSnapvaultDsRequested()
        {
            // Archive applies only on top of a requested copy backup.
            return GetCopyBackupRequested() && chkboxCopyBkArchive.Enabled && chkboxCopyBkArchive.Checked;
        }

        /// <summary>
        /// Initialize the Secondary Copy Backup settings.
        /// </summary>
        private void InitializeCopyBkControls()
        {
            // Sets both support flags and may replace the host map, so the gating in SaveSettings
            // and chkboxCopyBackup_CheckedChanged depends on this having run.
            SMEBkCopyRemote.InitializeCopyBkControlsCommon(ref m_bSecondaryCopyBkSupported,
                                                            ref m_bSecondaryCopyBkServersSupported,
                                                            ref m_lstCopyBkHosts,
                                                            ref chkboxCopyBackup,
                                                            ref chkboxDeleteExpiredBackups,
                                                            ref chkboxCopyBkArchive,
                                                            ref lblCopyBackupServers,
                                                            ref txboxCopyBackupServers,
                                                            ref btnCopyBackupServers,
                                                            ref rdbtnDelExcess, ref rdbtnDelOlder, ref comboxDelExcess, ref comboxDelOlder,
                                                            m_Agent);
        }

        private void rbtnDelOlder_CheckedChanged(object sender, EventArgs e)
        {
            comboxDelOlder.Enabled = rdbtnDelOlder.Checked;
        }


        private void rbtnDelExcess_CheckedChanged(object sender, EventArgs e)
        {
            comboxDelExcess.Enabled = rdbtnDelExcess.Checked;
        }


        private void chkboxDeleteExpiredBackups_CheckedChanged(object sender, EventArgs e)
        {
            bool enableDelRetention = chkboxDeleteExpiredBackups.Checked;
            if (enableDelRetention)
            {
                rdbtnDelOlder.Enabled = true;
                rdbtnDelExcess.Enabled = true;

                bool useExcess = rdbtnDelExcess.Checked;

                // If both are checked (via registry import), default to excess count mode
                if (rdbtnDelExcess.Checked == rdbtnDelOlder.Checked) useExcess = true;

                // Exactly one combo ends up enabled; when neither radio is checked useExcess is
                // also true, so excess-count mode is the default.
                comboxDelOlder.Enabled = !useExcess;
                comboxDelExcess.Enabled = useExcess;

            }
            else
            {
                rdbtnDelExcess.Enabled = false;
                rdbtnDelOlder.Enabled = false;
                comboxDelOlder.Enabled = false;
                comboxDelExcess.Enabled = false;
            }
        }

        /// <summary>
        /// Invoke the dialog for the Secondary Backup Servers selection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCopyBackupServers_Click(object sender, EventArgs e)
        {
            // The dialog gets this same dictionary and on OK clears and refills it in place, so
            // the list is already updated before the assignment below; Cancel leaves it untouched.
            SMEBkCopyHostsDlg copyBkHostsDlg = new SMEBkCopyHostsDlg(m_lstCopyBkHosts, m_Agent);

            // Closing the dialog from its title bar also yields Cancel, so only OK refreshes the
            // text box.
            if (DialogResult.Cancel != copyBkHostsDlg.ShowDialog(this))
            {
                m_lstCopyBkHosts = copyBkHostsDlg.m_lstCopyBkHosts;
                SMEBkCopyRemote.FillCopyBkHostsTextBox(ref txboxCopyBackupServers, m_lstCopyBkHosts);
            }
        }
        #endregion

    }
}
