/*
 * Backup wizard page that asks whether the new backup's databases and logs are verified, and
 * routes the wizard from that answer. NextPage sends a Yes to the verification server page. A No,
 * or neither button set, skips that page and goes through NextAfterVerify to the SnapMirror update
 * page or the archive option page. Both routes read state of the shared SMEBackupWz, so Initialize
 * must have been given that wizard before Next is pressed.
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
    /// Backup wizard: verification of the databases and logs of the new backup.
    /// </summary>
    public class SMEWzBackupVerDBLogs : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEBackupWz m_Wizard;
        public SMEAgent m_Agent;

        public Label labelVerify;
        public RadioButton radioYes;
        public RadioButton radioNo;
        /// <summary>
        /// The mirror page only when a selected group lies on a SnapMirror volume.
        /// </summary>
        private Control NextAfterVerify()
        {
            // bSnapMirror is read from the wizard each time Next is pressed; this page does not
            // cache it.
            if (m_Wizard.bSnapMirror)
            {
                return m_Wizard.ctrlUpdateMirror;
            }
            return m_Wizard.ctrlBkArchBkupOption;
        }

        public SMEWzBackupVerDBLogs()
        {
            InitializeComponent();
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelVerify = new Label();
            this.labelVerify.Location = new Point(16, 16);
            this.labelVerify.Name = "labelVerify";
            this.labelVerify.Size = new Size(420, 24);
            this.labelVerify.Text = "Verify the databases and transaction logs of the backup?";
            this.radioYes = new RadioButton();
            this.radioYes.Location = new Point(16, 48);
            this.radioYes.Name = "radioYes";
            this.radioYes.Size = new Size(420, 24);
            this.radioYes.Text = "Yes, verify";
            this.radioNo = new RadioButton();
            this.radioNo.Location = new Point(16, 80);
            this.radioNo.Name = "radioNo";
            this.radioNo.Size = new Size(420, 24);
            this.radioNo.Text = "No, do not verify";
            this.Controls.Add(this.labelVerify);
            this.Controls.Add(this.radioYes);
            this.Controls.Add(this.radioNo);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzBackupVerDBLogs";
            this.Size = new Size(480, 360);
            this.ResumeLayout(false);
        }

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            // The cast yields null for any other host, and m_Agent is then left unset.
            m_Wizard = smWz as SMEBackupWz;
            if (m_Wizard != null)
            {
                m_Agent = m_Wizard.m_Agent;
            }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_VERIFYDATABASE_4005"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_VERIFYDATABASE_4005"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        /// <summary>
        /// No default is set, so a first Next with neither button chosen takes the No route.
        /// </summary>
        public void OnActivatePage()
        {
        }

        public void ActionNext()
        {
            try
            {
                Control ctlNext = NextPage();
                if (ctlNext == null)
                {
                    return;
                }
                // The panel is hidden only after a next page was found, so a null result leaves
                // this page showing.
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
            // Example: radioYes checked gives ctlBkVerSvr. radioNo checked gives ctrlUpdateMirror
            // when bSnapMirror is true, and ctrlBkArchBkupOption when it is false.
            return radioYes.Checked ? (Control)m_Wizard.ctlBkVerSvr : NextAfterVerify();
        }

        public void ActionBack()
        {
            SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
            pageData.m_panelCurrent.Visible = false;
            // There is no try block, so a failure going back reaches the caller instead of a
            // message box.
            m_smWz.ShowWizardPage(pageData.m_wzPrev, true);
        }

        public void ActionHelp()
        {
        }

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
