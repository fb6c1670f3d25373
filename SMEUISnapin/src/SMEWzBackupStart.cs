/*
 * Welcome page of the backup wizard, run inside an SMWizBase host that calls Initialize before any
 * navigation. Initialize keeps the host and, when the host is an SMEBackupWz, also keeps that
 * wizard and its agent. ActionNext later reads both of these to pick the next page. The page holds
 * no choice of its own: the next page depends only on the agent's m_bDAG flag. Back returns to the
 * page that the SMWzPageMetadata in Tag names as previous.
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
    /// Backup wizard: welcome page.
    /// </summary>
    public class SMEWzBackupStart : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEBackupWz m_Wizard;
        public SMEAgent m_Agent;

        public Label labelWelcome;

        public SMEWzBackupStart()
        {
            InitializeComponent();
            // ActionNext and ActionBack read this metadata back from Tag with an as cast. If Tag
            // were replaced by another object, pageData would be null in both.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelWelcome = new Label();
            this.labelWelcome.Location = new Point(16, 16);
            this.labelWelcome.Name = "labelWelcome";
            this.labelWelcome.Size = new Size(420, 24);
            this.labelWelcome.Text = "This wizard backs up or verifies the storage groups of the server.";
            this.Controls.Add(this.labelWelcome);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzBackupStart";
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
            // When the host is not an SMEBackupWz, m_Wizard and m_Agent stay null. NextPage then
            // throws, and ActionNext catches that and shows its error message.
            if (m_Wizard != null)
            {
                m_Agent = m_Wizard.m_Agent;
            }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_START_194"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_START_194"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        public void OnActivatePage()
        {
        }

        public void ActionNext()
        {
            try
            {
                Control ctlNext = NextPage();
                // A null next page leaves the wizard on this page, with nothing hidden or added.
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
            // A DAG server goes to the filter page and any other server goes to the storage group
            // page; for example, m_bDAG true gives ctlBkFilter.
            return m_Agent.m_Data.m_bDAG ? (Control)m_Wizard.ctlBkFilter : m_Wizard.ctlBkSGs;
        }

        public void ActionBack()
        {
            SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
            pageData.m_panelCurrent.Visible = false;
            // There is no try block here, so a missing metadata object or host throws to the
            // caller.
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
