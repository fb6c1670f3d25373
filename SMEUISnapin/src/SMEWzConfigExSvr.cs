/*
 * Shows the name of the server the agent is connected to in a read-only box, so the page takes no
 * input. Going Next first activates the move page, so it has loaded that server's storage before
 * the wizard adds it. Back returns to the page recorded in the metadata. Initialize sets m_Wizard,
 * which gives access to the sibling pages.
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
    /// Configuration wizard: the Exchange server being configured.
    /// </summary>
    public class SMEWzConfigExSvr : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEConfigureWz m_Wizard;
        public SMEAgent m_Agent;

        public Label labelServer;
        public TextBox textServer;

        public SMEWzConfigExSvr(SMEAgent exAgent)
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
            this.labelServer = new Label();
            this.labelServer.Location = new Point(16, 16);
            this.labelServer.Name = "labelServer";
            this.labelServer.Size = new Size(420, 24);
            this.labelServer.Text = "Exchange server:";
            this.textServer = new TextBox();
            this.textServer.Location = new Point(16, 48);
            this.textServer.Name = "textServer";
            this.textServer.Size = new Size(300, 24);
            this.Controls.Add(this.labelServer);
            this.Controls.Add(this.textServer);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzConfigExSvr";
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
            get { return StringTable.GetString("SMEUISNAPIN_CONFIG_EX_3024"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_CONFIG_EX_3024"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        public void OnActivatePage()
        {
            // Made read-only on every activation, so the text always comes from the agent. Without
            // an agent, the box keeps its previous text.
            textServer.ReadOnly = true;
            if (m_Agent != null)
            {
                textServer.Text = m_Agent.m_strServer;
            }
        }

        public void ActionNext()
        {
            try
            {
                // NextPage also calls the move page's SetActive. An exception from that call is
                // caught below and shown in a message box, and the user stays on this page.
                Control ctlNext = NextPage();
                if (ctlNext == null)
                {
                    return;
                }
                SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
                // Hides this panel before the wizard shows the next page.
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
            // The move page loads the server's storage when it is entered.
            m_Wizard.ctlMove.SetActive();
            // Returned only after SetActive has run, so the move page is loaded before AddtoWizard
            // displays it.
            return m_Wizard.ctlMove;
        }

        public void ActionBack()
        {
            SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
            pageData.m_panelCurrent.Visible = false;
            // Goes back to the page recorded as previous in this page's metadata.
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
