/*
 * Backup wizard page that asks whether the transaction logs are truncated after the backup. It
 * follows the shared page pattern. The host calls Initialize, which keeps the SMEBackupWz and its
 * agent, and the Next and Back handlers read the SMWzPageMetadata stored in Tag. The two radio
 * buttons hold the answer. This page touches them only to set a default, and Next always leads to
 * the database verification page whatever is chosen.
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
    /// Backup wizard: truncation of the transaction logs after the backup.
    /// </summary>
    public class SMEWzBackupTruncLogs : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEBackupWz m_Wizard;
        public SMEAgent m_Agent;

        public Label labelTrunc;
        public RadioButton radioYes;
        public RadioButton radioNo;

        public SMEWzBackupTruncLogs()
        {
            InitializeComponent();
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelTrunc = new Label();
            this.labelTrunc.Location = new Point(16, 16);
            this.labelTrunc.Name = "labelTrunc";
            this.labelTrunc.Size = new Size(420, 24);
            this.labelTrunc.Text = "Truncate the transaction logs after the backup?";
            this.radioYes = new RadioButton();
            this.radioYes.Location = new Point(16, 48);
            this.radioYes.Name = "radioYes";
            this.radioYes.Size = new Size(420, 24);
            this.radioYes.Text = "Yes, truncate the logs";
            this.radioNo = new RadioButton();
            this.radioNo.Location = new Point(16, 80);
            this.radioNo.Name = "radioNo";
            this.radioNo.Size = new Size(420, 24);
            this.radioNo.Text = "No, do not truncate the logs";
            this.Controls.Add(this.labelTrunc);
            this.Controls.Add(this.radioYes);
            this.Controls.Add(this.radioNo);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzBackupTruncLogs";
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
            m_Wizard = smWz as SMEBackupWz;
            if (m_Wizard != null)
            {
                m_Agent = m_Wizard.m_Agent;
            }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_TRANSACTIONLOGS_4004"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_TRANSACTIONLOGS_4004"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        public void OnActivatePage()
        {
            // Yes is chosen only while neither button is set, so a choice already made is never
            // overwritten when the page is shown again.
            if (!radioYes.Checked && !radioNo.Checked)
            {
                radioYes.Checked = true;
            }
        }

        public void ActionNext()
        {
            try
            {
                // A null m_Wizard makes NextPage throw, and the catch below reports it. A null
                // result leaves this page showing.
                Control ctlNext = NextPage();
                if (ctlNext == null)
                {
                    return;
                }
                SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
                // This page's panel is hidden only after a next page was found. The host then
                // receives both this page and the next one.
                pageData.m_panelCurrent.Visible = false;
                m_smWz.AddtoWizard(this, ctlNext);
            }
            catch (Exception ex)
            {
                // Any exception from choosing or adding the next page is reported here instead of
                // reaching the caller.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + ex.Message,
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The page that follows this one.
        /// </summary>
        private Control NextPage()
        {
            return m_Wizard.ctlBkVerDBLogs;
        }

        public void ActionBack()
        {
            // Unlike ActionNext, this has no try block, so a null Tag metadata or host throws to
            // the caller.
            SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
            pageData.m_panelCurrent.Visible = false;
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
