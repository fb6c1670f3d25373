/*
 * A wizard page for control files: it can import configuration from an XML control file, export
 * the current server's configuration to one, or skip control files and go on to the regular
 * configuration pages. The check box and radio handlers keep the enabled state of the controls,
 * m_bImport and a default export path in step. The advanced-options dialog sets the section flags,
 * which are folded into the m_eSection bit mask. On Next, ActionNext checks the path and then
 * calls ImportConfigFromControlFile or ExportToControlFile. Both build client-side settings, call
 * the configure service with the mask, and use what it returns. A successful export closes the
 * wizard, while a successful import, or no control file at all, moves on to the verification page
 * or the confirmation page.
 */
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using SMEUICommon;
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;
using System.Windows.Forms;

namespace SMEUISnapin
{
    public partial class SMEWzConfigImpExpCtrlFile : UserControl, SMUIBaseLib.ISMWizardPage
    {
        /// <summary>
        /// Wizard host, set by the WzBase setter or by Initialize; used to enable Back and to add
        /// or show pages, so it must be set before OnActivatePage or ActionNext run.
        /// </summary>
        protected SMUIBaseLib.SMWizBase m_smWz;

        /// <summary>
        /// Agent for the managed server: it supplies the server and Exchange host names, the data
        /// that feeds the label and the service calls, and the service proxy. An import also
        /// overwrites its verification, mount point and report folder data.
        /// </summary>
        public SMEAgent m_Agent;
        /// <summary>
        /// Set by Initialize through an 'as' cast, so it is null when the host is not an
        /// SMEConfigureWz; ActionNext and the import reach other pages (ctlVer, ctlEnd, ctlMove,
        /// ctlAuto, ctlMonitor) and Close through it.
        /// </summary>
        public SMEConfigureWz m_Wizard;

        /// <summary>
        /// True while control-file mode is on and the export radio is not checked; the browse
        /// dialog uses it to decide whether the chosen file must already exist.
        /// </summary>
        public bool m_bImport = true;
        /// <summary>
        /// Section flags that mirror the advanced dialog's check boxes; each one maps to one bit of
        /// m_eSection. They start true to match the default mask, which has all eight bits set.
        /// </summary>
        public bool m_bStorage = true;
        public bool m_bNotify = true;
        public bool m_bVerify = true;
        public bool m_bReport = true;
        public bool m_bBackup = true;
        /// <summary>
        /// This flag drives the CONTROL_FILE_DEST_VOL bit, not a bit with its own name.
        /// </summary>
        public bool m_bSnapMir = true;
        public bool m_bSchedJobs = true;
        public bool m_bMonitor = true;
        /// <summary>
        /// Set to true only by an import whose service call returned both the Exchange info and the
        /// LUN list.
        /// </summary>
        public bool m_bStorageImported = false;

        /// <summary>
        /// Bit mask of the sections passed to the configure service for import and export.
        /// buttonAdv_Click rebuilds it from the eight flags, and a value of zero stops both
        /// operations before any service call.
        /// </summary>
        public CONTROL_FILE_SECTION m_eSection = CONTROL_FILE_SECTION.CONTROL_FILE_STORAGE | CONTROL_FILE_SECTION.CONTROL_FILE_NOTIFY |
            CONTROL_FILE_SECTION.CONTROL_FILE_VERIFY | CONTROL_FILE_SECTION.CONTROL_FILE_REPORT | CONTROL_FILE_SECTION.CONTROL_FILE_BACKUP |
            CONTROL_FILE_SECTION.CONTROL_FILE_DEST_VOL | CONTROL_FILE_SECTION.CONTROL_FILE_SCHE_JOBS | CONTROL_FILE_SECTION.CONTROL_FILE_MONITOR;
        /// <summary>
        /// Filled through the out parameters of ValidateConfigure during import. The section checks
        /// read them, and the storage pair is handed on to the move page.
        /// </summary>
        public SmwCommonConfigure m_commConfig = null;
        public SmeExchangeInfo m_exchInfo = null;
        public SmeSnapMirrorVolumeList m_snapMirrorVolumeList = null;
        public SmeLunList m_vldList = null;

        /// <summary>
        /// The caller supplies the agent; the page keeps it for labels and service calls.
        /// </summary>
        public SMEWzConfigImpExpCtrlFile(SMEAgent exAgent)
        {
            m_Agent = exAgent;
            // The string table is prepared before the controls are built and before any GetString
            // call on this page.
            StringTable.InitializeCulture(null);
            InitializeComponent();
            // Add the metadata to the panel's tag
            SMUIBaseLib.SMWzPageMetadata pageMetadata = new SMUIBaseLib.SMWzPageMetadata(this);
            // ActionNext and ActionBack hide this page through m_panelCurrent, so it must point at
            // this control.
            pageMetadata.m_panelCurrent = this;
            // Metadata stored in Tag is where the page finds its neighbours: ActionBack reads
            // m_wzPrev from it and IsNextSet reads m_wzNext.
            this.Tag = pageMetadata;
        }

        #region ISMWizardPage Members

        // gives the referance of current wizard to the page
        public SMUIBaseLib.SMWizBase WzBase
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

        // this is the id for this page, which the wizard will use to navigate between pages
        public string NavigationID
        {
            get
            {
                return StringTable.GetString("SMEUISNAPIN_CONFIG_IMPEXP_3029");
            }
        }


        // this title is displayed at top right corner of the wizard
        public string PageTitle
        {
            get
            {
                return StringTable.GetString("SMEUISNAPIN_CONFIG_IMPEXP_TITLE_3030");
            }
        }

        // this tells the wizard that help button to be enabled for this page or not
        public bool ShowHelp
        {
            get
            {
                return true;
            }
        }

        // this tells the wizard that back button to be enabled for this page or not
        public bool ShowBack
        {
            get
            {
                return true;
            }
        }

        // this tells the wizard that next button to be enabled for this page or not
        public bool ShowNext
        {
            get
            {
                return true;
            }
        }

        // this tells the wizard that finish button to be enabled for this page or not
        public bool ShowFinish
        {
            get
            {
                return false;
            }
        }

        // this tells the wizard that cancel button to be enabled for this page or not
        public bool ShowCancel
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region ISMUserControl Members

        // this is called when this user control is displayed at the first time
        public void Initialize(SMUIBaseLib.SMWizBase smWz)
        {
            // The cast gives null for any other wizard type; every later use of m_Wizard depends
            // on it being an SMEConfigureWz.
            m_smWz = smWz;
            m_Wizard = m_smWz as SMEConfigureWz;
        }

        // this is called when this user control is activated, set the previous and next controls
        // also update your control values here, from public members
        public void OnActivatePage()
        {
            // Only Back is touched here; the page's own controls are not reloaded, so whatever the
            // user entered stays when the page is shown again.
            m_smWz.btnBack.Enabled = true;
        }

        // this is called when the user control is set to next or finish, need to update data to public members
        public bool ProcessPage()
        {
            // No page data needs copying out, so this always returns true; ActionNext still checks
            // it before navigating.
            return true;
        }

        // this is called when Next button is clicked
        public void ActionNext()
        {
            // Checks run in order: empty path, .xml extension, then the mode-specific steps. Any
            // failed check shows a message and returns, which leaves the wizard on this page.
            try
            {
                // With control files off, none of the checks below run and control goes straight
                // to navigation.
                if (checkUseControlFile.Checked)
                {
                    // Null and zero-length are both rejected; a path of only spaces passes this
                    // check and fails at the extension test.
                    if ((textFilePath.Text == null) || (textFilePath.Text == String.Empty))
                    {
                        MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASESPECIFYA_908"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }

                    // ToLower makes the test case-insensitive: "C:\cfg\A.XML" passes, while
                    // "a.xml.bak" and "a.txt" fail.
                    if (!textFilePath.Text.ToLower().EndsWith(".xml"))
                    {
                        MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASESPECIFYA_909"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }

                    if (radioImport.Checked)
                    {
                        // An import needs an existing file to read; a missing file ends the step
                        // here, before the wait cursor or any service call.
                        if (!File.Exists(textFilePath.Text))
                        {
                            string strMsg2 = String.Format(StringTable.GetString("SMEUISNAPIN_FILE_1253"), textFilePath.Text.ToString());
                            MessageBox.Show(strMsg2, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Question);
                            return;
                        }

                        // Reset to the default cursor in the finally block, whichever way the
                        // method leaves.
                        Cursor.Current = Cursors.WaitCursor;

                       
                        // A false result means the import has already shown its own message. On
                        // true there is no return here, so control falls through to navigation
                        // below.
                        if (!ImportConfigFromControlFile(textFilePath.Text))
                        {
                            return;
                        }
                    }
                    else if (radioExport.Checked)
                    {
                        // Writing an existing file needs an explicit Yes; No or closing the box
                        // leaves the file and the page as they are.
                        if (File.Exists(textFilePath.Text))
                        {
                            string strMsg2 = String.Format(StringTable.GetString("SMEUISNAPIN_FILE_1254"), textFilePath.Text.ToString());
                            DialogResult yesno = MessageBox.Show(strMsg2, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (yesno != DialogResult.Yes)
                            {
                                return;
                            }
                        }

                        Cursor.Current = Cursors.WaitCursor;

                        // On failure ExportToControlFile has already reported the problem, so the
                        // page just stays open.
                        if (!ExportToControlFile(textFilePath.Text))
                        {
                            return;
                        }

                        // A successful export ends the wizard here; the navigation code below
                        // never runs for export.
                        m_Wizard.Close();
                        return;
                    }
                }

                if (!ProcessPage())
                {
                    return;
                }

                // get the current panel and add the next panel according to the condition
                SMUIBaseLib.SMWzPageMetadata pageMetadata = (this.Tag as SMUIBaseLib.SMWzPageMetadata);
                // The current panel is hidden before the next one is added, so only one page
                // shows.
                pageMetadata.m_panelCurrent.Visible = false;

                // Routing: with control files off, or with review asked for, the verification page
                // comes next. An import without review jumps to the confirmation page. Export has
                // already returned above, so only these two cases reach this point.
                if (!checkUseControlFile.Checked || checkReviewConfig.Checked)
                {
                    SMEWzConfigVer initPage = m_Wizard.ctlVer;
                    m_smWz.AddtoWizard(this, initPage);
                }
                else if (checkUseControlFile.Checked && radioImport.Checked)
                {
                    SMEWzConfigConfirm reportPage = m_Wizard.ctlEnd;
                    m_smWz.AddtoWizard(this, reportPage);
                }
            }
            catch (Exception e)
            {
                // Exceptions from the checks, the import or the navigation calls all end here with
                // one generic message, and the wizard stays on this page.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_FAILEDTOIMPORTO_1871") + StringTable.GetString("SMEUISNAPIN_DETAILS_563") + e.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs after both the early returns and exceptions, so the wait cursor set above
                // never stays on.
                Cursor.Current = Cursors.Default;
            }
        }

        // this is called when Back button is clicked
        public void ActionBack()
        {
            // get the current panel and move back
            SMUIBaseLib.SMWzPageMetadata pageMetadata = (this.Tag as SMUIBaseLib.SMWzPageMetadata);
            // This page hides itself, then the host shows the page saved as previous in the
            // metadata.
            pageMetadata.m_panelCurrent.Visible = false;

            m_smWz.ShowWizardPage(pageMetadata.m_wzPrev);
        }

        // this is called when Cancel button is clicked, return true if you want to cancel the wizard, otherwise false
        public bool ActionCancel()
        {
            // This page holds nothing that must be saved, so cancelling is always allowed.
            return true;
        }

        //this is called when Finish button is clicked
        public bool ActionFinish()
        {
            // This page never shows Finish, but the interface still needs an answer; true accepts
            // it.
            return true;
        }

        #endregion

        /// <summary>
        /// True only when Tag holds page metadata and that metadata has a next page set; the 'as'
        /// cast gives null for any other Tag content.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMUIBaseLib.SMWzPageMetadata pageMetadata = (this.Tag as SMUIBaseLib.SMWzPageMetadata);
                if (pageMetadata == null)
                {
                    return false;
                }
                if (pageMetadata.m_wzNext == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Opens one topic page under the online help base URL held in SMEKeyStrings.
        /// </summary>
        public void ActionHelp()
        {
            // Display the online help web page
            Help.ShowHelp(this, SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-E3D81390-8C76-4477-9A9B-60652059636E.html");

        }

        /// <summary>
        /// Opens a file dialog that starts in the assembly's directory and puts the chosen path in
        /// the text box.
        /// </summary>
        private void buttonBrwCtrlFile_Click(object sender, EventArgs e)
        {
            try
            {
                // CodeBase is a URI string rather than a plain path. GetDirectoryName leaves a
                // directory string that starts with the "file:\" prefix, and Substring removes the
                // prefix's six characters to leave a local directory. A shorter string makes
                // Substring throw, which the catch below reports.
                string appPath = Assembly.GetExecutingAssembly().CodeBase;
                string path = Path.GetDirectoryName(appPath);
                string prefix = @"file:\";
                appPath = path.Substring(prefix.Length);

		        OpenFileDialog dialog = new OpenFileDialog();

                dialog.InitialDirectory = appPath;
                dialog.Title = StringTable.GetString("SMEUISNAPIN_CTRLFILE_PATH_3031");
                dialog.Filter = StringTable.GetString("SMEUISNAPIN_XMLFILES_3083");
                dialog.FilterIndex = 1;
                // RestoreDirectory puts the process's current directory back after the dialog
                // closes. This matters because radioExport_CheckedChanged builds its default path
                // from Directory.GetCurrentDirectory.
                dialog.RestoreDirectory = true;
                dialog.Multiselect = false;
                // Import must pick an existing file; export may name a new one, so the existence
                // check is only on when m_bImport is true.
                if (m_bImport)
                {
                    dialog.CheckFileExists = true;
                }
                else
                {
                    dialog.CheckFileExists = false;
                }
                dialog.CheckPathExists = true;

                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // Only an OK result changes the text box; Cancel keeps the previous path.
                    textFilePath.Text = dialog.FileName;
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the path handling and from the dialog itself.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1872") + StringTable.GetString("SMEUISNAPIN_DETAILS_564") + ex.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Lets the user choose which sections take part, then folds the eight flags back into
        /// m_eSection.
        /// </summary>
        public void buttonAdv_Click(object sender, EventArgs e)
        {
            try
            {
                SMEConfigImportExportAdvOption optionWndw = new SMEConfigImportExportAdvOption();

                // The dialog opens with the page's current choices, so a second visit shows what
                // was picked before.
                optionWndw.checkStorageLayout.Checked = m_bStorage;
                optionWndw.checkNotifySettings.Checked = m_bNotify;
                optionWndw.checkVerifySettings.Checked = m_bVerify;
                optionWndw.checkReportFolder.Checked = m_bReport;
                optionWndw.checkBackupSettings.Checked = m_bBackup;
                optionWndw.checkSnapMirrorVol.Checked = m_bSnapMir;
                optionWndw.checkScheduleJobs.Checked = m_bSchedJobs;
                optionWndw.checkMonitor.Checked = m_bMonitor;

                DialogResult result = optionWndw.ShowDialog();
                // On Cancel the flags keep their old values.
                if (result == DialogResult.OK)
                {
                    m_bStorage = optionWndw.checkStorageLayout.Checked;
                    m_bNotify = optionWndw.checkNotifySettings.Checked;
                    m_bVerify = optionWndw.checkVerifySettings.Checked;
                    m_bReport = optionWndw.checkReportFolder.Checked;
                    m_bBackup = optionWndw.checkBackupSettings.Checked;
                    m_bSnapMir = optionWndw.checkSnapMirrorVol.Checked;
                    m_bSchedJobs = optionWndw.checkScheduleJobs.Checked;
                    m_bMonitor = optionWndw.checkMonitor.Checked;
                }

                // The mask is rebuilt from the flags after both OK and Cancel. After Cancel the
                // flags are unchanged, so the mask comes out the same. Clearing only Notify and
                // Monitor, for example, leaves the other six bits set.
                if (m_bStorage)
                {
                    m_eSection |= CONTROL_FILE_SECTION.CONTROL_FILE_STORAGE;
                }
                else
                {
                    m_eSection &= ~CONTROL_FILE_SECTION.CONTROL_FILE_STORAGE;
                }
                if (m_bNotify)
                {
                    m_eSection |= CONTROL_FILE_SECTION.CONTROL_FILE_NOTIFY;
                }
                else
                {
                    m_eSection &= ~CONTROL_FILE_SECTION.CONTROL_FILE_NOTIFY;
                }
                if (m_bVerify)
                {
                    m_eSection |= CONTROL_FILE_SECTION.CONTROL_FILE_VERIFY;
                }
                else
                {
                    m_eSection &= ~CONTROL_FILE_SECTION.CONTROL_FILE_VERIFY;
                }
                if (m_bReport)
                {
                    m_eSection |= CONTROL_FILE_SECTION.CONTROL_FILE_REPORT;
                }
                else
                {
                    m_eSection &= ~CONTROL_FILE_SECTION.CONTROL_FILE_REPORT;
                }
                if (m_bBackup)
                {
                    m_eSection |= CONTROL_FILE_SECTION.CONTROL_FILE_BACKUP;
                }
                else
                {
                    m_eSection &= ~CONTROL_FILE_SECTION.CONTROL_FILE_BACKUP;
                }
                // The SnapMirror flag sets and clears CONTROL_FILE_DEST_VOL.
                if (m_bSnapMir)
                {
                    m_eSection |= CONTROL_FILE_SECTION.CONTROL_FILE_DEST_VOL;
                }
                else
                {
                    m_eSection &= ~CONTROL_FILE_SECTION.CONTROL_FILE_DEST_VOL;
                }
                if (m_bSchedJobs)
                {
                    m_eSection |= CONTROL_FILE_SECTION.CONTROL_FILE_SCHE_JOBS;
                }
                else
                {
                    m_eSection &= ~CONTROL_FILE_SECTION.CONTROL_FILE_SCHE_JOBS;
                }
                if (m_bMonitor)
                {
                    m_eSection |= CONTROL_FILE_SECTION.CONTROL_FILE_MONITOR;
                }
                else
                {
                    m_eSection &= ~CONTROL_FILE_SECTION.CONTROL_FILE_MONITOR;
                }
            }
            catch (Exception ex)
            {
                // Any failure while building or showing the dialog is reported here; the flags and
                // mask keep whatever state they had reached.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1873") + StringTable.GetString("SMEUISNAPIN_DETAILS_565") + ex.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets the page's starting state: control-file mode on, import selected and review
        /// checked.
        /// </summary>
        private void SMEWzConfigImpExpCtrlFile_Load(object sender, EventArgs e)
        {
            try
            {

                string lhs = m_Agent.m_Data.strExchHost;
                // The label names the Exchange host the page works on, taken from the agent's
                // data.
                labelCurrentServer.Text = String.Format(StringTable.GetString("SMEUISNAPIN_EXCHANGESERVER_1255"), lhs);

                // These enable lines follow the same rule as checkUseControlFile_CheckedChanged,
                // so the control-file controls open enabled.
                checkUseControlFile.Checked = true;
                textFilePath.Enabled = checkUseControlFile.Checked;
                radioImport.Enabled = checkUseControlFile.Checked;
                radioExport.Enabled = checkUseControlFile.Checked;
                buttonBrwCtrlFile.Enabled = checkUseControlFile.Checked;
                buttonAdv.Enabled = checkUseControlFile.Checked;
                checkReviewConfig.Enabled = checkUseControlFile.Checked;

                radioImport.Checked = true;
                // Review follows the import choice, so it starts checked, matching what
                // radioExport_CheckedChanged does when import is selected.
                checkReviewConfig.Checked = radioImport.Checked;

                // With control files on and import just chosen, this gives m_bImport = true.
                if (checkUseControlFile.Checked)
                {
                    m_bImport = radioExport.Checked ? false : true;
                }
                else
                {
                    m_bImport = false;
                }
            }
            catch (Exception ex)
            {
                // A missing agent or missing host data ends up here; the controls keep whatever
                // state they had reached.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1874") + StringTable.GetString("SMEUISNAPIN_DETAILS_566") + ex.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void checkUseControlFile_CheckedChanged(object sender, EventArgs e)
        {
            // All six control-file controls follow this check box, so switching it off greys out
            // the path, mode, browse, advanced and review controls together.
            textFilePath.Enabled = checkUseControlFile.Checked;
            radioImport.Enabled = checkUseControlFile.Checked;
            radioExport.Enabled = checkUseControlFile.Checked;
            buttonBrwCtrlFile.Enabled = checkUseControlFile.Checked;
            buttonAdv.Enabled = checkUseControlFile.Checked;
            checkReviewConfig.Enabled = checkUseControlFile.Checked;
            // m_bImport is true only in control-file mode with export not selected; turning
            // control files off also clears it, and the browse dialog reads it.
            if (checkUseControlFile.Checked)
            {
                m_bImport = radioExport.Checked ? false : true;
            }
            else
            {
                m_bImport = false;
            }
        }

        /// <summary>
        /// Runs both when export gets checked and when it loses the check, so it handles switching
        /// in either direction.
        /// </summary>
        private void radioExport_CheckedChanged(object sender, EventArgs e)
        {
            // Review only applies to import: selecting export disables and clears it, and
            // returning to import enables and checks it again.
            checkReviewConfig.Enabled = !radioExport.Checked;
            checkReviewConfig.Checked = !radioExport.Checked;
            m_bImport = radioExport.Checked ? false : true;
            if (radioExport.Checked)
            {
                // The default export file is placed in the process's current working directory.
                string strCurrentPath = Directory.GetCurrentDirectory();
                // Each date part is padded to two digits with a leading "0": month 7 gives "07_"
                // and day 12 gives "12_". A four-digit year is longer than one digit, so it passes
                // unchanged.
                string tempStr = DateTime.Now.Month.ToString();
                string formatStr = string.Format("{0}_", tempStr.Length < 2 ? "0" + tempStr : tempStr);
                tempStr = DateTime.Now.Day.ToString();
                formatStr += string.Format("{0}_", tempStr.Length < 2 ? "0" + tempStr : tempStr);
                tempStr = DateTime.Now.Year.ToString();
                formatStr += string.Format("{0}_", tempStr.Length < 2 ? "0" + tempStr : tempStr);

                // The time parts are joined with dots and padded the same way: hour 9, minute 5
                // and second 30 give "09.05.30".
                tempStr = DateTime.Now.Hour.ToString();
                formatStr += string.Format("{0}.", tempStr.Length < 2 ? "0" + tempStr : tempStr);
                tempStr = DateTime.Now.Minute.ToString();
                formatStr += string.Format("{0}.", tempStr.Length < 2 ? "0" + tempStr : tempStr);
                tempStr = DateTime.Now.Second.ToString();
                formatStr += string.Format("{0}", tempStr.Length < 2 ? "0" + tempStr : tempStr);

                // The result has the form <current dir>\SMEConfig_MM_DD_YYYY_HH.mm.ss.xml, which
                // passes ActionNext's .xml check.
                textFilePath.Text = strCurrentPath + "\\";
                textFilePath.Text += "SMEConfig_" + formatStr + ".xml";
            }
            else
            {
                // Going back to import clears the path, so the user has to pick an existing file.
                textFilePath.Text = "";
            }
        }

        #region function

        /// <summary>
        /// Sends the control file's text to the configure service to be checked, then applies each
        /// selected section that came back: storage goes to the move page, verification and mount
        /// point data go to the agent and the verify service, notification goes to the notification
        /// page, the report folder goes to the agent and monitor settings go to the monitor page.
        /// Returns true when the wizard may go on, false after it has shown an error or the user
        /// declined.
        /// </summary>
        private bool ImportConfigFromControlFile(string strPath)
        {
            // strSum collects one message per selected section with no data. totalStr becomes
            // non-empty only when the validation call fails.
            string strSum = string.Empty;
            string totalStr = string.Empty;

            try
            {
                // With every section cleared in the advanced dialog there is nothing to import, so
                // the method stops before reading the file.
                if (m_eSection == 0)
                {
                    strSum = StringTable.GetString("SMEUISNAPIN_NOSECTIONSPECI_911");
                    MessageBox.Show(strSum, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }

                // The whole file is read as text and sent as it is; this method does not parse it.
                string section = File.ReadAllText(strPath);
                // Only a zero-length file is rejected here; text that is not valid configuration
                // is left for the service to reject.
                if (section == string.Empty)
                {
                    strSum = StringTable.GetString("SMEUISNAPIN_THESELECTEDCON_912");
                    MessageBox.Show(strSum, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }

                //Verify Storage, Verify, ESE utils path
                string lhc = m_Agent.m_strServer;
                SmwVerifyInfoOnClient varci = new SmwVerifyInfoOnClient();
                // Client-side settings are read from the local configuration for the managed
                // server and passed to the service with the file text.
                varci.strVerServer = SMConfig.GetCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_ESEFILE_COMPUTER_KEY);

                //Backup Settings
                SmwBackupSettingsOnClient baksc = new SmwBackupSettingsOnClient();
                baksc.strRunCmdComputer = SMConfig.GetCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_RUNCMD_COMPUTER_KEY);
                baksc.uUseRecent = SMConfig.GetDWORDCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_USERECENT_KEY);
                baksc.uKeepLastNSnapshot = SMConfig.GetDWORDCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY);

                // The fractional setting is used when present; when it is absent (null), the DWORD
                // setting under the older key is used instead.
                string keepNum1 = SMConfig.GetCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY1_1);
                if (keepNum1 == null)
                {
                    baksc.fKeepLastNSnapshotOlder = SMConfig.GetDWORDCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY1);
                }
                else
                {
                    baksc.fKeepLastNSnapshotOlder = (float)Convert.ToDouble(keepNum1);
                }

                string numUTMDays = SMConfig.GetCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY);
                baksc.fKeepLastNSnapshotOlderDayUtm = (float)Convert.ToDouble(numUTMDays);
                baksc.uKeepLastNSnapshotUtm = SMConfig.GetDWORDCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY);
                baksc.uKeepLastNSnapshotOptUtm = SMConfig.GetDWORDCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY);

                uint numExcsDefault = Convert.ToUInt32(SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_EXCS_DEFAULT);
                Convert.ToUInt32(SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_DAY_DEFAULT);
                // The Ex readers take an explicit fallback as their last argument: the numeric
                // default for the keep count, the day default string for the age, 0 or null for
                // the rest.
                baksc.uKeepLastNSnapshot_RemCopyBackup = SMConfig.GetDwordCfgSettingEx(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_EXCS_KEY, numExcsDefault);
                baksc.fKeepLastNSnapshotOlder_RemCopyBackup = (float)Convert.ToDouble(SMConfig.GetStrCfgSettingEx(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_DAY_KEY, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_DAY_DEFAULT));
                baksc.uKeepLastNSnapshotOpt_RemCopyBackup = SMConfig.GetDwordCfgSettingEx(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_OTYP_KEY, 0);
                baksc.strHosts_RemCopyBackup = SMConfig.GetStrCfgSettingEx(lhc, SMEUICommon.SMEKeyStrings.CLIENT_CPBK_HOSTS_KEY, null);
                baksc.uRequest_RemCopyBackup = SMConfig.GetDwordCfgSettingEx(lhc, SMEUICommon.SMEKeyStrings.CLIENT_CPBK_REQUEST_KEY, 0);

                baksc.uKeepLastNSnapshotOpt = SMConfig.GetDWORDCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY2);
                baksc.uVerifyLastNSnapshot = SMConfig.GetDWORDCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_ESEONLY_NUM_KEY);

                // Zero means success; any catch below replaces it with an HRESULT or the service's
                // error code.
                uint uRet = 0;
                try
                {
                    m_Agent.ServiceProvider.configure.ValidateConfigure(m_Agent.m_strServer, m_Agent.m_Data.strExchHost, (uint)m_eSection, section, varci, baksc,
                        m_Agent.m_Data.m_bAllowLocal, out m_commConfig,
                        out m_exchInfo, out m_vldList, out m_snapMirrorVolumeList,
                        out uRet);
                }
                catch (System.ServiceModel.ProtocolException ex)
                {
                    uRet = (uint)Marshal.GetHRForException(ex);
                    // The hex code is shown at once, and processing then goes on so the section
                    // messages can still be gathered.
                    MessageBox.Show(string.Format("ProtocolException - hr = 0x{0:x}", uRet));
                }
                catch (System.ServiceModel.FaultException<SmException> ex)
                {
                    // FaultException<SmException> is caught ahead of plain FaultException, which
                    // it derives from, so the service's own error code is kept instead of a
                    // generic HRESULT.
                    uRet = (uint)ex.Detail.ErrorCode;
                    MessageBox.Show(string.Format("FaultException<SmException> - hr = 0x{0:x}", uRet));
                }
                catch (System.ServiceModel.FaultException ex)
                {
                    uRet = (uint)Marshal.GetHRForException(ex);
                    MessageBox.Show(string.Format("FaultException - hr = 0x{0:x}", uRet));
                }
                catch (Exception ex)
                {
                    uRet = (uint)Marshal.GetHRForException(ex);
                    MessageBox.Show(string.Format("Exception - hr = 0x{0:x}", uRet));
                }

                // A failure does not return here: the section checks below still run, and the
                // combined message is shown at the end.
                if (uRet != 0)
                {
                    totalStr = String.Format(StringTable.GetString("SMEUISNAPIN_FILE_1256"), textFilePath.Text);
                }

                // This prompt comes before any section is applied, so answering No returns false
                // with nothing changed, even when validation failed.
                if (m_Agent.m_Data.m_bAllowLocal)
                {
                    DialogResult resultCurrentComputer = MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ITISALLOWEDTOMI_1875"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    if (resultCurrentComputer == DialogResult.No)
                    {
                        return false;
                    }
                }

                // Heading for the warning about missing sections, shown only when validation
                // succeeded.
                string wstr = StringTable.GetString("SMEUISNAPIN_SNAPMANAGERHAS_3085");

                // Each section block below runs only when its bit is set. It applies the data when
                // the service returned it and otherwise adds that section's message to strSum.
                if ((m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_STORAGE) == CONTROL_FILE_SECTION.CONTROL_FILE_STORAGE)
                {
                    if (m_exchInfo != null && m_vldList != null)
                    {
                        // The move page receives the storage layout only when both parts are
                        // present; a partial result counts as missing.
                        m_Wizard.ctlMove.m_pExInfo = m_exchInfo;
                        m_Wizard.ctlMove.m_pVldList = m_vldList;
                        m_bStorageImported = true;
                    }
                    else
                    {
                        strSum += StringTable.GetString("SMEUISNAPIN_STORAGELAYOUT_3084");
                    }
                }
                if ((m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_VERIFY) == CONTROL_FILE_SECTION.CONTROL_FILE_VERIFY)
                {
                    if ((null != m_commConfig) && (null != m_commConfig.verifyInfo))
                    {
                        // A fresh old-data object is made on each import; it keeps the agent's
                        // previous values next to the imported ones.
                        m_Agent.m_VerDataOld = new SMEUICommon.SMEVerificationData();

                        if (m_commConfig.verifyInfo.verifyInfoClient != null)
                        {
                            // Each value is copied to the old-data object before it is
                            // overwritten, so the previous setting can still be read after the
                            // import.
                            m_Agent.m_VerDataOld.m_strEseComputer = m_Agent.m_VerData.m_strEseComputer;
                            m_Agent.m_VerData.m_strEseComputer = m_commConfig.verifyInfo.verifyInfoClient.strVerServer;
                        }
                        if (m_commConfig.verifyInfo.verifyInfoSrvr != null)
                        {
                            m_Agent.m_VerDataOld.m_strExchEsePath = m_Agent.m_VerData.m_strExchEsePath;
                            m_Agent.m_VerDataOld.m_ulEseutilVersion = m_Agent.m_VerData.m_ulEseutilVersion;
                            m_Agent.m_VerDataOld.m_bEseUtilThrottlingEnabled = m_Agent.m_VerData.m_bEseUtilThrottlingEnabled;
                            m_Agent.m_VerDataOld.m_nEseUtilThrottling = m_Agent.m_VerData.m_nEseUtilThrottling;
                            m_Agent.m_VerDataOld.m_bOverEseFile = m_Agent.m_VerData.m_bOverEseFile;
                            m_Agent.m_VerData.m_strExchEsePath = m_commConfig.verifyInfo.verifyInfoSrvr.strEseUtilPath;
                            m_Agent.m_VerData.m_bEseUtilThrottlingEnabled = m_commConfig.verifyInfo.verifyInfoSrvr.bEseUtilThrottlingEnabled;
                            // The service's unsigned throttling value is cast to int for the
                            // agent's field.
                            m_Agent.m_VerData.m_nEseUtilThrottling = (int)m_commConfig.verifyInfo.verifyInfoSrvr.uEseUtilThrottlingValue;

                            //Mount point
                            m_Agent.m_MPDataOld = new SMEUICommon.SMEMountPointData();
                            m_Agent.m_MPDataOld.m_bUseDrvIfAvail = m_Agent.m_MPData.m_bUseDrvIfAvail;
                            m_Agent.m_MPDataOld.m_bUseMP = m_Agent.m_MPData.m_bUseMP;
                            m_Agent.m_MPDataOld.m_strMountPointDir = m_Agent.m_MPData.m_strMountPointDir;

                            m_Agent.m_MPData.m_bUseDrvIfAvail = m_commConfig.verifyInfo.verifyInfoSrvr.bUseDrvLetterIfAvail;
                            // The two mount options are kept opposite: using a drive letter when
                            // available turns mount points off, and the reverse.
                            m_Agent.m_MPData.m_bUseMP = !m_Agent.m_MPData.m_bUseDrvIfAvail;
                            m_Agent.m_MPData.m_strMountPointDir = m_commConfig.verifyInfo.verifyInfoSrvr.strMountPointDir;

                            // also update esefile service
                            uRet = 0;
                            try
                            {
                                // Sends the newly set ESE computer, eseutil path, spec version and
                                // mount point choice to the verify service.
                                m_Agent.ServiceProvider.verify.SetVerifyEsefilePath(m_Agent.m_VerData.m_strEseComputer, m_Agent.m_VerData.m_strExchEsePath, true,
                                    (uint)m_Agent.m_Data.lSpecVersion, m_Agent.m_MPData.m_strMountPointDir, m_Agent.m_MPData.m_bUseDrvIfAvail);
                            }
                            catch (System.ServiceModel.ProtocolException ex)
                            {
                                uRet = (uint)Marshal.GetHRForException(ex);
                            }
                            catch (System.ServiceModel.FaultException<SmException> ex)
                            {
                                uRet = (uint)ex.Detail.ErrorCode;
                            }
                            catch (System.ServiceModel.FaultException ex)
                            {
                                uRet = (uint)Marshal.GetHRForException(ex);
                            }
                            catch (Exception ex)
                            {
                                uRet = (uint)Marshal.GetHRForException(ex);
                            }
                        }
                    }
                    else
                    {
                        strSum += StringTable.GetString("SMEUISNAPIN_VERIFICATIONSE_3086");
                    }
                }
                if ((m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_NOTIFY) == CONTROL_FILE_SECTION.CONTROL_FILE_NOTIFY)
                {
                    if ((null != m_commConfig) && (null != m_commConfig.notifyInfo))
                    {
                        // Marks the notification page as filled from a control file.
                        m_Wizard.ctlAuto.m_bFromCtrlFile = true;

                        if (m_commConfig.notifyInfo.emailNotifyInfo != null)
                        {
                            // Only non-empty imported strings replace the text boxes, so a blank
                            // value in the file keeps what the page already shows.
                            if ((m_commConfig.notifyInfo.emailNotifyInfo.strFrom != null) && (m_commConfig.notifyInfo.emailNotifyInfo.strFrom != String.Empty))
                                m_Wizard.ctlAuto.ctrlAutoNitification.textFrom.Text = m_commConfig.notifyInfo.emailNotifyInfo.strFrom;

                            if ((m_commConfig.notifyInfo.emailNotifyInfo.strSmtpServer != null) && (m_commConfig.notifyInfo.emailNotifyInfo.strSmtpServer != String.Empty))
                                m_Wizard.ctlAuto.ctrlAutoNitification.textSMTP.Text = m_commConfig.notifyInfo.emailNotifyInfo.strSmtpServer;

                            if ((m_commConfig.notifyInfo.emailNotifyInfo.strSubject != null) && (m_commConfig.notifyInfo.emailNotifyInfo.strSubject != String.Empty))
                                m_Wizard.ctlAuto.ctrlAutoNitification.textSubject.Text = m_commConfig.notifyInfo.emailNotifyInfo.strSubject;

                            if ((m_commConfig.notifyInfo.emailNotifyInfo.strTo != null) && (m_commConfig.notifyInfo.emailNotifyInfo.strTo != String.Empty))
                                m_Wizard.ctlAuto.ctrlAutoNitification.textTo.Text = m_commConfig.notifyInfo.emailNotifyInfo.strTo;

                            m_Wizard.ctlAuto.ctrlAutoNitification.checkEmail.Checked = m_commConfig.notifyInfo.emailNotifyInfo.bNotifyAuto;
                            // Called after the email check box is set, so the page can refresh its
                            // email controls to match.
                            m_Wizard.ctlAuto.ctrlAutoNitification.EnableEmail();

                            m_Wizard.ctlAuto.ctrlAutoNitification.m_bLongMsg = m_commConfig.notifyInfo.emailNotifyInfo.bLongMsg;
                            m_Wizard.ctlAuto.ctrlAutoNitification.m_bAttachReport = m_commConfig.notifyInfo.emailNotifyInfo.bAttachment;
                            m_Wizard.ctlAuto.ctrlAutoNitification.m_bFailReport = m_commConfig.notifyInfo.emailNotifyInfo.bFailedReport;
                        }

                        // These three flags come from the notification info itself and are applied
                        // even when no email info was returned.
                        m_Wizard.ctlAuto.ctrlAutoNitification.checkLog.Checked = m_commConfig.notifyInfo.bEnableEMS;
                        m_Wizard.ctlAuto.ctrlAutoNitification.checkAutoSupport.Checked = m_commConfig.notifyInfo.bEnableAsup;
                        m_Wizard.ctlAuto.ctrlAutoNitification.checkOnFailureOnly.Checked = m_commConfig.notifyInfo.bEnableAsupOnFail;
                    }
                    else
                    {
                        strSum += StringTable.GetString("SMEUISNAPIN_NOTIFICATIONSE_3087");
                    }
                }
                if ((m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_REPORT) == CONTROL_FILE_SECTION.CONTROL_FILE_REPORT)
                {
                    if ((null != m_commConfig) && (null != m_commConfig.reportFolder))
                    {
                        m_Agent.m_Data.strReportFolderOld = m_Agent.m_Data.strReportFolder;
                        m_Agent.m_Data.strReportFolder = m_commConfig.reportFolder;
                    }
                    else
                    {
                        strSum += StringTable.GetString("SMEUISNAPIN_REPORTFOLDERSE_2120");
                    }
                }
                if ((m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_MONITOR) == CONTROL_FILE_SECTION.CONTROL_FILE_MONITOR)
                {
                    if ((null != m_commConfig) && (null != m_commConfig.monitorSettings))
                    {
                        // An empty or missing report time falls back to a time string from the
                        // string table.
                        if ((m_commConfig.monitorSettings.strRptOClock != null) && (m_commConfig.monitorSettings.strRptOClock != String.Empty))
                        {
                            m_Wizard.ctlMonitor.TimePicker1.Text = m_commConfig.monitorSettings.strRptOClock;
                        }
                        else
                        {
                            m_Wizard.ctlMonitor.TimePicker1.Text = StringTable.GetString("SMEUISNAPIN_TIMEPICKER4AM_4159");
                        }
                        m_Wizard.ctlMonitor.BackupcheckBox.Checked = m_commConfig.monitorSettings.bRptBackup;
                        m_Wizard.ctlMonitor.VerifycheckBox.Checked = m_commConfig.monitorSettings.bRptVerify;
                        // Monitoring counts as enabled when either report type is on; with both
                        // off, the check boxes, interval and time controls are disabled below.
                        m_Wizard.ctlMonitor.EnablecheckBox.Checked = (m_Wizard.ctlMonitor.BackupcheckBox.Checked || m_Wizard.ctlMonitor.VerifycheckBox.Checked);
                        if (!m_Wizard.ctlMonitor.EnablecheckBox.Checked)
                        {
                            m_Wizard.ctlMonitor.BackupcheckBox.Enabled = false;
                            m_Wizard.ctlMonitor.VerifycheckBox.Enabled = false;
                            m_Wizard.ctlMonitor.numUpDownDay.Enabled = false;
                            m_Wizard.ctlMonitor.numUpDownHour.Enabled = false;
                            m_Wizard.ctlMonitor.TimePicker1.Enabled = false;
                        }
                        // nIntervalHours is split into whole days and the hours left over: 30
                        // gives 1 day and 6 hours, and 48 gives 2 days and 0 hours.
                        m_Wizard.ctlMonitor.numUpDownDay.Value = m_commConfig.monitorSettings.nIntervalHours / 24;
                        if (0 != m_commConfig.monitorSettings.nIntervalHours)
                        {
                            m_Wizard.ctlMonitor.numUpDownHour.Value = m_commConfig.monitorSettings.nIntervalHours % 24;
                        }
                        else
                        {
                            // An interval of 0 gives 0 days and 24 hours instead of a zero
                            // interval.
                            m_Wizard.ctlMonitor.numUpDownHour.Value = 24;
                        }
                    }
                    else
                    {
                        strSum += StringTable.GetString("SMEUISNAPIN_MONITORSETTINGS_2129");
                    }
                }
                // Backup settings, SnapMirror volumes and scheduled jobs are only checked for
                // presence here; this method does not apply them.
                if ((m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_BACKUP) == CONTROL_FILE_SECTION.CONTROL_FILE_BACKUP)
                {
                    if ((null == m_commConfig) || (null == m_commConfig.backupSettings))
                    {
                        strSum += StringTable.GetString("SMEUISNAPIN_BACKUPSETTINGS_2121");
                    }
                }
                if ((m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_DEST_VOL) == CONTROL_FILE_SECTION.CONTROL_FILE_DEST_VOL)
                {
                    if ((null == m_commConfig) || (null == m_commConfig.snapMirrorList))
                    {
                        strSum += StringTable.GetString("SMEUISNAPIN_SNAPMIRROREDVO_2122");
                    }
                }
                if ((m_eSection & CONTROL_FILE_SECTION.CONTROL_FILE_SCHE_JOBS) == CONTROL_FILE_SECTION.CONTROL_FILE_SCHE_JOBS)
                {
                    if ((null == m_commConfig) || (null == m_commConfig.smScheduledJobList))
                    {
                        strSum += StringTable.GetString("SMEUISNAPIN_SCHEDULEDJOBSN_2123");
                    }
                }

                // A failed validation ends the import with one error that joins the failure line
                // and any missing-section messages.
                if (totalStr != String.Empty)
                {
                    if (strSum != String.Empty)
                    {
                        strSum += StringTable.GetString("SMEUISNAPIN_NINVALIDCONFIG_2124");
                    }
                    MessageBox.Show(totalStr + strSum, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // With validation passed but some sections missing, the user chooses: Yes goes on
                // with what was imported, No returns false.
                if (strSum != String.Empty)
                {
                    strSum += StringTable.GetString("SMEUISNAPIN_NDOYOUSTILLWAN_2125");
                    DialogResult result = MessageBox.Show(wstr + strSum, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    if (result == DialogResult.No)
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                // The loop stops one level above the innermost exception: for the chain A to B to
                // C it shows B's message, and for A to B it shows A's.
                Exception ex = e;
                while (ex.InnerException != null && ex.InnerException.InnerException != null)
                {
                    ex = ex.InnerException;
                }
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1876") + StringTable.GetString("SMEUISNAPIN_DETAILS_567") + ex.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // True lets ActionNext go on to navigation.
            return true;
        }

        /// <summary>
        /// Asks the configure service for the selected sections as one string and writes it to
        /// strPath. Returns false after showing a message on an empty mask, a service error or any
        /// exception.
        /// </summary>
        private bool ExportToControlFile(string strPath)
        {
            try
            {
                // With no sections selected, nothing is exported and no file is written.
                if (m_eSection == 0)
                {
                    string strSum = StringTable.GetString("SMEUISNAPIN_NOSECTIONSPECI_913");
                    MessageBox.Show(strSum, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Question);
                    return false;
                }

                //Verify Storage, Verify, ESE utils path
                string lhc = m_Agent.m_strServer;
                SmwVerifyInfoOnClient varci = new SmwVerifyInfoOnClient();
                // The client-side settings are built the same way as in
                // ImportConfigFromControlFile, from the local configuration for m_strServer.
                varci.strVerServer = SMConfig.GetCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_ESEFILE_COMPUTER_KEY);

                //Backup Settings
                SmwBackupSettingsOnClient baksc = new SmwBackupSettingsOnClient();
                baksc.strRunCmdComputer = SMConfig.GetCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_RUNCMD_COMPUTER_KEY);
                baksc.uUseRecent = SMConfig.GetDWORDCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_USERECENT_KEY);
                baksc.uKeepLastNSnapshot = SMConfig.GetDWORDCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY);
                string keepNum1 = SMConfig.GetCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY1_1);
                if (keepNum1 == null)
                {
                    baksc.fKeepLastNSnapshotOlder = SMConfig.GetDWORDCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY1);
                }
                else
                {
                    baksc.fKeepLastNSnapshotOlder = (float)Convert.ToDouble(keepNum1);
                }
                string numUTMDays = SMConfig.GetCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY);
                baksc.fKeepLastNSnapshotOlderDayUtm = (float)Convert.ToDouble(numUTMDays);
                baksc.uKeepLastNSnapshotUtm = SMConfig.GetDWORDCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY);
                baksc.uKeepLastNSnapshotOptUtm = SMConfig.GetDWORDCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY);

                uint numExcsDefault = Convert.ToUInt32(SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_EXCS_DEFAULT);
                Convert.ToUInt32(SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_DAY_DEFAULT);
                baksc.uKeepLastNSnapshot_RemCopyBackup = SMConfig.GetDwordCfgSettingEx(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_EXCS_KEY, numExcsDefault);
                baksc.fKeepLastNSnapshotOlder_RemCopyBackup = (float)Convert.ToDouble(SMConfig.GetStrCfgSettingEx(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_DAY_KEY, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_DAY_DEFAULT));
                baksc.uKeepLastNSnapshotOpt_RemCopyBackup = SMConfig.GetDwordCfgSettingEx(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_OTYP_KEY, 0);
                baksc.strHosts_RemCopyBackup = SMConfig.GetStrCfgSettingEx(lhc, SMEUICommon.SMEKeyStrings.CLIENT_CPBK_HOSTS_KEY, null);
                baksc.uRequest_RemCopyBackup = SMConfig.GetDwordCfgSettingEx(lhc, SMEUICommon.SMEKeyStrings.CLIENT_CPBK_REQUEST_KEY, 0);

                baksc.uKeepLastNSnapshotOpt = SMConfig.GetDWORDCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY2);
                baksc.uVerifyLastNSnapshot = SMConfig.GetDWORDCfgSetting(lhc, SMEUICommon.SMEKeyStrings.CLIENT_ESEONLY_NUM_KEY);

                // Starts empty so a failed call still leaves a defined string; a failed call
                // returns before the write.
                string strValue = "";
                uint uRet = 0;
                try
                {
                    // The service builds the whole control file text for the server and Exchange
                    // host and returns it in strValue.
                    m_Agent.ServiceProvider.configure.ExportConfigureToString(lhc, m_Agent.m_Data.strExchHost, (uint)m_eSection, varci, baksc, out strValue);
                }
                catch (System.ServiceModel.ProtocolException ex)
                {
                    // Every exception type is turned into a nonzero uRet here; the user sees one
                    // message naming the server.
                    uRet = (uint)Marshal.GetHRForException(ex);
                }
                catch (System.ServiceModel.FaultException<SmException> ex)
                {
                    uRet = (uint)ex.Detail.ErrorCode;
                }
                catch (System.ServiceModel.FaultException ex)
                {
                    uRet = (uint)Marshal.GetHRForException(ex);
                }
                catch (Exception ex)
                {
                    uRet = (uint)Marshal.GetHRForException(ex);
                }
                // On error nothing is written, so an existing file at strPath is left as it was.
                if (uRet != 0)
                {
                    string strSum = string.Format(StringTable.GetString("SMEUISNAPIN_FAILTOEXPORTCU_914"), lhc);
                    MessageBox.Show(strSum, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Question);
                    return false;
                }

                // Save as the control file.
                File.WriteAllText(strPath, strValue);
                // File.WriteAllText replaces the whole file; ActionNext has already asked before
                // overwriting. The confirmation names the path that was written.
                MessageBox.Show(string.Format(StringTable.GetString("SMEUISNAPIN_THECONFIGURATI_916"), strPath), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception e)
            {
                // Same inner-exception walk as the import: the message shown comes from one level
                // above the innermost exception.
                Exception ex = e;
                while (ex.InnerException != null && ex.InnerException.InnerException != null)
                {
                    ex = ex.InnerException;
                }
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_FAILEDTOEXPORTC_1877") + StringTable.GetString("SMEUISNAPIN_DETAILS_568") + ex.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // True tells ActionNext to close the wizard.
            return true;
        }

        #endregion

    }
}
