/*
 * Builds the final confirmation page of a restore wizard: a user control whose read-only rich text
 * box is refilled with a plain-text summary each time the page is activated. DisplayConfirmation
 * reads the current state of the wizard's other pages (source server, mount, database grid,
 * restore type, options, recovery group, test, temporary folder and verification), along with
 * provider and agent data, and writes one line per fact through Text. Initialize must run before
 * activation, because the summary reads m_Wizard and m_Agent, which are set there. The constructor
 * stores page metadata in Tag, and ActionBack later uses it to return to the previous page. Next
 * is hidden, so Finish is the page's forward action.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security;
using System.Runtime.InteropServices.ComTypes;
using SMUIBaseLib;
using SMEUICommon;

namespace SMEUISnapin
{
    /// <summary>
    /// Summary description for SMEWzRstConfirm.
    /// </summary>
    public class SMEWzRstConfirm : System.Windows.Forms.UserControl,
        SMUIBaseLib.ISMWizardPage
    {
        /// <summary>
        /// Set by Initialize or the WzBase setter; ActionBack calls ShowWizardPage on it, so it
        /// must be assigned before Back is pressed.
        /// </summary>
        protected SMUIBaseLib.SMWizBase m_smWz;

        /// <summary>
        /// Written by DisplayConfirmation only when the agent reports a VSS restore; otherwise it
        /// keeps whatever value it held before.
        /// </summary>
        public bool m_bVSSDismountMsg;
        private System.Windows.Forms.Label lblVrfy;
        private System.Windows.Forms.RichTextBox txtConfirm;

        /// <summary>
        /// Holds the result of an as-cast in Initialize, so it is null when the page is hosted by a
        /// wizard that is not an SMERestoreWz.
        /// </summary>
        public SMERestoreWz m_Wizard;
        public SMEAgent m_Agent;

        /// <summary>
        /// Backs WzPageData; it starts as a new instance, so the getter returns null only if a
        /// caller assigns null.
        /// </summary>
        protected SMEWzRstConfirmData m_pageData = new SMEWzRstConfirmData();
        public SMEWzRstConfirmData WzPageData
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
                                            
        public void Initialize(SMUIBaseLib.SMWizBase smWz)
        {
            m_smWz = smWz;
            // The as-cast gives null for any other wizard type, and the next line would then throw
            // NullReferenceException, so this page works only inside an SMERestoreWz.
            m_Wizard = m_smWz as SMERestoreWz;

            // Caches the agent, whose m_Data.m_bVSS and m_VerData.m_strEseComputer are read while
            // the summary is built.
            m_Agent = m_Wizard.m_Agent;
        }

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
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public SMEWzRstConfirm()
        {
            // Prepares the string table before the property getters and DisplayConfirmation look
            // up localized text through it.
            SMEStrings.StringTable.InitializeCulture(null);
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // ActionBack casts Tag back to SMWzPageMetadata to find m_panelCurrent and m_wzPrev,
            // so Tag must keep this object for navigation to work.
            var pageData = new SMWzPageMetadata(this);
            this.Tag = pageData;
        }

        /// <summary>
        /// Get the wizard page navigation header
        /// </summary>
        public string NavigationID
        {
            get
            {
                return SMEStrings.StringTable.GetString("SMEUISNAPIN_STR_RT_NAV7_3068");
            }
        }

        /// <summary>
        /// Get the wizard page title
        /// </summary>
        public string PageTitle
        {
            get
            {
               return SMEStrings.StringTable.GetString("SMEUISNAPIN_STR_CONFIRM_3057");
            }
        }

        /// <summary>
        /// Determine the visibility of the Help button in the page
        /// </summary>
        public bool ShowHelp
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Determine the visibility of the Back button in the page
        /// </summary>
        public bool ShowBack
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Determine the visibility of the Next button in the page
        /// </summary>
        public bool ShowNext
        {
            // Next stays hidden and Finish is shown, which is why ActionNext has an empty body.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determine the visibility of the Finish button in the page
        /// </summary>
        public bool ShowFinish
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Determine the visibility of the Cancel button in the page
        /// </summary>
        public bool ShowCancel
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Action to be invoked when Next button is clicked
        /// </summary>
        public void ActionNext()
        {
        }

        /// <summary>
        /// Action to be invoked when Back button is clicked
        /// </summary>
        public void ActionBack()
        {
            // If Tag no longer holds SMWzPageMetadata, the as-cast gives null and the next
            // statement throws.
            SMUIBaseLib.SMWzPageMetadata pageData = this.Tag as SMUIBaseLib.SMWzPageMetadata;

            //
            // Hide the current page
            //
            pageData.m_panelCurrent.Visible = false;

            // Hands control back to the wizard to show the page recorded as this page's
            // predecessor.
            m_smWz.ShowWizardPage(pageData.m_wzPrev,true);
        }

        /// <summary>
        /// Action to be invoked when Cancel button is clicked
        /// </summary>
        public bool ActionCancel()
        {
            // Returns true unconditionally; this page runs no checks of its own on Cancel.
            return true;
        }

        /// <summary>
        /// Action to be invoked when Finish button is clicked
        /// </summary>
        public bool ActionFinish()
        {
            // Returns true unconditionally; the summary is informational only, and nothing on this
            // page is validated at Finish.
            return true;
        }

        /// <summary>
        /// Action to be invoked when Help button is clicked
        /// </summary>
        public void ActionHelp()
        {
            // Opens the named help topic under the online help root, with this control as the
            // parent for the help window.
            Help.ShowHelp(this, SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-DBB141E8-D60B-4A50-B7F8-13C0B5FF697F.html");
        }

        /// <summary>
        /// Appends the text followed by a newline, so Text("") adds one blank line and Text("\n")
        /// adds two line breaks.
        /// </summary>
        public void Text(string strText)
        {
            txtConfirm.AppendText(strText);
            txtConfirm.AppendText("\n");
        }

        public void OnActivatePage()
        {
            // Clears the box first so that returning to the page, for example Back then forward
            // again, rebuilds the summary instead of appending a second copy.
            txtConfirm.Clear();
            DisplayConfirmation();
        }

        /// <summary>
        /// Display the confirmation panel
        /// </summary>
        /// 
        public void DisplayConfirmation()
        {
            // The explicit cast requires the Context entry to hold a boxed SMERestoreType value;
            // any other value makes the unboxing throw.
            SMERestoreType restoreDest = (SMERestoreType)m_Wizard.Context[SMEKeyStrings.RESTORE_DEST];

            SMEWzRstBackup ctlBackup = m_Wizard.ctlRstBackup;
            SMEWzRstDBs ctlDBs = m_Wizard.ctlRstDBs;

            string snapshot = m_Wizard.m_Provider.m_strSnapShotName;

            // Only the different-server and restore-archive choices add a source line (with the
            // archive server name); if neither radio button is checked, no source line is written.
            if (m_Wizard.ctlRstSourceSvr.radioDifferentServer.Checked)
            {
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTOREBACKUPS_874")
                    + m_Wizard.m_Provider.m_strArchiveServer);
                if (m_Wizard.ctlRstMount.checkRehome.Checked == true)
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_USERACCOUNTSAS_875"));
                }
            }
            else
                if (m_Wizard.ctlRstSourceSvr.radioRestoreArchive.Checked)
            {
                Text (SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTOREFROMUNM_1395")
                    + m_Wizard.m_Provider.m_strArchiveServer);
                if (m_Wizard.ctlRstMount.checkRehome.Checked == true)
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_USERACCOUNTSAS_876"));
                }
            }

            // The snapshot name comes from the provider and is inserted into the localized format
            // string, followed by a blank line.
            string strText = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTORESNAPSHO_1396"), snapshot);
            Text(strText);
            Text("");

            strText = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTORESERVER0_1397"), m_Wizard.m_Agent.m_strServer);
            Text (strText);
                                    
            strText = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTORESTORAGE_1398"), m_Wizard.m_Provider.m_rgSGInfo.strSGName);
            Text(strText);

            // The new database name line appears only when rehome is checked and the name box is
            // non-empty.
            if (m_Wizard.ctlRstMount.checkRehome.Checked == true && !string.IsNullOrEmpty(m_Wizard.ctlRstMount.textBoxNewDBName.Text))
            {
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_STORAGEGROUP_1184") + m_Wizard.ctlRstMount.textBoxNewDBName.Text);
            }
            
            // Collects the grid row numbers of checked databases; the grid must have no more
            // checked rows than EXCH_MAX_DBSIZE_SG, or the store into this array throws.
            uint[] rgIndex = new uint[SMEKeyStrings.EXCH_MAX_DBSIZE_SG];
            int nDBIndex=0;

            DataGridViewRow row;

            int count = ctlDBs.gridDatabase.Rows.Count;
            for (uint i = 0; i < count; i++)
            {
                row = ctlDBs.gridDatabase.Rows[(int)i];
                // The first cell's value is unboxed to bool, so every row must hold a non-null
                // boolean in column 0.
                if ((bool)row.Cells[0].Value == true)
                {
                    // For example, with three rows where rows 0 and 2 are checked, rgIndex begins
                    // {0, 2} and nDBIndex ends at 2.
                    rgIndex[nDBIndex++] = i;
                }
            }
            
            // check if it is the vss recpvery and th enumber of dbs selected are less th
            // thwn we can throw the warning as the database are olny diosmounted

            if (m_Agent.m_Data.m_bVSS == true)
            {
                // With the same three rows and two checked, count 3 exceeds nDBIndex 2, so the
                // flag is set; it is cleared only when every row is checked.
                if (count > nDBIndex)
                {
                    m_bVSSDismountMsg = true;
                }
                else
                {
                    m_bVSSDismountMsg = false;
                }
            }
            
            strText = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTORETOTAL0D_1399"), nDBIndex);
            Text(strText);

            for (int i = 0; i < nDBIndex; i++)
            {
                // The grid row index is used directly as the index into rgDatabase, so the grid
                // rows must follow the same order as the provider's database array; the numbering
                // shown is 1-based (i + 1).
                strText = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTOREDATABAS_1400"),
                    i + 1, m_Wizard.m_Provider.m_rgSGInfo.rgDatabase[rgIndex[i]].strDatabaseDisplayName);

                Text(strText);
            }

            SMEWzRstType ctlType = m_Wizard.ctlRstType;
            // The point-in-time notes are written only for restores into the existing storage
            // group.
            if (restoreDest == SMERestoreType.ExistingSG)
            {
                if (ctlType.radioPointinTime.Checked == true)
                {
                    Text("");
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_THISISAPOINTIN_877"));
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_ALLDATAAFTERTH_878"));
                }
                else
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_THISISNOTAPOIN_879"));
                }
            }

            SMEWzRstOptions ctl = m_Wizard.ctlRstOptions;
            // The recovery point line appears when either point-in-time or the recovery storage
            // group option is checked, whatever the destination, and only when both the point name
            // and the log name are non-null.
            if (ctlType.radioPointinTime.Checked == true ||
                ctl.radioRSG.Checked == true)
            {
                if (m_Wizard.ctlRstFRPSel.m_strSelectedRP != null &&
                    m_Wizard.ctlRstFRPSel.m_strSelectedRPLogName != null)
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_RECOVERYPOINT_1401")
                        + m_Wizard.ctlRstFRPSel.m_strSelectedRP + " ("
                        + m_Wizard.ctlRstFRPSel.m_strSelectedRPLogName + ")");
                }
            }

            SMEWzRstRecSG ctlRSG = m_Wizard.ctlRstRecSG;
            SMEWzRstSG ctlSG = m_Wizard.ctlRstSG;
            SMEWzRstNonExPaths ctlNonEx = m_Wizard.ctlRstNonExPaths;
            // Exactly one destination block is written for RSG, DiffSG or FileRestore; any other
            // destination adds nothing here.
            if (restoreDest == SMERestoreType.RSG)
            {
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_THISISAPOINTIN_880"));
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_THISISARESTORE_881"));
                // The recovery storage group name line is skipped when the box is empty, but the
                // destination server line is always written.
                if (ctlRSG.textNewRSG.Text != string.Empty)
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_RECOVERYSTORAG_1402")
                        + ctlRSG.textNewRSG.Text);
                }
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_DESTINATIONEXC_1403")
                    + ctlRSG.txtDestServer.Text);
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASENOTETHAT_882"));
                Text("\n");
            }
            else if (restoreDest == SMERestoreType.DiffSG)
            {
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_THISISARESTORE_883"));
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_STORAGEGROUP_1404")
                    + ctlSG.textNewSG.Text);
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_DESTINATIONEXC_1405")
                    + ctlSG.txtDestServer.Text);
                Text("\n");
            }
            else if (restoreDest == SMERestoreType.FileRestore)
            {
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_THISISARESTORE_884"));
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_DESTINATIONEXC_1406")
                    + ctlNonEx.txtDestServer.Text);
                Text("\n");
            }

            SMEWzRstTest ctlTest = m_Wizard.ctlRstTest;

            // A test restore lists only the log notes, and the live-log lines only when checkLogs
            // is set; a real restore instead describes the temporary folder, whether its files are
            // kept, and whether databases are mounted.
            if (ctlTest.radioTestYes.Checked == true)
            {
                Text("");
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_THISISATESTLOG_885"));

                if (ctlTest.checkLogs.Checked == true)
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_CURRENTLIVELOG_886"));
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_ALLSTORESINTHI_887"));
                }
            }
            else
            {
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_THISISNOTATEST_888"));

                SMEWzRstTemp ctlTemp = m_Wizard.ctlRstTemp;

                Text("");
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_THETEMPORARYLO_889"));
                // A null or empty temporary path is reported with the localized "not specified"
                // text instead of a blank line.
                if (ctlTemp.textTemp.Text == null || ctlTemp.textTemp.Text == string.Empty)
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_NOTSPECIFIED_1407"));
                }
                else
                {
                    Text(ctlTemp.textTemp.Text);
                }

                Text("");
                if (ctlTemp.checkKeep.Checked == true)
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_THEFILEINTEMPD_890"));
                }
                else
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_THEFILEINTEMPD_891"));
                }


                SMEWzRstMount ctlMount = m_Wizard.ctlRstMount;
                if (ctlMount.checkMount.Checked == true)
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_ALLDATABASESWI_892"));
                }
                else
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_THEDATABASESWI_893"));
                }
                Text("");
            }

            SMEWzRstVer ctlVer = m_Wizard.ctlRstVer;
            // Each of the two verification settings always produces exactly one line, choosing
            // between its checked and unchecked message.
            if (ctlVer.checkVerLogMetaData.Checked)
            {
                Text((SMEStrings.StringTable.GetString("SMEUISNAPIN_TRANSACTIONLOG_894")));
            }
            else
            {
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_TRANSACTIONLOG_895"));
            }
            if (ctlVer.checkExhVer.Checked)
            {
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_EXHAUSTIVEVERI_896"));
            }
            else
            {
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_EXHAUSTIVEVERI_897"));
            }

            // When the provider reports an ESE file, the integrity text depends on whether the
            // wizard overrides verification; without an override, checkVerIntegrity chooses
            // between naming the verification computer and the alternative message.
            if (m_Wizard.m_Provider.m_bEsefile)
            {
                SMEWzRstIntVer ctlIntVer = m_Wizard.ctlRstIntVer;

                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_THEPHYSICALINT_898"));

                if (m_Wizard.bOverrideVer == false)
                {
                    if (ctlIntVer.checkVerIntegrity.Checked == true)
                    {
                        Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_THESNAPSHOTWIL_899"));
                        strText = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_THEVERIFICATIO_900"),
                            m_Agent.m_VerData.m_strEseComputer);
                        Text(strText);
                    }
                    else
                    {
                        Text (SMEStrings.StringTable.GetString("SMEUISNAPIN_THESNAPSHOTHAS_901"));
                    }
                }
                else
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_DATABASEVERIFI_902"));
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_WARNINGYOUARER_903"));
                }
            }
            else if(ctlTest.radioTestNo.Checked == true)
            {
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_THESNAPSHOTHAS_904"));
            }

        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on an explicit Dispose, not when called from
            // a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base class always gets its own cleanup, whichever path was taken above.
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzRstConfirm));
            this.lblVrfy = new System.Windows.Forms.Label();
            this.txtConfirm = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // lblVrfy
            // 
            resources.ApplyResources(this.lblVrfy, "lblVrfy");
            this.lblVrfy.Name = "lblVrfy";
            // 
            // txtConfirm
            // 
            this.txtConfirm.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.txtConfirm, "txtConfirm");
            this.txtConfirm.Name = "txtConfirm";
            this.txtConfirm.ReadOnly = true;
            // 
            // SMEWzRstConfirm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.txtConfirm);
            this.Controls.Add(this.lblVrfy);
            this.Name = "SMEWzRstConfirm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
