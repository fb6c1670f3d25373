/*
 * The configuration wizard's welcome page, where the user chooses whether to work from a control
 * file. NextPage copies the checkbox into m_bUseCtrlFile and picks the next page from it: the
 * import/export page when checked, otherwise the verification page. The public flag changes only
 * when the user presses Next, so it holds the last confirmed choice rather than the checkbox's
 * current state.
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
    /// Configuration wizard: welcome page; optionally use a control file.
    /// </summary>
    public class SMEWzConfigStart : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEConfigureWz m_Wizard;
        public SMEAgent m_Agent;

        public Label labelWelcome;
        public CheckBox checkUseCtrlFile;
        /// <summary>
        /// Stays false until Next is first pressed. After that, it holds the checkbox state as it
        /// was on the last Next.
        /// </summary>
        public bool m_bUseCtrlFile;

        public SMEWzConfigStart(SMEAgent exAgent)
        {
            m_Agent = exAgent;
            InitializeComponent();
            // ActionNext and ActionBack read this metadata to hide the panel and find the previous
            // page.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelWelcome = new Label();
            this.labelWelcome.Location = new Point(16, 16);
            this.labelWelcome.Name = "labelWelcome";
            this.labelWelcome.Size = new Size(420, 24);
            this.labelWelcome.Text = "This wizard configures the Exchange server for SnapManager.";
            this.checkUseCtrlFile = new CheckBox();
            this.checkUseCtrlFile.Location = new Point(16, 48);
            this.checkUseCtrlFile.Name = "checkUseCtrlFile";
            this.checkUseCtrlFile.Size = new Size(420, 24);
            this.checkUseCtrlFile.Text = "Import or export the settings with a control file";
            this.Controls.Add(this.labelWelcome);
            this.Controls.Add(this.checkUseCtrlFile);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzConfigStart";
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
            m_Wizard = smWz as SMEConfigureWz;
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_CONFIG_START_3028"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_CONFIG_START_3028"); }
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
                // NextPage also records m_bUseCtrlFile. If it throws, the error is shown below and
                // the page stays current.
                Control ctlNext = NextPage();
                if (ctlNext == null)
                {
                    return;
                }
                SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
                // Hides this panel before AddtoWizard shows the chosen page.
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
            // Captured when Next is pressed, so toggling the box and then pressing Back leaves the
            // flag at its earlier value.
            m_bUseCtrlFile = checkUseCtrlFile.Checked;
            if (m_bUseCtrlFile)
            {
                // With a control file, the verification page is skipped here in favour of the
                // import/export page.
                return m_Wizard.ctlImpExp;
            }
            return m_Wizard.ctlVer;
        }

        public void ActionBack()
        {
            SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
            pageData.m_panelCurrent.Visible = false;
            // Returns to the page recorded as previous in this page's metadata.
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
