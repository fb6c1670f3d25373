/*
 * Lets the user enter the verification server. The box is pre-filled from the agent's verification
 * data whenever it is empty on activation. The typed value stays in textVerSvr for other code to
 * read, because this page stores it nowhere else. Next always goes to the Exchange server page,
 * and Back to the recorded previous page.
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
    /// Configuration wizard: the verification server.
    /// </summary>
    public class SMEWzConfigVer : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEConfigureWz m_Wizard;
        public SMEAgent m_Agent;

        public Label labelVerSvr;
        public TextBox textVerSvr;

        public SMEWzConfigVer(SMEAgent exAgent)
        {
            m_Agent = exAgent;
            InitializeComponent();
            // The metadata in Tag is what ActionNext and ActionBack use to hide this panel and
            // locate the previous page.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelVerSvr = new Label();
            this.labelVerSvr.Location = new Point(16, 16);
            this.labelVerSvr.Name = "labelVerSvr";
            this.labelVerSvr.Size = new Size(420, 24);
            this.labelVerSvr.Text = "Verification server:";
            this.textVerSvr = new TextBox();
            this.textVerSvr.Location = new Point(16, 48);
            this.textVerSvr.Name = "textVerSvr";
            this.textVerSvr.Size = new Size(300, 24);
            this.Controls.Add(this.labelVerSvr);
            this.Controls.Add(this.textVerSvr);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzConfigVer";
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
            get { return StringTable.GetString("SMEUISNAPIN_CONFIG_VER_3032"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_CONFIG_VER_3032"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        public void OnActivatePage()
        {
            // Fills the box only when it is empty, so a name the user typed survives leaving and
            // re-entering the page. A box the user cleared is filled again from the agent on the
            // next activation.
            if (textVerSvr.Text.Length == 0 && m_Agent != null)
            {
                textVerSvr.Text = m_Agent.m_VerData.m_strEseComputer;
            }
        }

        public void ActionNext()
        {
            try
            {
                // Exceptions from choosing or adding the next page are caught below and shown in a
                // message box, and the page stays current.
                Control ctlNext = NextPage();
                if (ctlNext == null)
                {
                    return;
                }
                SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
                // Hides this panel before the Exchange server page is shown.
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
            // The next page is fixed and does not depend on the server entered here.
            return m_Wizard.ctlExSvr;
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
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }
    }
}
