/*
 * Asks for the destination server of the restore, proposes the agent's server, and moves on to the
 * paths page. Activation fills the box only while it is empty, so a value the user typed survives
 * later visits. Next requires a non-blank server and stores it trimmed in the page data. It then
 * hides this panel and adds the paths page to the wizard.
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
    /// Restore wizard: the server and directory of a restore to a non-Exchange location.
    /// </summary>
    public class SMEWzRstNonExPaths : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMERestoreWz m_Wizard;
        public SMEAgent m_Agent;

        protected SMEWzRstNonExPathsData m_pageData = new SMEWzRstNonExPathsData();
        public SMEWzRstNonExPathsData WzPageData
        {
            get { return m_pageData; }
            set { m_pageData = value; }
        }

        public Label labelDestServer;
        public TextBox txtDestServer;

        public SMEWzRstNonExPaths()
        {
            InitializeComponent();
            // ActionNext and ActionBack read the panel and the previous page from this metadata in
            // Tag.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelDestServer = new Label();
            this.labelDestServer.Location = new Point(16, 16);
            this.labelDestServer.Name = "labelDestServer";
            this.labelDestServer.Size = new Size(420, 24);
            this.labelDestServer.Text = "Destination server:";
            this.txtDestServer = new TextBox();
            this.txtDestServer.Location = new Point(16, 48);
            this.txtDestServer.Name = "txtDestServer";
            this.txtDestServer.Size = new Size(300, 24);
            this.Controls.Add(this.labelDestServer);
            this.Controls.Add(this.txtDestServer);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzRstNonExPaths";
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
            // Leaves m_Agent unset when the base is not a restore wizard, which is why
            // OnActivatePage tests it for null.
            m_Wizard = smWz as SMERestoreWz;
            if (m_Wizard != null)
            {
                m_Agent = m_Wizard.m_Agent;
            }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV4_3065"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV4_3065"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        public void OnActivatePage()
        {
            // An empty box is filled from the agent's server; a typed value, or one filled on an
            // earlier visit, is left alone.
            if (txtDestServer.Text.Length == 0 && m_Agent != null)
            {
                txtDestServer.Text = m_Agent.m_strServer;
            }
        }

        public void ActionNext()
        {
            try
            {
                // A refusal has already shown its message, so the page stays.
                if (!ValidatePage())
                {
                    return;
                }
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
                // Navigation failures are reported in a message box and the page stays.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + ex.Message,
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The page that follows this one.
        /// </summary>
        private Control NextPage()
        {
            // Always the paths page.
            return m_Wizard.ctlRstPaths;
        }

        /// <summary>
        /// Checks the page before the wizard moves on; shows the reason when it refuses.
        /// </summary>
        public bool ValidatePage()
        {
            // The text is trimmed before the test, so a box holding only spaces is refused.
            if (txtDestServer.Text.Trim().Length == 0)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASESPECIFYA_1452"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            // Stored trimmed, so text with leading or trailing spaces is saved without them; the
            // page data is written only after the check passes.
            m_pageData.m_strDestServer = txtDestServer.Text.Trim();
            return true;
        }

        public void ActionBack()
        {
            SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
            pageData.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(pageData.m_wzPrev, true);
        }

        public void ActionHelp()
        {
        }

        public bool ActionCancel()
        {
            // This page always allows Cancel.
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }
    }
}
