/*
 * Asks for the SnapInfo directory that holds another server's backups and, once the box has
 * non-blank text, moves the wizard on to ctlRstBackup. ActionNext validates, takes the fixed next
 * page and hands it to the wizard. ActionBack hides this panel and returns to the previous page
 * stored in the Tag metadata. The page keeps no page-data object, so the entered directory lives
 * only in the public textSnapInfo box.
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
    /// Restore wizard: the SnapInfo directory holding the backups of the other server.
    /// </summary>
    public class SMEWzRstSnapInfo : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMERestoreWz m_Wizard;
        public SMEAgent m_Agent;

        public Label labelSnapInfo;
        /// <summary>
        /// Holds the directory exactly as typed; ValidatePage trims only to test for blank text and
        /// stores nothing.
        /// </summary>
        public TextBox textSnapInfo;

        public SMEWzRstSnapInfo()
        {
            InitializeComponent();
            // The Tag metadata gives ActionNext and ActionBack the current panel and the previous
            // page.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelSnapInfo = new Label();
            this.labelSnapInfo.Location = new Point(16, 16);
            this.labelSnapInfo.Name = "labelSnapInfo";
            this.labelSnapInfo.Size = new Size(420, 24);
            this.labelSnapInfo.Text = "SnapInfo directory of the backups:";
            this.textSnapInfo = new TextBox();
            this.textSnapInfo.Location = new Point(16, 48);
            this.textSnapInfo.Name = "textSnapInfo";
            this.textSnapInfo.Size = new Size(300, 24);
            this.Controls.Add(this.labelSnapInfo);
            this.Controls.Add(this.textSnapInfo);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzRstSnapInfo";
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
            // m_Wizard stays null unless the wizard is an SMERestoreWz, and NextPage reads it.
            m_Wizard = smWz as SMERestoreWz;
            if (m_Wizard != null)
            {
                m_Agent = m_Wizard.m_Agent;
            }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV1_3062"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV1_3062"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        /// <summary>
        /// Does nothing, so the box keeps its text when the page is shown again.
        /// </summary>
        public void OnActivatePage()
        {
        }

        public void ActionNext()
        {
            try
            {
                // A refusal returns quietly, because ValidatePage has already shown its message.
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
                // Exceptions from routing or AddtoWizard are shown as the localized prefix plus
                // the message, and the wizard stays put.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + ex.Message,
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The page that follows this one.
        /// </summary>
        private Control NextPage()
        {
            // Always the same page, whatever directory was entered.
            return m_Wizard.ctlRstBackup;
        }

        /// <summary>
        /// Checks the page before the wizard moves on; shows the reason when it refuses.
        /// </summary>
        public bool ValidatePage()
        {
            // Whitespace-only text counts as empty: "  " trims to length 0 and is refused.
            if (textSnapInfo.Text.Trim().Length == 0)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASEENTERAQU_319"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        public void ActionBack()
        {
            SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
            // The panel is hidden before the previous page is shown, just as ActionNext hides it
            // before adding the next one.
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
