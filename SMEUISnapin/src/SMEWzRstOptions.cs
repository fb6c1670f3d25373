/*
 * Offers four restore destinations as radio buttons and turns the choice into a page-data value
 * and the next wizard page. Initialize links the page to its restore wizard and agent.
 * OnActivatePage makes sure one option is checked. ActionNext asks NextPage for the follow-up
 * page, hides this panel and hands that page to the wizard. NextPage records the destination in
 * m_pageData and also in the shared wizard Context under RESTORE_DEST, where other pages can read
 * it.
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
    /// Restore wizard: where the databases are restored.
    /// </summary>
    public class SMEWzRstOptions : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        public SMERestoreWz m_Wizard;
        public SMEAgent m_Agent;

        /// <summary>
        /// NextPage writes into whichever instance is held when Next is pressed, so an object
        /// assigned through WzPageData receives the choice.
        /// </summary>
        protected SMEWzRstOptionsData m_pageData = new SMEWzRstOptionsData();
        public SMEWzRstOptionsData WzPageData
        {
            get { return m_pageData; }
            set { m_pageData = value; }
        }

        public RadioButton radioSameSG;
        public RadioButton radioDiffSG;
        public RadioButton radioRSG;
        public RadioButton radioFileRestore;

        public SMEWzRstOptions()
        {
            InitializeComponent();
            // ActionNext and ActionBack cast Tag back to SMWzPageMetadata to reach the current
            // panel and the previous page.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.radioSameSG = new RadioButton();
            this.radioSameSG.Location = new Point(16, 16);
            this.radioSameSG.Name = "radioSameSG";
            this.radioSameSG.Size = new Size(420, 24);
            this.radioSameSG.Text = "Restore to the original storage group";
            this.radioDiffSG = new RadioButton();
            this.radioDiffSG.Location = new Point(16, 48);
            this.radioDiffSG.Name = "radioDiffSG";
            this.radioDiffSG.Size = new Size(420, 24);
            this.radioDiffSG.Text = "Restore to another storage group";
            this.radioRSG = new RadioButton();
            this.radioRSG.Location = new Point(16, 80);
            this.radioRSG.Name = "radioRSG";
            this.radioRSG.Size = new Size(420, 24);
            this.radioRSG.Text = "Restore to the recovery storage group";
            this.radioFileRestore = new RadioButton();
            this.radioFileRestore.Location = new Point(16, 112);
            this.radioFileRestore.Name = "radioFileRestore";
            this.radioFileRestore.Size = new Size(420, 24);
            this.radioFileRestore.Text = "Restore the files to a non-Exchange location";
            this.Controls.Add(this.radioSameSG);
            this.Controls.Add(this.radioDiffSG);
            this.Controls.Add(this.radioRSG);
            this.Controls.Add(this.radioFileRestore);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzRstOptions";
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
            // When the wizard is not an SMERestoreWz, m_Wizard and m_Agent stay null; NextPage
            // reads both.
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
            // The first option is forced only when nothing is checked, so an earlier choice
            // survives going Back and returning.
            if (!radioDiffSG.Checked && !radioRSG.Checked && !radioFileRestore.Checked)
            {
                radioSameSG.Checked = true;
            }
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
                SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
                // This panel is hidden before AddtoWizard receives the next page, just as
                // ActionBack hides it before showing the previous one.
                pageData.m_panelCurrent.Visible = false;
                m_smWz.AddtoWizard(this, ctlNext);
            }
            catch (Exception ex)
            {
                // Any exception from NextPage or AddtoWizard appears as the localized prefix plus
                // the exception message, and the wizard stays on this page.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + ex.Message,
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The page that follows this one.
        /// </summary>
        private Control NextPage()
        {
            // SameSG and ctlRstTemp are the fallback when none of the other three buttons is
            // checked. For example, radioRSG checked gives RSG and ctlRstRecSG.
            SMERestoreType eType = SMERestoreType.SameSG;
            Control ctlNext = m_Wizard.ctlRstTemp;
            if (radioDiffSG.Checked)
            {
                eType = SMERestoreType.DiffSG;
                ctlNext = m_Wizard.ctlRstSG;
            }
            else if (radioRSG.Checked)
            {
                eType = SMERestoreType.RSG;
                ctlNext = m_Wizard.ctlRstRecSG;
            }
            else if (radioFileRestore.Checked)
            {
                eType = SMERestoreType.FileRestore;
                ctlNext = m_Wizard.ctlRstNonExPaths;
            }
            m_pageData.m_ResType = eType;
            // The agent's server is copied on every Next, together with the destination type.
            m_pageData.m_strServer = m_Agent.m_strServer;
            m_smWz.Context[SMEKeyStrings.RESTORE_DEST] = eType;
            return ctlNext;
        }

        public void ActionBack()
        {
            // The previous page comes from the metadata in Tag, not from the selected option.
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
