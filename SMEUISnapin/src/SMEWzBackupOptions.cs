/*
 * Shows the wizard page where the user either creates and verifies a new backup or only verifies
 * recent unverified backups. Which option is checked decides the branch the wizard takes: create
 * leads to the backup type page, verify leads to the verification server page. The wizard calls
 * Initialize to tie the page to the shared SMEBackupWz and its agent. Activation defaults to
 * creating a backup and enables the count box only for verify-only. Navigation uses the
 * SMWzPageMetadata in Tag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using SMEUICommon;
using SMUIBaseLib;

namespace SMEUISnapin
{
    /// <summary>
    /// Backup wizard: back up and verify, or verify existing backups only.
    /// </summary>
    public class SMEWzBackupOptions : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEBackupWz m_Wizard;
        public SMEAgent m_Agent;

        public RadioButton radioCreateBackUp;
        public RadioButton radioVerifyDBLog;
        public Label labelVer;
        /// <summary>
        /// The number of backups to verify; it only matters when radioVerifyDBLog is checked.
        /// </summary>
        public ComboBox comboVer;

        public SMEWzBackupOptions()
        {
            InitializeComponent();
            // Navigation casts Tag to SMWzPageMetadata, so this object must stay in Tag.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.radioCreateBackUp = new RadioButton();
            this.radioCreateBackUp.Location = new Point(16, 16);
            this.radioCreateBackUp.Name = "radioCreateBackUp";
            this.radioCreateBackUp.Size = new Size(420, 24);
            this.radioCreateBackUp.Text = "Create a backup (and verify it)";
            this.radioVerifyDBLog = new RadioButton();
            this.radioVerifyDBLog.Location = new Point(16, 48);
            this.radioVerifyDBLog.Name = "radioVerifyDBLog";
            this.radioVerifyDBLog.Size = new Size(420, 24);
            this.radioVerifyDBLog.Text = "Verify the most recent unverified backups only";
            this.labelVer = new Label();
            this.labelVer.Location = new Point(16, 80);
            this.labelVer.Name = "labelVer";
            this.labelVer.Size = new Size(420, 24);
            this.labelVer.Text = "Number of backups to verify:";
            this.comboVer = new ComboBox();
            this.comboVer.Location = new Point(16, 112);
            this.comboVer.Name = "comboVer";
            this.comboVer.Size = new Size(300, 24);
            this.Controls.Add(this.radioCreateBackUp);
            this.Controls.Add(this.radioVerifyDBLog);
            this.Controls.Add(this.labelVer);
            this.Controls.Add(this.comboVer);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzBackupOptions";
            this.Size = new Size(480, 360);
            this.ResumeLayout(false);
        }

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        /// <summary>
        /// Sets m_Wizard to null when smWz is another wizard type, which makes NextPage throw
        /// later.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = smWz as SMEBackupWz;
            if (m_Wizard != null)
            {
                m_Agent = m_Wizard.m_Agent;
            }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_BACKUPORVERIFY_4002"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_BACKUPORVERIFY_4002"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        /// <summary>
        /// Defaults to creating a backup when neither option is set, so NextPage always has a
        /// checked branch. comboVer is enabled or disabled from the radio state at the moment of
        /// activation. For example, on first display create is checked, so comboVer is disabled.
        /// </summary>
        public void OnActivatePage()
        {
            if (!radioCreateBackUp.Checked && !radioVerifyDBLog.Checked)
            {
                radioCreateBackUp.Checked = true;
            }
            comboVer.Enabled = radioVerifyDBLog.Checked;
        }

        /// <summary>
        /// Stops if NextPage gives null, hides this panel, and then hands the chosen page to the
        /// wizard. Exceptions are shown as an error message.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                Control ctlNext = NextPage();
                if (ctlNext == null)
                {
                    return;
                }
                SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
                pageData.m_panelCurrent.Visible = false;
                m_smWz.AddtoWizard(this, ctlNext);
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + ex.Message,
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The page that follows this one.
        /// </summary>
        private Control NextPage()
        {
            // With create checked this goes to ctlBkType; otherwise it goes to ctlBkVerSvr. The
            // cast gives both branches the common type Control.
            return radioCreateBackUp.Checked ? (Control)m_Wizard.ctlBkType : m_Wizard.ctlBkVerSvr;
        }

        /// <summary>
        /// Returns to the previous page recorded in the metadata, whichever branch led here.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
            pageData.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(pageData.m_wzPrev, true);
        }

        public void ActionHelp()
        {
        }

        /// <summary>
        /// Always allows cancel.
        /// </summary>
        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }
    }
}
