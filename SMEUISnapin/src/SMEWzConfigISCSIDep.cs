/*
 * Asks whether the Exchange services should depend on the iSCSI initiator service. Yes is chosen
 * by default the first time the page is shown. The radio buttons only hold the answer; this page
 * does not act on it. Next always leads to the wizard's ctlAuto page, and Back to the recorded
 * previous page.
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
    /// Configuration wizard: whether Exchange services depend on the iSCSI service.
    /// </summary>
    public class SMEWzConfigISCSIDep : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMEConfigureWz m_Wizard;
        public SMEAgent m_Agent;

        public Label labelISCSI;
        /// <summary>
        /// Both buttons sit in the same container, so Windows Forms keeps at most one of them
        /// checked.
        /// </summary>
        public RadioButton radioYes;
        public RadioButton radioNo;

        public SMEWzConfigISCSIDep(SMEAgent exAgent)
        {
            m_Agent = exAgent;
            InitializeComponent();
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelISCSI = new Label();
            this.labelISCSI.Location = new Point(16, 16);
            this.labelISCSI.Name = "labelISCSI";
            this.labelISCSI.Size = new Size(420, 24);
            this.labelISCSI.Text = "Make the Exchange services depend on the iSCSI initiator service?";
            this.radioYes = new RadioButton();
            this.radioYes.Location = new Point(16, 48);
            this.radioYes.Name = "radioYes";
            this.radioYes.Size = new Size(420, 24);
            this.radioYes.Text = "Yes";
            this.radioNo = new RadioButton();
            this.radioNo.Location = new Point(16, 80);
            this.radioNo.Name = "radioNo";
            this.radioNo.Size = new Size(420, 24);
            this.radioNo.Text = "No";
            this.Controls.Add(this.labelISCSI);
            this.Controls.Add(this.radioYes);
            this.Controls.Add(this.radioNo);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzConfigISCSIDep";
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
            get { return StringTable.GetString("SMEUISNAPIN_CONFIG_ISCI_3025"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_CONFIG_ISCI_3025"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        public void OnActivatePage()
        {
            // Yes is set only when neither button is checked, so coming back to the page keeps the
            // user's earlier choice.
            if (!radioYes.Checked && !radioNo.Checked)
            {
                radioYes.Checked = true;
            }
        }

        public void ActionNext()
        {
            // Any exception while moving forward is shown in a message box, and the page stays
            // current.
            try
            {
                Control ctlNext = NextPage();
                if (ctlNext == null)
                {
                    return;
                }
                SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
                // Hides this panel before AddtoWizard shows ctlAuto.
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
            // The next page is fixed and does not depend on the Yes or No answer.
            return m_Wizard.ctlAuto;
        }

        public void ActionBack()
        {
            SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
            pageData.m_panelCurrent.Visible = false;
            // Returns to the previous page recorded in the Tag metadata.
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
