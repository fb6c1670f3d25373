/*
 * Restore wizard page that asks for a temporary directory for the restore's transaction logs and
 * whether to keep them afterwards. Initialize links the page to the SMERestoreWz and its agent,
 * and each time the page is shown an empty path is filled with the system temporary directory.
 * ActionNext validates the path, then hides this page and hands ctlRstType to the wizard base;
 * ActionBack returns to the previous page recorded in the Tag metadata. The checkbox is only laid
 * out here, and this page never reads it.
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
    /// Restore wizard: the temporary directory for the transaction logs of the restore.
    /// </summary>
    public class SMEWzRstTemp : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMERestoreWz m_Wizard;
        public SMEAgent m_Agent;

        public Label labelTemp;
        public TextBox textTemp;
        public CheckBox checkKeep;

        public SMEWzRstTemp()
        {
            InitializeComponent();
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelTemp = new Label();
            this.labelTemp.Location = new Point(16, 16);
            this.labelTemp.Name = "labelTemp";
            this.labelTemp.Size = new Size(420, 24);
            this.labelTemp.Text = "Temporary directory for the logs:";
            this.textTemp = new TextBox();
            this.textTemp.Location = new Point(16, 48);
            this.textTemp.Name = "textTemp";
            this.textTemp.Size = new Size(300, 24);
            this.checkKeep = new CheckBox();
            this.checkKeep.Location = new Point(16, 80);
            this.checkKeep.Name = "checkKeep";
            this.checkKeep.Size = new Size(420, 24);
            this.checkKeep.Text = "Keep the temporary logs after the restore";
            this.Controls.Add(this.labelTemp);
            this.Controls.Add(this.textTemp);
            this.Controls.Add(this.checkKeep);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzRstTemp";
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
            m_Wizard = smWz as SMERestoreWz;
            if (m_Wizard != null)
            {
                m_Agent = m_Wizard.m_Agent;
            }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV5_3066"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV5_3066"); }
        }

        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        public void OnActivatePage()
        {
            // Only an empty box is filled, so a path the user typed survives leaving and returning
            // to the page; Path.GetTempPath gives the current user's temporary folder.
            if (textTemp.Text.Length == 0)
            {
                textTemp.Text = System.IO.Path.GetTempPath();
            }
        }

        public void ActionNext()
        {
            try
            {
                // Validation runs first, so a refused page stays visible and the wizard is never
                // asked to add the next page.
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
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + ex.Message,
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The page that follows this one.
        /// </summary>
        private Control NextPage()
        {
            // Every choice on this page leads to the same next page.
            return m_Wizard.ctlRstType;
        }

        /// <summary>
        /// Checks the page before the wizard moves on; shows the reason when it refuses.
        /// </summary>
        public bool ValidatePage()
        {
            // The text is trimmed only for this test: a path made of blanks is refused, but a
            // valid path is kept exactly as typed, surrounding spaces included.
            if (textTemp.Text.Trim().Length == 0)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASEENTERAQU_319"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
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
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }
    }
}
